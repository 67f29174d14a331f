/*
 * Keeps 37 nano cells in one row. Each sNano is stored in m_Nano beside an OCSlotEntity that holds
 * an item record converted from it. SetEntityArray fills the cells through SetEntity, while the
 * getters and searches read only m_Slot.
 */
using System.Collections;
using UnityEngine;

public class OCNanoSlot
{
	protected int iNextPos;

	protected OCSlotEntity[,] m_Slot = new OCSlotEntity[1, 37];

	protected sNano[,] m_Nano = new sNano[1, 37];

	public OCNanoSlot()
	{
	}

	public OCSlotEntity GetEntity(int iRow, int iColum)
	{
		return this.m_Slot[iRow, iColum];
	}

	public OCSlotEntity[] GetEntityArray(int iRow)
	{
		OCSlotEntity[] arrEntity = new OCSlotEntity[37];
		int i = 0;
		while (i < 37)
		{
			arrEntity[i] = this.m_Slot[iRow, i];
			i++;
		}
		return arrEntity;
	}

	public int GetEmptySlot(int iRow)
	{
		for (int i = 0; i < 37; i++)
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
		for (int i = 0; i < 37; i++)
		{
			if (this.m_Slot[iRow, i] == null)
			{
				iCount++;
				list.Add(i);
			}
		}
		return iCount;
	}

	/// <summary>
	/// Unlike the bank and quest searches, this matches on table ID alone and has no Next
	/// counterpart.
	/// </summary>
	public int GetSearchItem(int iRow, int iItemTableNum)
	{
		this.iNextPos = -1;
		for (int i = 0; i < 37; i++)
		{
			if (this.m_Slot[iRow, i] != null)
			{
				if (this.m_Slot[iRow, i].Item.iItemTableID == iItemTableNum)
				{
					this.iNextPos = i;
					break;
				}
			}
		}
		return this.iNextPos;
	}

	/// <summary>
	/// Maps the nano to an item of type 19 that carries its skill ID as the option; an ID of 0
	/// clears the cell and returns 1 without touching m_Nano.
	/// </summary>
	public int SetEntity(int iRow, int iColum, sNano nanoBase, int iCondition)
	{
		sItemBase toCopy;
		toCopy = default(sItemBase);
		toCopy.iID = nanoBase.iID;
		toCopy.iOpt = nanoBase.iSkillID;
		toCopy.iType = 19;
		if (toCopy.iID == 0)
		{
			this.m_Slot[iRow, iColum] = null;
			return 1;
		}
		this.m_Slot[iRow, iColum] = new OCSlotEntity();
		this.m_Slot[iRow, iColum].SlotType = 5;
		this.m_Nano[iRow, iColum] = nanoBase;
		this.m_Slot[iRow, iColum].SetSlotPos(iRow, iColum);
		return this.m_Slot[iRow, iColum].SetItemBase(toCopy, iCondition);
	}

	public int SetEntityArray(int iRow, int iSize, sNano[] aNanoBank)
	{
		for (int i = 0; i < iSize; i++)
		{
			// The source index is shifted by one, so aNanoBank[0] is skipped and the array needs
			// at least iSize + 1 entries.
			if (this.SetEntity(iRow, i, aNanoBank[i + 1], 0) > 0)
			{
				this.m_Slot[iRow, i] = null;
			}
		}
		return 0;
	}
}
