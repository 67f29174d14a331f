/*
 * Builds the player from the enter-success data and draws the HUD. ReceiveEvent passes
 * InitPcDataSucc to InitPcDataSucc, which replaces any earlier player object. That method adds the
 * status, look, animation and movement components, sums the equipment ratings and registers the
 * player with UserContainer and the inventory. It then announces the avatar and marks the loader
 * ready. Packets go to the inventory first, and Awake caches the wheel and quick slot that OnGUI
 * draws each frame.
 */
using UnityEngine;

// The main game mode: spawns the player from the FE server's enter data and draws the HUD (nano wheel, quick slots)
// while it is the current mode.
public class cnMainGame : MonoBehaviour
{
	public bool bEnClick = true;
	public Transform pPlayer;

	/// <summary>
	/// Both components come from this same object, so OnGUI needs Awake to have found them there.
	/// </summary>
	private cnNanoWheel pNanoWheel;
	private cnQuickSlot pQuickSlot;

	void Awake()
	{
		pNanoWheel = GetComponent(typeof(cnNanoWheel)) as cnNanoWheel;
		pQuickSlot = GetComponent(typeof(cnQuickSlot)) as cnQuickSlot;
	}

	public void ReceiveEvent( cnEvent myevent )
	{
		// Only function 0 is handled, and slot 0 must then hold the enter packet; every other
		// event is just logged.
		if (myevent.ElementFuncNumber == (int)cnData.FuncType.InitPcDataSucc)
		{
			InitPcDataSucc((sP_FE2CL_REP_PC_ENTER_SUCC)myevent[0]);
			return;
		}
		Logger.Log("cnMainGame ReceiveEvent " + myevent);
	}

	public void ReceivePacket( cnEvent myevent )
	{
		// The inventory is looked up again for each packet; a packet it does not handle (false) is
		// logged by type.
		InventoryManagerScript pInventory = FindObjectOfType(typeof(InventoryManagerScript)) as InventoryManagerScript;
		if (!pInventory.ReceivePacket(myevent))
			Logger.Log("cnMainGame ReceivePacket " + ((csSocketData)myevent[0]).GetPacketType());
	}

	private void InitPcDataSucc( sP_FE2CL_REP_PC_ENTER_SUCC pkEnter )
	{
		sPCLoadData2CL data = pkEnter.PCLoadData2CL;
		// A repeated enter destroys the old player, so only one player object remains.
		if (pPlayer != null)
			Destroy(pPlayer.gameObject);

		GameObject player = new GameObject("Player");
		pPlayer = player.transform;
		pPlayer.position = new Vector3(data.iX, data.iY, data.iZ);

		Status status = player.AddComponent(typeof(Status)) as Status;
		status.iID = pkEnter.iID;
		status.iCurHP = data.iHP;

		cnAvatarStatus avStatus = player.AddComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		avStatus.SetLook(data.PCStyle);
		avStatus.iClass = data.iClass;
		// Ratings add onto a new component whose ratings start at 0. For example, items with point
		// ratings 5 and 3 give iPointRat 8. An item id missing from the table adds nothing, and
		// aEquip must be no longer than iEquipSlot.
		for (int i = 0; i < data.aEquip.Length; i++)
		{
			avStatus.iEquipSlot[i] = data.aEquip[i].iID;
			ItemElement pItem = TableContainer.GetTableData((int)eTDataTable.Item, 0, data.aEquip[i].iID) as ItemElement;
			if (pItem != null)
			{
				avStatus.CurAttrib.iPointRat += pItem.m_iPointRat;
				avStatus.CurAttrib.iGroupRat += pItem.m_iGroupRat;
				avStatus.CurAttrib.iDefenseRat += pItem.m_iDefenseRat;
			}
		}

		cnOwnAvatarStatus ownStatus = player.AddComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		ownStatus.iGuide = data.iMentor;
		ownStatus.iFusionMatter = data.iFusionMatter;
		ownStatus.iMaxFusionMatter = data.iMaxFusionMatter;
		ownStatus.iBatteryNano = data.iBatteryN;
		ownStatus.iBatteryWpn = data.iBatteryW;
		ownStatus.iNanoSlot = data.aNanoSlots;
		ownStatus.aNanoBank = data.aNanoBank;
		ownStatus.SetHP(data.iHP);

		cnAvatarAnimation avAnimation = player.AddComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
		avAnimation.iVehicle = 0;
		player.AddComponent(typeof(cnAvatarThirdPersonMove));
		player.AddComponent(typeof(NanoContainer));

		UserContainer.SetPlayer(pPlayer);
		InventoryManagerScript pInventory = FindObjectOfType(typeof(InventoryManagerScript)) as InventoryManagerScript;
		pInventory.InitPcData(pPlayer, data);

		// Slot 8 is the vehicle, and a limit of 0 never counts as expired. For example, uiSvrTime
		// 5000000 gives 5000, so a limit of 4000 triggers the vehicle-expiration hint.
		if (data.aEquip[8].iTimeLimit > 0 && data.aEquip[8].iTimeLimit <= (int)(pkEnter.uiSvrTime / 1000))
			GameFrame.myGameFrame.SetVehicleExpirationFirstuse();

		// The player is announced through the event system and then, through SendMessage, to this
		// object's own behaviours.
		cnEvent setAvatar = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_SETAVATAR);
		setAvatar[0] = pPlayer;
		cnEvent.SendEvent(setAvatar);

		gameObject.SendMessage("SetAvatar", pPlayer);

		// The ready flag is set only after the player is fully built and registered.
		DongLoader.bReady = true;
	}

	void OnGUI()
	{
		pNanoWheel.OnOwnGUI();
		pQuickSlot.OnOwnGUI(bEnClick);
	}
}
