/*
 * Draws an inventory item popup with Unity's immediate-mode GUI and turns its button clicks into
 * game events. Init stores the inventory script and the skin, builds display info from the clicked
 * item and looks up its general-item table row. DrawPopup then runs each frame: it swaps in the
 * skin, draws the icon, name and description inside rectWindow, and calls the overridable
 * DrawInfoBlock and then UpdateBut. UpdateBut picks which buttons to show from the item type,
 * popupType, uiMode, slot type and mInout. Each click sends an event or calls the inventory
 * script, then hides the popup. Init must run before DrawPopup, since info, skin and generalItem
 * are set there.
 */
using UnityEngine;
using System;

public class TuringPopup : BagicPopup
{
    public GUISkin skin;

    protected Rect rectWindow = new Rect(0f, 0f, 220f, 185f);

    protected int infoBlockStart;

    protected int infoBlockEnd;

    public Rect rectIcon = new Rect(110f, 8f, 64f, 64f);

    public Rect rectName = new Rect(0f, 75f, 220f, 22f);

    public Rect rectLevel = new Rect(8f, 103f, 220f, 22f);

    public Rect rectComment = new Rect(8f, 80f, 204f, 44f);

    public Rect rectClose = new Rect(181f, 7f, 32f, 32f);

    public Rect rectTrashBut = new Rect(161f, 140f, 32f, 32f);

    public Rect rectEquipBut = new Rect(8f, 140f, 215f, 32f);

    public Rect rectActivateBut = new Rect(8f, 140f, 152f, 32f);

    public Rect rectBankBut = new Rect(49f, 140f, 160f, 32f);

    public Vector2 vecInPos = new Vector2(131f, 291f);

    public Vector2 vecOutPos = new Vector2(300f, 365f);

    public GUIStyle window = new GUIStyle();

    protected GUIStyle close = new GUIStyle();

    protected GUIStyle acm = new GUIStyle();

    protected GUIStyle leftLabel = new GUIStyle();

    /// <summary>
    /// Filled in Init from the clicked item's type, id and option; DrawPopup reads its Icon, Name
    /// and Description, and subclasses read other fields in DrawInfoBlock.
    /// </summary>
    protected cnItemDisplayInfo info;

    private InventoryManagerScript script;

    /// <summary>
    /// Selects the enchant action for a slot type 1 item when popupType is 9: 1 draws a disabled
    /// USE ITEM button, 2 attaches to slot 22, 3 attaches to slot 23, and any other value draws no
    /// button.
    /// </summary>
    public int iEnchantCode;

    public GeneralItemElement generalItem;

    /// <summary>
    /// Sends a use request for the clicked item's slot with the given option; every caller here
    /// passes 0.
    /// </summary>
    private void SendUse(int iUseOpt)
    {
        Logger.Log("SendUse slot " + mClickItem.SlotID);
        cnEvent.SendEvent(new cnEvent(2, 3, 2), mClickItem.SlotID, iUseOpt);
    }

    public TuringPopup()
    {
    }

    public override void Init(InventoryManagerScript pScript)
    {
        script = pScript;
        skin = pScript.FFGuiSkin;
        info = new cnItemDisplayInfo();
        // mClickItem must already be set before Init, because its type, id and option are read
        // here.
        info.SetData((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt);
        // The as-cast yields null when the lookup returns nothing or a different element type;
        // UpdateBut checks for null before reading the item type.
        generalItem = TableContainer.GetTableData((int)eTDataTable.Item, 3, mClickItem.iID) as GeneralItemElement;
    }

    private void UpdateBut()
    {
        // The close button is drawn for every item, and clicking it only hides the popup.
        if (GUI.Button(rectClose, "", close))
        {
            PopupControll.HidePopup(this);
        }

        // For general items, table item types 11 to 14 get Activate and trash buttons. Otherwise
        // popupType picks the branch: 2 is use, 7 is unregister for slot 17 or buy with iTaros for
        // slot 18, 9 is enchant, and 8 is combination detach.
        if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
        {
            if (generalItem != null && (generalItem.m_iItemType == 11 || generalItem.m_iItemType == 12 || generalItem.m_iItemType == 13 || generalItem.m_iItemType == 14))
            {
                if (GUI.Button(rectActivateBut, TextManager.GetStr("ACTIVATE")))
                {
                    SendUse(0);
                    PopupControll.HidePopup(this);
                }

                if (GUI.Button(rectTrashBut, "", acm))
                {
                    cnEvent.SendEvent(new cnEvent(2, 26), "DeleteItem", mClickItem);
                    PopupControll.HidePopup(this);
                    SoundUtil.ButtonSound();
                }
            }
            else if (popupType == 2)
            {
                if (GUI.Button(rectEquipBut, TextManager.GetStr("USE ITEM")))
                {
                    SendUse(0);
                    PopupControll.HidePopup(this);
                }
            }
            else if (popupType == 7)
            {
                if (mClickItem.iSlotType == 17)
                {
                    if (GUI.Button(rectEquipBut, TextManager.GetStr("UNREGIST")))
                    {
                        cnEvent.SendEvent(new cnEvent(2, 3, 3), mClickItem.BankSlotID);
                        PopupControll.HidePopup(this);
                    }
                }
                else if (mClickItem.iSlotType == 18 && GUI.Button(rectEquipBut, TextManager.GetStr("BUY ITEM")))
                {
                    cnEvent.SendEvent(new cnEvent(2, 3, 4), mClickItem.BankSlotID, mClickItem.iTaros);
                    PopupControll.HidePopup(this);
                }
            }
            else if (popupType == 9)
            {
                if (mClickItem.iSlotType == 1)
                {
                    if (iEnchantCode == 1)
                    {
                        // GUI.enabled is saved and restored around this button, so the disabled
                        // state covers only this button; while disabled, the button reports no
                        // click.
                        var enabled = GUI.enabled;
                        GUI.enabled = false;

                        if (GUI.Button(rectEquipBut, TextManager.GetStr("USE ITEM")))
                        {
                            script.AttachEnchantItem(mClickItem, 22);
                            PopupControll.HidePopup(this);
                        }

                        GUI.enabled = enabled;
                    }
                    else if (iEnchantCode == 2)
                    {
                        if (GUI.Button(rectEquipBut, TextManager.GetStr("USE ITEM")))
                        {
                            script.AttachEnchantItem(mClickItem, 22);
                            PopupControll.HidePopup(this);
                        }
                    }
                    else if (iEnchantCode == 3 && GUI.Button(rectEquipBut, TextManager.GetStr("USE ITEM")))
                    {
                        script.AttachEnchantItem(mClickItem, 23);
                        PopupControll.HidePopup(this);
                    }
                }
                else if (mClickItem.iSlotType == 22 || mClickItem.iSlotType == 23)
                {
                    if (GUI.Button(rectEquipBut, TextManager.GetStr("MOVE TO MY STUFF")))
                    {
                        script.DetachEnchantItem(mClickItem, 22);
                        PopupControll.HidePopup(this);
                    }
                }
            }
            else if (popupType == 8 && (mClickItem.iSlotType == 20 || mClickItem.iSlotType == 19))
            {
                if (GUI.Button(rectEquipBut, TextManager.GetStr("MOVE TO MY STUFF")))
                {
                    // The item's own slot type, 19 or 20, is passed as the combination slot to
                    // detach from.
                    script.DetachCombiItem(mClickItem, mClickItem.iSlotType);
                    PopupControll.HidePopup(this);
                }
            }
        }
        else
        {
            // For non-general items, trash is offered first unless popupType is 2; in email mode
            // nothing else is drawn.
            if (popupType != 2 && GUI.Button(rectTrashBut, "", acm))
            {
                cnEvent.SendEvent(new cnEvent(2, 26), "DeleteItem", mClickItem);
                PopupControll.HidePopup(this);
                SoundUtil.ButtonSound();
            }

            if (uiMode == (int)GUIMode.eGui_Email)
            {
                // Returning here still lets DrawPopup end the group and restore the skin, because
                // DrawPopup calls UpdateBut before EndGroup.
                return;
            }

            if (uiMode == (int)GUIMode.eGui_Bank)
            {
                // In bank mode, items with mInout eIn can move to the vault or be trashed; other
                // items get a wider button that moves them back to equipment.
                if (mInout == eInout.eIn)
                {
                    if (GUI.Button(rectBankBut, TextManager.GetStr("MOVE TO VAULT")))
                    {
                        SendBank();
                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }

                    if (GUI.Button(rectTrashBut, "", acm))
                    {
                        cnEvent.SendEvent(new cnEvent(2, 26), "DeleteItem", mClickItem);
                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }
                }
                else
                {
                    // Rect is a struct, so this copy can be widened without changing rectBankBut:
                    // x goes from 49 to -21 and width from 160 to 230, keeping the right edge at
                    // 209.
                    Rect rectMoveBut = rectBankBut;

                    rectMoveBut.x -= 70f;
                    rectMoveBut.width += 70f;

                    if (GUI.Button(rectMoveBut, TextManager.GetStr("MOVE TO MY EQUIPMENT")))
                    {
                        SendBank();
                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }
                }
            }
            else if (popupType == 2 && mInout == eInout.eIn)
            {
                if (GUI.Button(rectEquipBut, TextManager.GetStr("OPEN")))
                {
                    if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
                    {
                        SoundUtil.Playsound("Container_Open01");
                    }

                    SendUse(0);
                    PopupControll.HidePopup(this);
                }

                if (GUI.Button(rectTrashBut, "", acm))
                {
                    cnEvent.SendEvent(new cnEvent(2, 26), "DeleteItem", mClickItem);
                    PopupControll.HidePopup(this);
                    SoundUtil.ButtonSound();
                }
            }
            else if (mInout == eInout.eOut)
            {
                if (GUI.Button(rectEquipBut, TextManager.GetStr("BUY")))
                {
                    if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
                    {
                        SoundUtil.Playsound("Container_Open01");
                    }

                    SendBuy();
                    PopupControll.HidePopup(this);
                }
            }
        }
    }

    /// <summary>
    /// Returns without sending anything when no item is clicked. Slot type 9 sends event (2,3,1)
    /// with id, type, 0 and the time limit; all three type branches send identical arguments. Other
    /// slot types send event (2,3,3) with SlotID plus one, id, type and option, so slot 4 is sent
    /// as 5.
    /// </summary>
    private void SendBuy()
    {
        if (mClickItem == null)
        {
            return;
        }
        if (mClickItem.iSlotType == 9)
        {

            if (mClickItem.ItemType < InventoryManagerScript.sItemType.eItemType_Vehicle)
            {
                cnEvent.SendEvent(new cnEvent(2, 3, 1), mClickItem.iID, (int)mClickItem.ItemType, 0, mClickItem.iTimeLimit);
            }
            else if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
            {
                cnEvent.SendEvent(new cnEvent(2, 3, 1), mClickItem.iID, (int)mClickItem.ItemType, 0, mClickItem.iTimeLimit);
            }
            else
            {
                cnEvent.SendEvent(new cnEvent(2, 3, 1), mClickItem.iID, (int)mClickItem.ItemType, 0, mClickItem.iTimeLimit);
            }
        }
        else if (mClickItem.ItemType < InventoryManagerScript.sItemType.eItemType_Vehicle && mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
        {
            cnEvent.SendEvent(new cnEvent(2, 3, 3), mClickItem.SlotID + 1, mClickItem.iID, (int)mClickItem.ItemType, mClickItem.iOpt);
        }
        else
        {
            cnEvent.SendEvent(new cnEvent(2, 3, 3), mClickItem.SlotID + 1, mClickItem.iID, (int)mClickItem.ItemType, mClickItem.iOpt);
        }
    }

    /// <summary>
    /// First asks for a free slot by sending event (5,16,6) with a container code, then reads index
    /// 0 of the same event object as the result. A negative value means no room and shows a message
    /// box. Slot type 3 items move from container 3 to container 1, and all others move from 1 to
    /// 3.
    /// </summary>
    private void SendBank()
    {
        if (mClickItem == null)
        {
            return;
        }
        if (mClickItem.iSlotType == 3)
        {
            var pEvent = new cnEvent(5, 16, 6);
            cnEvent.SendEvent(pEvent, 1, 0);
            // The result is read right after SendEvent returns, so this query relies on the
            // handler filling the event during that call.
            int iInvenSlot = (int)pEvent[0];
            if (iInvenSlot < 0)
            {
                cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, "", "", "Inventory is full");
            }
            else
            {
                pEvent = new cnEvent(2, 3, 1);
                Logger.Log("click slot " + mClickItem.SlotID + " inven slot " + iInvenSlot);
                // The move event carries, in order, the source container, source slot, target
                // container, target slot and the item.
                cnEvent.SendEvent(pEvent, 3, mClickItem.SlotID, 1, iInvenSlot, mClickItem);
            }
        }
        else
        {
            var pEvent = new cnEvent(5, 16, 6);
            cnEvent.SendEvent(pEvent, 3, 0);
            int iBankSlot = (int)pEvent[0];
            if (iBankSlot < 0)
            {
                cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, "", "", "Bank is full!");
            }
            else
            {
                pEvent = new cnEvent(2, 3, 1);

                Logger.Log("click slot " + mClickItem.SlotID + " bank slot " + iBankSlot);
                cnEvent.SendEvent(pEvent, 1, mClickItem.SlotID, 3, iBankSlot, mClickItem);
            }
        }
    }

    /// <summary>
    /// Empty by default; subclasses override it to add rows. It is drawn after the description and
    /// before the buttons, inside the window group, so its coordinates are relative to rectWindow.
    /// </summary>
    public virtual void DrawInfoBlock() { }

    /// <summary>
    /// The skin is swapped in for the duration of the draw and restored at the end; acm is re-read
    /// from the skin's "trashbut" style each frame, so the initial empty style is replaced before
    /// any button is drawn.
    /// </summary>
    public override void DrawPopup()
    {
        GUI.depth = depth;
        var orgSkin = GUI.skin;
        GUI.skin = skin;
        acm = skin.GetStyle("trashbut");
        GUI.BeginGroup(rectWindow, window);
        GUI.Label(rectIcon, info.Icon);
        GUI.Label(rectName, info.Name);
        Color blue = new Color(0.21f, 1f, 1f);

        GUI.color = blue;
        GUI.Label(rectComment, info.Description, leftLabel);
        // The tint is reset to white so that DrawInfoBlock starts from a known colour after the
        // cyan description.
        GUI.color = Color.white;
        DrawInfoBlock();
        UpdateBut();
        // EndGroup pairs with BeginGroup, and the early return in UpdateBut does not skip it.
        GUI.EndGroup();
        GUI.skin = orgSkin;
    }
}
