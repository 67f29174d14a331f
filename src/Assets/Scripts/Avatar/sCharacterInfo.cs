// A character of the selection screen, from the login server's CHAR_INFO.
public struct sCharacterInfo
{
	public sItemBase[] arrItems;
	/// <summary>
	/// bEmpty marks a free slot; the other fields are then unset.
	/// </summary>
	public bool bEmpty;
	public int iLevel;
	public int iSlotNumber;
	public int iX;
	public int iY;
	public int iZ;
	public sPCStyle sStyle;
	public sPCStyle2 sStyle2;
}
