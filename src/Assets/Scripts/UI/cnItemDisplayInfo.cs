/*
 * SetData reads the item's row from Item sub-table 0, then follows its ids into sub-table 1 for
 * the name and description and sub-table 2 for the icon. It maps the type and rarity numbers to
 * text through the two arrays and copies the ratings. An unknown item id stops after setting iID.
 */
using UnityEngine;

// What an item popup shows of an item, from the item tables.
public class cnItemDisplayInfo
{
	/// <summary>
	/// Indexed by the item type 0..10; index 8 shows an empty name, and a type outside 0..10
	/// throws.
	/// </summary>
	private static readonly string[] arrTypeName = { "Weapon", "Shirt", "Pants", "Shoes", "Hat", "Glasses", "Back", "General", "", "Crate", "Vehicle" };
	/// <summary>
	/// Indexed by rarity 0..4; 0 shows "N/A".
	/// </summary>
	private static readonly string[] arrRarity = { "N/A", "Common", "Uncommon", "Rare", "Ultra Rare" };

	public int iID;
	public int iLevel;
	public int iPointRat;
	public int iGroupRat;
	public int iDefenseRat;
	public string Name = "";
	public string Description = "";
	public string TypeName = "";
	public string Trade = "";
	public string Rarity = "";
	public string RateOfFire = "";
	public Texture Icon;

	public void SetData(int iType, int iItemID, int iOpt)
	{
		iID = iItemID;
		ItemElement pItem = (ItemElement)TableContainer.GetTableData((int)eTDataTable.Item, 0, iItemID);
		// Every field except iID keeps the value it had before, from the defaults or a previous
		// call.
		if (pItem == null)
			return;
		StringTableElement pString = (StringTableElement)TableContainer.GetTableData((int)eTDataTable.Item, 1, pItem.m_iItemName);
		Name = pString.m_strName;
		Description = pString.m_strComment;
		Icon = AvatarUtil.GetIconTexture((IconElement)TableContainer.GetTableData((int)eTDataTable.Item, 2, pItem.m_iIcon));
		TypeName = arrTypeName[pItem.m_iItemType];
		iLevel = pItem.m_iMinReqLev;
		iPointRat = pItem.m_iPointRat;
		iGroupRat = pItem.m_iGroupRat;
		iDefenseRat = pItem.m_iDefenseRat;
		Rarity = arrRarity[pItem.m_iRarity];
		// Only the value 1 counts as tradable.
		Trade = pItem.m_iTradeAble == 1 ? TextManager.GetStr("Tradable") : TextManager.GetStr("Not tradable");
		// Zero or a negative rate shows "N/A".
		RateOfFire = pItem.m_iRateOfFire > 0 ? pItem.m_iRateOfFire.ToString() : TextManager.GetStr("N/A");
	}
}
