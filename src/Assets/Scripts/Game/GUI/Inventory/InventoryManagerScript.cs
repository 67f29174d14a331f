using System;
using System.Runtime.InteropServices;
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

	/// <summary>
	/// Static, so every instance shares these 8 quick slots. Index i matches pcData.aQuickItem[i].
	/// </summary>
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

	private PlayerInventoryItem pDragItem;	// picked up by a press on its slot, until the button goes up

	void Awake()
	{
		cnEvent.Register((int)eTrackingType.TIME_TYPE, ReceiveEvent);
		cnEvent.Register(2, ReceiveItemEvent);
		cnEvent.Register(11, ReceiveItemEvent);
	}

	void Update()
	{
		// Update runs before OnGUI, so a press clears the old pick before any DragButton can take
		// a new one. A press outside every slot leaves nothing picked.
		if (Input.GetMouseButtonDown(0))
			pDragItem = null;
	}

	// The item requests (2: 3,1 move {from slot type, from slot, to slot type, to slot}, 3,2 use {slot, option},
	// 26 "DeleteItem" {item}) and the quick slots' use (11, 16 {quick slot}) go to the FE server.
	private void ReceiveItemEvent(cnEvent e)
	{
		// Type 11 is tested first, so quick-use events never reach the FuncNumber tests.
		if (e.Type == 11)
		{
			sP_CL2FE_REQ_QUICK_USE quick = new sP_CL2FE_REQ_QUICK_USE();
			quick.iQuickSlot = (int)e[0];
			cnEvent.SendPacket(Marshal.SizeOf(quick), (int)P_CL2FE.REQ_QUICK_USE, quick);
		}
		else if (e.FuncNumber == 26)
		{
			// The delete event carries the item in e[1], not e[0].
			PlayerInventoryItem item = (PlayerInventoryItem)e[1];
			sP_CL2FE_REQ_ITEM_DELETE delete = new sP_CL2FE_REQ_ITEM_DELETE();
			delete.iSlotType = item.iSlotType;
			delete.iSlotNum = item.SlotID;
			cnEvent.SendPacket(Marshal.SizeOf(delete), (int)P_CL2FE.REQ_ITEM_DELETE, delete);
		}
		else if (e.ElementFuncNumber == 1)
		{
			sP_CL2FE_REQ_ITEM_MOVE move = new sP_CL2FE_REQ_ITEM_MOVE();
			move.iFromSlotType = (int)e[0];
			move.iFromSlotNum = (int)e[1];
			move.iToSlotType = (int)e[2];
			move.iToSlotNum = (int)e[3];
			cnEvent.SendPacket(Marshal.SizeOf(move), (int)P_CL2FE.REQ_ITEM_MOVE, move);
		}
		else if (e.ElementFuncNumber == 2)
		{
			sP_CL2FE_REQ_ITEM_USE use = new sP_CL2FE_REQ_ITEM_USE();
			use.iSlotNum = (int)e[0];
			use.iUseOpt = (int)e[1];
			cnEvent.SendPacket(Marshal.SizeOf(use), (int)P_CL2FE.REQ_ITEM_USE, use);
		}
		else
			Logger.Log("inventory: no request for " + e);
	}

	// The FE server's answers to the item requests and HOP ON/OFF, handed on by the current mode; false for any
	// other packet. A refused request changes nothing.
	public bool ReceivePacket(cnEvent e)
	{
		// e[0] must be a csSocketData, or the cast throws.
		csSocketData packet = (csSocketData)e[0];
		switch (packet.GetPacketType())
		{
			case (int)P_FE2CL.REP_ITEM_MOVE_SUCC:
				sP_FE2CL_REP_ITEM_MOVE_SUCC move = packet.GetStructT<sP_FE2CL_REP_ITEM_MOVE_SUCC>(0);
				// Both ends are rewritten because a move may swap two items.
				SetSlot(move.iFromSlotType, move.iFromSlotNum, move.FromItem);
				SetSlot(move.iToSlotType, move.iToSlotNum, move.ToItem);
				break;
			case (int)P_FE2CL.REP_ITEM_USE_SUCC:
			case (int)P_FE2CL.REP_ITEM_DELETE_SUCC:
				sP_FE2CL_REP_ITEM_SLOT slot = packet.GetStructT<sP_FE2CL_REP_ITEM_SLOT>(0);
				SetSlot(slot.iSlotType, slot.iSlotNum, slot.Item);
				break;
			case (int)P_FE2CL.REP_PC_VEHICLE_ON_SUCC:
			case (int)P_FE2CL.REP_PC_VEHICLE_OFF_SUCC:
				(OwnAvatar.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation).iVehicle = packet.GetStructT<sP_FE2CL_REP_PC_VEHICLE>(0).iVehicleID;
				break;
			case (int)P_FE2CL.REP_PC_VEHICLE_ON_FAIL:
				Logger.Log("HOP ON refused: " + packet.GetStructT<sP_FE2CL_REP_PC_VEHICLE>(0).iErrorCode);
				break;
			case (int)P_FE2CL.REP_ITEM_MOVE_FAIL:
			case (int)P_FE2CL.REP_ITEM_USE_FAIL:
				Logger.Log("item request refused: " + packet.GetStructT<sP_FE2CL_REP_ITEM_FAIL>(0).iErrorCode);
				break;
			default:
				// False lets the calling mode log the packet itself.
				return false;
		}
		return true;
	}

	// One slot's new item (slot type 0 equipped, 1 inventory, 3 bank); the quick slots follow the inventory.
	private void SetSlot(int iSlotType, int iSlot, sItemBase item)
	{
		if (iSlotType == 0)
		{
			// The slot number indexes both aEquip and status.iEquipSlot.
			pcData.aEquip[iSlot] = item;
			status.iEquipSlot[iSlot] = item.iID;
			(GetComponent(typeof(Panel_UserClothes)) as Panel_UserClothes).SetNanoInfo();
		}
		else if (iSlotType == 1)
		{
			SetInvenSlot(iSlot, item);
			// The quick slots show items by inventory position, so they are rebuilt after any
			// inventory change.
			SetQuickSlots();
		}
		else if (iSlotType == 3)
			pBankSlot.SetEntity(0, iSlot, item);
	}

	private void SetInvenSlot(int iSlot, sItemBase item)
	{
		pcData.aInven[iSlot] = item;
		arrInven[iSlot] = new OCSlotEntity();
		arrInven[iSlot].SlotType = 1;
		arrInven[iSlot].SetSlotPos(0, iSlot);
		// A result above 0 counts as no item. The slot stays null, so the empty-slot lookup finds
		// it.
		if (arrInven[iSlot].SetItemBase(item) > 0)
			arrInven[iSlot] = null;
	}

	private void SetQuickSlots()
	{
		for (int i = 0; i < QuickItem.Length; i++)
		{
			// aQuickItem holds an inventory position plus one, with 0 for none: a value of 5 shows
			// aInven[4]'s item.
			QuickItem[i] = pcData.aQuickItem[i] > 0 ? pcData.aInven[pcData.aQuickItem[i] - 1].iID : 0;
			QuickInfo[i].bEmpty = false;
			QuickInfo[i].t = ItemIcon(QuickItem[i]);
		}
	}

	// The equip slot of an item type (0..6 their own, 8 the vehicle), -1 for an item that isn't worn.
	public static int EquipSlotOf(int iType)
	{
		// Vehicle (10) maps to 8. General (7) and Chest (9) fall to -1.
		if (iType == (int)sItemType.eItemType_Vehicle)
			return 8;
		return iType <= (int)sItemType.eItemType_Back ? iType : -1;
	}

	// GET_TIME: [0] the booster of the tab [2] (quest 11, hunter 12, racer 13), or null.
	// 16 (empty slot): [0] the first empty slot of slot type [0] (1 inventory, 2 quest, 3 bank, 5 nano) in row [1], or -1.
	private void ReceiveEvent(cnEvent e)
	{
		if (e.FuncNumber == (int)eTrackingEvent.GET_TIME)
		{
			// Cleared first so that no match answers null.
			e[0] = null;
			foreach (OCSlotEntity pEntity in arrInven)
			{
				// Only the first match is kept. e[2] of 0, 1 or 2 selects kind 11, 12 or 13.
				if (e[0] == null && pEntity != null && GeneralKind(pEntity.Item.iItemTableID) == 11 + (int)e[2])
					e[0] = pEntity;
			}
		}
		else if (e.FuncNumber == 16)
		{
			int iRow = (int)e[1];
			switch ((int)e[0])
			{
				// -1 when all 50 slots are full. A slot type not listed here leaves e[0]
				// unchanged.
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
		// An ID missing from table 3 counts as kind 0, not a booster.
		return pGeneral == null ? 0 : pGeneral.m_iItemType;
	}

	private static Texture ItemIcon(int iID)
	{
		ItemElement pItem = TableContainer.GetTableData((int)eTDataTable.Item, 0, iID) as ItemElement;
		// An unknown item gets a null icon, so its button draws empty content.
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
		// Reads pcData.aInven, which is already set from data, not arrInven.
		SetQuickSlots();
		// data.aInven must have at least 50 entries.
		for (int i = 0; i < arrInven.Length; i++)
			SetInvenSlot(i, data.aInven[i]);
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
		// Slots 0..8, 28 px apart: slot 8 sits at y 228.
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
			// Neither draggable nor a drop target, so it acts only as a plain button.
			DragButton(arrRect[i], new GUIContent(icon), pNano == null ? FFSlotEmpty : FFSlot, new PlayerInventoryItem(ownstatus.iNanoSlot[i], 19, "", 0, i, 0, sItemType.eItemType_General), false, false, sItemType.eItemType_General);
		}
	}

	// The inventory's 50 slots, 10 a row.
	public void RenderInventory()
	{
		for (int i = 0; i < pcData.aInven.Length; i++)
			DrawItem(new Rect(730f + 44f * (i % 10), 120f + 44f * (i / 10), 40f, 40f), pcData.aInven[i], i, 1);
	}

	// One item slot (slot type 0 equipped, 1 inventory); a click on its item shows the popup for it, with the
	// inventory's buttons (popup type 2) of the screen it is open in (uiMode: the GUIMode, 1 the vault).
	private void DrawItem(Rect rect, sItemBase item, int iSlot, int iSlotType)
	{
		PlayerInventoryItem pItem = new PlayerInventoryItem(item.iID, item.iType, "", item.iOpt, iSlot, item.iTimeLimit, (sItemType)item.iType);
		pItem.iSlotType = iSlotType;
		// Returns unless this button was clicked and the slot holds an item.
		if (!DragButton(rect, new GUIContent(ItemIcon(item.iID)), item.iID > 0 ? FFSlot : FFSlotEmpty, pItem, true, true, pItem.ItemType) || item.iID == 0)
			return;
		int iKind = GeneralKind(item.iID);
		// Equipped items get the unequip popup, and kinds 11..13 the booster popup.
		BagicPopup popup = (iSlotType == 0) ? pUnequipPopup : (iKind >= 11 && iKind <= 13) ? pBoosterPopup : (BagicPopup)pTuringPopup;
		popup.mClickItem = pItem;
		popup.popupType = 2;
		popup.uiMode = (int)InvenMode;
		popup.Init(this);
		PopupControll.ShowPopup(popup);
	}

	// A button that a press on picks up its item (bDragable) and a release over drops the picked item on (bDropable):
	// the move goes to the item requests (2,3,1). A drop target that isn't a slot (the avatar) equips the item.
	// Disabled (GUI.enabled off), it does neither.
	public bool DragButton(Rect rect, GUIContent content, GUIStyle style, PlayerInventoryItem item, bool bDragable, bool bDropable, sItemType eDropType)
	{
		bool bDown = Input.GetMouseButtonDown(0);
		bool bUp = Input.GetMouseButtonUp(0);
		// A frame that has both a press and a release is ignored. OnGUI can run this several times
		// in one frame, but the drop clears pDragItem, so only one move goes out.
		if (GUI.enabled && rect.Contains(Event.current.mousePosition) && bDown != bUp)
		{
			if (bDragable && bDown && item.iID > 0)
				pDragItem = item;
			else if (bDropable && bUp && pDragItem != null)
			{
				// A target that isn't draggable (the avatar) means equip: slot type 0 and the
				// item's own equip slot.
				int iToSlotType = bDragable ? item.iSlotType : 0;
				int iToSlot = bDragable ? item.SlotID : EquipSlotOf(pDragItem.iType);
				// A drop back on its own slot sends nothing.
				if (iToSlotType != pDragItem.iSlotType || iToSlot != pDragItem.SlotID)
					cnEvent.SendEvent(new cnEvent(2, 3, 1), pDragItem.iSlotType, pDragItem.SlotID, iToSlotType, iToSlot, pDragItem);
				pDragItem = null;
			}
		}
		// A null style falls back to the skin's default button.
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
		// An item missing from the table is never equipable.
		if (pItem == null || pItem.m_iMinReqLev > baseStatus.iLevel)
			return false;
		return !serialNumber.IsPremiumMemberItem() || UserContainer.GetPlayerContainer().IsPremiumMember();
	}
}
