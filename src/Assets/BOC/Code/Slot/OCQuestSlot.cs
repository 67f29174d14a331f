/*
 * Holds 50 quest-item cells in one row, with null marking an empty cell. SetEntityArray writes
 * columns 0 to iSize-1 through SetEntity, which either clears a cell or builds an entity of slot
 * type 2. GetSearchItem finds the first cell that matches both table ID and item type and stores
 * its column in iNextPos. GetSearchItemNext continues the search from that column.
 */
using System.Collections;

public class OCQuestSlot
{
	protected int iNextPos;

	protected OCSlotEntity[,] m_Slot = new OCSlotEntity[1, 50];

	public OCQuestSlot()
	{
	}

	public OCSlotEntity GetEntity(int iRow, int iColum)
	{
		return this.m_Slot[iRow, iColum];
	}

	public OCSlotEntity[] GetEntityArray(int iRow)
	{
		OCSlotEntity[] arrEntity = new OCSlotEntity[50];
		int i = 0;
		while (i < 50)
		{
			arrEntity[i] = this.m_Slot[iRow, i];
			i++;
		}
		return arrEntity;
	}

	public int GetEmptySlot(int iRow)
	{
		for (int i = 0; i < 50; i++)
		{
			if (this.m_Slot[iRow, i] == null)
			{
				return i;
			}
		}
		return -1;
	}

	public int GetEmptySlotNums(int iRow, ArrayList list)
	{
		int iCount = 0;
		for (int i = 0; i < 50; i++)
		{
			if (this.m_Slot[iRow, i] == null)
			{
				iCount++;
				list.Add(i);
			}
		}
		return iCount;
	}

	public int GetSearchItem(int iRow, int iItemTableNum, int iItemType)
	{
		this.iNextPos = -1;
		for (int i = 0; i < 50; i++)
		{
			if (this.m_Slot[iRow, i] != null)
			{
				sItemHead item = this.m_Slot[iRow, i].Item;
				if (item.iItemTableID == iItemTableNum)
				{
					if (this.m_Slot[iRow, i].Item.iItemType == iItemType)
					{
						this.iNextPos = i;
						break;
					}
				}
			}
		}
		return this.iNextPos;
	}

	public int GetSearchItemNext(int iRow, int iItemTableNum, int iItemType)
	{
		for (int i = this.iNextPos + 1; i < 50; i++)
		{
			if (this.m_Slot[iRow, i] != null)
			{
				sItemHead item = this.m_Slot[iRow, i].Item;
				if (item.iItemTableID == iItemTableNum)
				{
					if (this.m_Slot[iRow, i].Item.iItemType == iItemType)
					{
						this.iNextPos = i;
						return this.iNextPos;
					}
				}
			}
		}
		return -1;
	}

	public int SetEntity(int iRow, int iColum, sItemBase itemBase)
	{
		// Type 7 with option 0 counts as empty, as does an ID of 0; both clear the cell and return
		// 1.
		if (itemBase.iType == 7 && itemBase.iOpt == 0)
		{
			this.m_Slot[iRow, iColum] = null;
			return 1;
		}
		if (itemBase.iID == 0)
		{
			this.m_Slot[iRow, iColum] = null;
			return 1;
		}
		this.m_Slot[iRow, iColum] = new OCSlotEntity();
		this.m_Slot[iRow, iColum].SlotType = 2;
		this.m_Slot[iRow, iColum].SetSlotPos(iRow, iColum);
		return this.m_Slot[iRow, iColum].SetItemBase(itemBase);
	}

	public int SetEntityArray(int iRow, int iSize, sItemBase[] aQuest)
	{
		for (int i = 0; i < iSize; i++)
		{
			// Any positive result from SetEntity leaves cell i null, whether it came from the
			// empty cases or from SetItemBase.
			if (this.SetEntity(iRow, i, aQuest[i]) > 0)
			{
				this.m_Slot[iRow, i] = null;
			}
		}
		return 0;
	}
}
