using UnityEngine;

// The inventory mode (MODE.EQUIP): opening it shows the character panel, each frame updates and draws it, the
// inventory's items and the shown item popup, closing frees the panel's assets.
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
		pPanel.FreeAssets();
	}

	void Update()
	{
		pPanel.DoUpdate();
	}

	void OnGUI()
	{
		pPanel.DoGUI();
		pInventory.RenderInventory();
		PopupControll.DrawPopup();
	}

	public void ReceiveEvent( cnEvent myevent )
	{
		Logger.Log("CnEquip ReceiveEvent " + myevent);
	}

	public void ReceivePacket( cnEvent myevent )
	{
		Logger.Log("CnEquip ReceivePacket " + ((csSocketData)myevent[0]).GetPacketType());
	}
}
