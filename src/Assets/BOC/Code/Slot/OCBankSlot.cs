/*
 * Holds 200 bank cells in a single row, each an OCSlotEntity built from an sItemBase record, with
 * null marking an empty cell. SetEntityArray fills columns 0 to iSize-1 in order through
 * SetEntity, which either clears a cell or creates an entity of slot type 3 and passes the item to
 * it. The lookups scan columns from left to right. GetSearchItem and GetSearchItemNext share
 * iNextPos, so one first call followed by repeated Next calls walks later matches in order.
 */
using System;

public class OCBankSlot
{
	protected int iNextPos;

	[NonSerialized]
	public OCSlotEntity[,] m_Slot = new OCSlotEntity[1, 200];

	public int NextPos
	{
		get
		{
			return this.iNextPos;
		}
		set
		{
			this.iNextPos = value;
		}
	}

	public OCBankSlot()
	{
	}

	public OCSlotEntity GetEntity(int iRow, int iColum)
	{
		return this.m_Slot[iRow, iColum];
	}

	public OCSlotEntity[] GetEntityArray(int iRow)
	{
		OCSlotEntity[] arrEntity = new OCSlotEntity[200];
		int i = 0;
		while (i < 200)
		{
			arrEntity[i] = this.m_Slot[iRow, i];
			i++;
		}
		return arrEntity;
	}

	public int GetEmptySlot(int iRow)
	{
		for (int i = 0; i < 200; i++)
		{
			if (this.m_Slot[iRow, i] == null)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Appends each free column index to list in ascending order and returns how many it added;
	/// list must not be null and is not cleared first.
	/// </summary>
	public int GetEmptySlotNums(int iRow, System.Collections.ArrayList list)
	{
		int iCount = 0;
		for (int i = 0; i < 200; i++)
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
		for (int i = 0; i < 200; i++)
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

	/// <summary>
	/// Starts just after iNextPos; with matches at 4 and 9, GetSearchItem gives 4, then Next gives
	/// 9, then -1, and a miss leaves iNextPos unchanged.
	/// </summary>
	public int GetSearchItemNext(int iRow, int iItemTableNum, int iItemType)
	{
		for (int i = this.iNextPos + 1; i < 200; i++)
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
		Logger.Log("bank SetEntity");
		// A type-200 item with option 0 is treated as empty, like an ID of 0; both clear the cell
		// and return 1.
		if (itemBase.iType == 200 && itemBase.iOpt == 0)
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
		this.m_Slot[iRow, iColum].SlotType = 3;
		this.m_Slot[iRow, iColum].SetSlotPos(iRow, iColum);
		return this.m_Slot[iRow, iColum].SetItemBase(itemBase);
	}

	public int SetEntityArray(int iRow, int iSize, sItemBase[] aBank)
	{
		for (int i = 0; i < iSize; i++)
		{
			if (this.SetEntity(iRow, i, aBank[i]) > 0)
			{
				this.m_Slot[iRow, i] = null;
			}
		}
		return 0;
	}
}
