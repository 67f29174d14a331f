using System;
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
	public Camera cmAvatar;
	public sBaseStatus baseStatus;
	public cnOwnAvatarStatus ownstatus;
	public cnAvatarStatus status;

	public sPCLoadData2CL pcData;
	public OCSlotEntity[] arrInven = new OCSlotEntity[50];
	public OCQuestSlot pQuestSlot = new OCQuestSlot();
	public OCBankSlot pBankSlot = new OCBankSlot();
	public OCNanoSlot pNanoSlot = new OCNanoSlot();
	public TuringPopup pTuringPopup = new TuringPopup();
	public BoosterPopup pBoosterPopup = new BoosterPopup();
	public UnequipPopup pUnequipPopup = new UnequipPopup();

	void Awake()
	{
		cnEvent.Register((int)eTrackingType.TIME_TYPE, ReceiveEvent);
	}

	// GET_TIME: [0] the booster of the tab [2] (quest 11, hunter 12, racer 13), or null.
	// 16 (empty slot): [0] the first empty slot of slot type [0] (1 inventory, 2 quest, 3 bank, 5 nano) in row [1], or -1.
	private void ReceiveEvent(cnEvent e)
	{
		if (e.FuncNumber == (int)eTrackingEvent.GET_TIME)
		{
			e[0] = null;
			foreach (OCSlotEntity pEntity in arrInven)
			{
				if (e[0] == null && pEntity != null && GeneralKind(pEntity.Item.iItemTableID) == 11 + (int)e[2])
					e[0] = pEntity;
			}
		}
		else if (e.FuncNumber == 16)
		{
			int iRow = (int)e[1];
			switch ((int)e[0])
			{
				case 1: e[0] = Array.IndexOf(arrInven, null); break;
				case 2: e[0] = pQuestSlot.GetEmptySlot(iRow); break;
				case 3: e[0] = pBankSlot.GetEmptySlot(iRow); break;
				case 5: e[0] = pNanoSlot.GetEmptySlot(iRow); break;
			}
		}
	}

	private static int GeneralKind(int iID)
	{
		GeneralItemElement pGeneral = TableContainer.GetTableData((int)eTDataTable.Item, 3, iID) as GeneralItemElement;
		return pGeneral == null ? 0 : pGeneral.m_iItemType;
	}

	private static Texture ItemIcon(int iID)
	{
		ItemElement pItem = TableContainer.GetTableData((int)eTDataTable.Item, 0, iID) as ItemElement;
		return pItem == null ? null : AvatarUtil.GetIconTexture((IconElement)TableContainer.GetTableData((int)eTDataTable.Item, 2, pItem.m_iIcon));
	}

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
			QuickInfo[i].t = ItemIcon(QuickItem[i]);
		}
		for (int i = 0; i < arrInven.Length; i++)
		{
			arrInven[i] = new OCSlotEntity();
			arrInven[i].SlotType = 1;
			arrInven[i].SetSlotPos(0, i);
			if (arrInven[i].SetItemBase(data.aInven[i]) > 0)
				arrInven[i] = null;
		}
		pQuestSlot.SetEntityArray(0, data.aQInven.Length, data.aQInven);
		pNanoSlot.SetEntityArray(0, data.aNanoBank.Length - 1, data.aNanoBank);
	}

	public void RenderCharactor(Rect rect)
	{
		AvatarUtil.DrawCamera(rect, cmAvatar);
	}

	// The equipped items (slot 8 the vehicle) beside the avatar, then the nanos.
	public void RenderClothes(Rect rect1, Rect rect2, Rect rect3)
	{
		for (int i = 0; i < 9; i++)
			DrawItem(new Rect(160f, 4f + 28f * i, 26f, 26f), pcData.aEquip[i], i, 0);
		RenderNanoMachine(rect1, rect2, rect3);
	}

	public void RenderNanoMachine(Rect rect1, Rect rect2, Rect rect3)
	{
		Rect[] arrRect = { rect1, rect2, rect3 };
		for (int i = 0; i < 3; i++)
		{
			NanoElement pNano = TableContainer.GetTableData((int)eTDataTable.Nano, 0, ownstatus.iNanoSlot[i]) as NanoElement;
			Texture icon = pNano == null ? null : AvatarUtil.GetIconTexture((IconElement)TableContainer.GetTableData((int)eTDataTable.Nano, 3, pNano.m_iIcon1));
			DragButton(arrRect[i], new GUIContent(icon), pNano == null ? FFSlotEmpty : FFSlot, new PlayerInventoryItem(ownstatus.iNanoSlot[i], 19, "", 0, i, 0, sItemType.eItemType_General), false, false, sItemType.eItemType_General);
		}
	}

	// The inventory's 50 slots, 10 a row.
	public void RenderInventory()
	{
		for (int i = 0; i < pcData.aInven.Length; i++)
			DrawItem(new Rect(730f + 44f * (i % 10), 120f + 44f * (i / 10), 40f, 40f), pcData.aInven[i], i, 1);
	}

	// One item slot (slot type 0 equipped, 1 inventory); a click on its item shows the popup for it.
	private void DrawItem(Rect rect, sItemBase item, int iSlot, int iSlotType)
	{
		PlayerInventoryItem pItem = new PlayerInventoryItem(item.iID, item.iType, "", item.iOpt, iSlot, item.iTimeLimit, (sItemType)item.iType);
		pItem.iSlotType = iSlotType;
		if (!DragButton(rect, new GUIContent(ItemIcon(item.iID)), item.iID > 0 ? FFSlot : FFSlotEmpty, pItem, true, true, pItem.ItemType) || item.iID == 0)
			return;
		int iKind = GeneralKind(item.iID);
		BagicPopup popup = (iSlotType == 0) ? pUnequipPopup : (iKind >= 11 && iKind <= 13) ? pBoosterPopup : (BagicPopup)pTuringPopup;
		popup.mClickItem = pItem;
		popup.Init(this);
		PopupControll.ShowPopup(popup);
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
