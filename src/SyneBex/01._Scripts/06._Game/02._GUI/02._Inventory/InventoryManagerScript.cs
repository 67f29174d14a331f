using UnityEngine;

// The inventory: the player's items, equipment and quick slots, and the drawing helpers its panels use.
public class InventoryManagerScript : MonoBehaviour
{
	// Item types (sItemBase.iType); 0..6 are the equip slots of the same number.
	public enum sItemType
	{
		eItemType_Hand = 0,
		eItemType_UpperBody = 1,
		eItemType_LowerBody = 2,
		eItemType_Foot = 3,
		eItemType_Head = 4,
		eItemType_Face = 5,
		eItemType_Back = 6,
		eItemType_General = 7,
		eItemType_Chest = 9,
		eItemType_Vehicle = 10,
	}

	// How an item was made; plain flags, all off unless set.
	public struct ItemSerialNumber
	{
		public bool bPremiumMemberItem;
		public bool bCashItem;
		public bool bLimitedEditionItem;
		public int CreateType;

		public bool IsPremiumMemberItem()
		{
			return bPremiumMemberItem;
		}

		public bool IsCashItem()
		{
			return bCashItem;
		}

		public bool IsLimitedEditionItem()
		{
			return bLimitedEditionItem;
		}
	}

	public class PlayerInventoryItem
	{
		public int SlotID;
		public int BankSlotID;
		public int iID;
		public int iType;
		public string strName;
		public int iOpt;
		public int iSlotType;
		public int iTaros;
		public int iTimeLimit;
		public sItemType ItemType;
		public ItemSerialNumber serialNumber;

		public PlayerInventoryItem(int iNewID, int iNewType, string strNewName, int iNewOpt, int iNewSlotID, int iNewTimeLimit, sItemType eItemType)
		{
			iID = iNewID;
			iType = iNewType;
			strName = strNewName;
			iOpt = iNewOpt;
			SlotID = iNewSlotID;
			iTimeLimit = iNewTimeLimit;
			ItemType = eItemType;
		}
	}

	public struct QuickSlotInfo
	{
		public Texture t;
		public bool bEmpty;
	}

	public struct sBaseStatus
	{
		public int iCurHP;
		public int iMaxHP;
		public int iLevel;
	}

	public static int[] QuickItem = new int[8];
	public static QuickSlotInfo[] QuickInfo = new QuickSlotInfo[8];

	public GUIStyle FFSlot;
	public GUIStyle FFSlotEmpty;
	public GUIStyle goldItemBox;
	public GUIStyle silverItemBox;
	public GUISkin FFGuiSkin;
	public GUIMode InvenMode;
	public GameObject OwnAvatar;
	public sBaseStatus baseStatus;
	public cnOwnAvatarStatus ownstatus;
	public cnAvatarStatus status;

	public sPCLoadData2CL pcData;

	// The player's data from the FE server's enter packet: status, items and quick slots.
	public void InitPcData(Transform player, sPCLoadData2CL data)
	{
		pcData = data;
		OwnAvatar = player.gameObject;
		ownstatus = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		status = player.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		baseStatus.iCurHP = data.iHP;
		baseStatus.iMaxHP = data.iMaxHP;
		baseStatus.iLevel = data.iLevel;
		for (int i = 0; i < QuickItem.Length; i++)
		{
			QuickItem[i] = data.aQuickItem[i] > 0 ? data.aInven[data.aQuickItem[i] - 1].iID : 0;
			QuickInfo[i].bEmpty = false;
			QuickInfo[i].t = null;
			if (QuickItem[i] > 0)
			{
				ItemElement pItem = (ItemElement)TableContainer.GetTableData((int)eTDataTable.Item, 0, QuickItem[i]);
				QuickInfo[i].t = AvatarUtil.GetIconTexture((IconElement)TableContainer.GetTableData((int)eTDataTable.Item, 2, pItem.m_iIcon));
			}
		}
	}

	public void RenderCharactor(Rect rect)
	{
	}

	public void RenderClothes(Rect rect1, Rect rect2, Rect rect3)
	{
	}

	public void RenderNanoMachine(Rect rect1, Rect rect2, Rect rect3)
	{
	}

	public bool DragButton(Rect rect, GUIContent content, GUIStyle style, PlayerInventoryItem item, bool bDragable, bool bDropable, sItemType eDropType)
	{
		if (style == null)
			return GUI.Button(rect, content);
		return GUI.Button(rect, content, style);
	}

	public void AttachEnchantItem(PlayerInventoryItem item, int iSlotType)
	{
	}

	public void DetachEnchantItem(PlayerInventoryItem item, int iSlotType)
	{
	}

	public void DetachCombiItem(PlayerInventoryItem item, int iSlotType)
	{
	}

	// Equipable when the player's level reaches the item's and a premium item has a premium member.
	public bool EnableEquip(int iType, int iID, int iOpt, ItemSerialNumber serialNumber)
	{
		ItemElement pItem = TableContainer.GetTableData((int)eTDataTable.Item, 0, iID) as ItemElement;
		if (pItem == null || pItem.m_iMinReqLev > baseStatus.iLevel)
			return false;
		return !serialNumber.IsPremiumMemberItem() || UserContainer.GetPlayerContainer().IsPremiumMember();
	}
}
