using UnityEngine;

// The inventory mode (MODE.EQUIP, and the vault, MODE.BANK, on the same object): opening it shows the character panel,
// each frame updates and draws it, the inventory's items and the shown item popup, closing frees the panel's assets.
// The item answers go to the inventory.
public class CnEquip : MonoBehaviour
{
	private Panel_UserClothes pPanel;
	private InventoryManagerScript pInventory;

	void Awake()
	{
		pPanel = GetComponent(typeof(Panel_UserClothes)) as Panel_UserClothes;
		pInventory = GetComponent(typeof(InventoryManagerScript)) as InventoryManagerScript;
	}

	void OnEnable()
	{
		pPanel.SetNanoInfo();
		pPanel.ShowWindow();
	}

	void OnDisable()
	{
		// Runs on every close of the mode, not only at teardown.
		pPanel.FreeAssets();
	}

	void Update()
	{
		// The menu writes its active index into ev[0] during SendEvent. Anything other than
		// MODE.BANK counts as the equip screen.
		cnEvent ev = new cnEvent((int)cnEvent.EVENT_SUB_TYPE.MENU_TYPE, (int)cnEvent.MENU_EVENT.MENU_GET_ACTIVE_MENU_INDEX);
		cnEvent.SendEvent(ev);
		pInventory.InvenMode = ((int)ev[0] == (int)MODE.BANK) ? GUIMode.eGui_Bank : GUIMode.eGui_Equip;
		pPanel.DoUpdate();
	}

	void OnGUI()
	{
		pPanel.DoGUI();
		pInventory.RenderInventory();
		GUI.enabled = true;	// the shown popup is on top of the panel that it disables
		PopupControll.DrawPopup();
	}

	public void ReceiveEvent( cnEvent myevent )
	{
		Logger.Log("CnEquip ReceiveEvent " + myevent);
	}

	public void ReceivePacket( cnEvent myevent )
	{
		// Packets the inventory doesn't take are only logged.
		if (!pInventory.ReceivePacket(myevent))
			Logger.Log("CnEquip ReceivePacket " + ((csSocketData)myevent[0]).GetPacketType());
	}
}
