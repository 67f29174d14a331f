// An item in a slot: its table id, type and time limit.
public struct sItemHead
{
	public int iItemTableID;
	public int iItemType;
	public int iItemTimeLimit;
}

// One slot of a slot container (bank, quest, nano ...): the item and where it lies.
public class OCSlotEntity
{
	public sItemHead Item;
	public int SlotType;
	public int iRow;
	public int iColumn;

	public void SetSlotPos(int iNewRow, int iNewColumn)
	{
		iRow = iNewRow;
		iColumn = iNewColumn;
	}

	// 0 when the item is set, 1 for an empty item.
	public int SetItemBase(sItemBase itemBase)
	{
		return SetItemBase(itemBase, 0);
	}

	public int SetItemBase(sItemBase itemBase, int iCondition)
	{
		if (itemBase.iID == 0)
			return 1;
		Item.iItemTableID = itemBase.iID;
		Item.iItemType = itemBase.iType;
		Item.iItemTimeLimit = itemBase.iTimeLimit;
		return 0;
	}
}
