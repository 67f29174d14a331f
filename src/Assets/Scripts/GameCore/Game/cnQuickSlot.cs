/*
 * Shows an eight-slot quick bar and sends a use request for a slot either from a number-key press
 * or from a click. Update maps keys 5–9, 0, keypad minus and keypad equals to slots 0–7. OnOwnGUI
 * draws the bar through DoQuick. Both paths read the static QuickItem and QuickInfo arrays on
 * InventoryManagerScript and send an event built with 11, 16 whose first value is the slot index.
 * A slot whose item value is 0 or below never sends.
 */
using UnityEngine;

public class cnQuickSlot : MonoBehaviour
{
	private InventoryManagerScript mInventoryManagerScript;

	public GameObject mInventoryManager;

	public Rect QuickPanelRect;

	public Rect EquippedContentRect;

	public Rect RectQuickSlotBG;

	public Texture QuickSlotBG;

	public int df;

	public int bsize;

	private void Start()
	{
		mInventoryManagerScript = mInventoryManager.GetComponent(typeof(InventoryManagerScript)) as InventoryManagerScript;
	}

	public void OnOwnGUI(bool bEnClick)
	{
		DoQuick(bEnClick);
	}

	private void Update()
	{
		// While the macro-chat key is held with macro chat on, number keys are left to the chat.
		if (localized.MacroChat == eMacroChat.USE && Input.GetKey(localized.MacroChatKey))
		{
			return;
		}
		// The branches form an else-if chain, so at most one slot is used per frame, and the lower
		// key wins if several are pressed.
		if (Input.GetKeyDown(KeyCode.Alpha5))
		{
			if (InventoryManagerScript.QuickItem[0] <= 0)
			{
				return;
			}
			cnEvent pEvent = new cnEvent(11, 16);
			pEvent[0] = 0;
			cnEvent.SendEvent(pEvent);
			Logger.Log("UseQuick 1");
		}
		else if (Input.GetKeyDown(KeyCode.Alpha6))
		{
			if (InventoryManagerScript.QuickItem[1] <= 0)
			{
				return;
			}
			cnEvent pEvent = new cnEvent(11, 16);
			pEvent[0] = 1;
			cnEvent.SendEvent(pEvent);
			Logger.Log("UseQuick 2");
		}
		else if (Input.GetKeyDown(KeyCode.Alpha7))
		{
			if (InventoryManagerScript.QuickItem[2] <= 0)
			{
				return;
			}
			cnEvent pEvent = new cnEvent(11, 16);
			pEvent[0] = 2;
			cnEvent.SendEvent(pEvent);
			Logger.Log("UseQuick 3");
		}
		else if (Input.GetKeyDown(KeyCode.Alpha8))
		{
			if (InventoryManagerScript.QuickItem[3] <= 0)
			{
				return;
			}
			cnEvent pEvent = new cnEvent(11, 16);
			pEvent[0] = 3;
			cnEvent.SendEvent(pEvent);
			Logger.Log("UseQuick 4");
		}
		else if (Input.GetKeyDown(KeyCode.Alpha9))
		{
			if (InventoryManagerScript.QuickItem[4] <= 0)
			{
				return;
			}
			cnEvent pEvent = new cnEvent(11, 16);
			pEvent[0] = 4;
			cnEvent.SendEvent(pEvent);
			Logger.Log("UseQuick 5");
		}
		else if (Input.GetKeyDown(KeyCode.Alpha0))
		{
			if (InventoryManagerScript.QuickItem[5] > 0)
			{
				cnEvent pEvent = new cnEvent(11, 16);
				pEvent[0] = 5;
				cnEvent.SendEvent(pEvent);
			}
		}
		else if (Input.GetKeyDown(KeyCode.KeypadMinus))
		{
			if (InventoryManagerScript.QuickItem[6] > 0)
			{
				cnEvent pEvent = new cnEvent(11, 16);
				pEvent[0] = 6;
				cnEvent.SendEvent(pEvent);
			}
		}
		else if (Input.GetKeyDown(KeyCode.KeypadEquals) && InventoryManagerScript.QuickItem[7] > 0)
		{
			cnEvent pEvent = new cnEvent(11, 16);
			pEvent[0] = 7;
			cnEvent.SendEvent(pEvent);
		}
	}

	private void DoQuick(bool bEnClick)
	{
		GUI.DrawTexture(RectQuickSlotBG, QuickSlotBG);
		GUI.BeginGroup(QuickPanelRect);
		GUI.BeginGroup(EquippedContentRect);
		// These values are reset on every draw, so inspector values have no effect. Each slot is
		// 34 px wide with a 1 px gap, so slot 3 starts at x = 105.
		df = 1;
		bsize = 34;
		for (int iSlot = 0; iSlot < 8; iSlot++)
		{
			if (InventoryManagerScript.QuickItem[iSlot] > 0)
			{
				if (InventoryManagerScript.QuickInfo[iSlot].t != null)
				{
					GUIStyle style = mInventoryManagerScript.FFSlot;
					bool bEnabled = GUI.enabled;
					// A slot flagged empty is drawn disabled. The previous enabled state is saved
					// and restored so later controls are unaffected.
					if (InventoryManagerScript.QuickInfo[iSlot].bEmpty)
					{
						GUI.enabled = false;
					}
					Rect rectSlot = new Rect(iSlot * (bsize + df), 0f, bsize, bsize);
					// The button is always drawn, but a click sends only when bEnClick is true.
					if (GUI.Button(rectSlot, new GUIContent(InventoryManagerScript.QuickInfo[iSlot].t), style) && bEnClick)
					{
						string strLog = "Qslot: ";
						for (int i = 0; i < 8; i++)
						{
							strLog = strLog + InventoryManagerScript.QuickItem[i] + " ";
						}
						Logger.Log(strLog);
						cnEvent pEvent = new cnEvent(11, 16);
						pEvent[0] = iSlot;
						cnEvent.SendEvent(pEvent);
					}
					GUI.enabled = bEnabled;
					// The cooldown overlay is inset 1 px on each side of the slot.
					Rect rectCool = new Rect(iSlot * (bsize + df) + 1, 1f, bsize - 2, bsize - 2);
					GameCondition.QuickItemCool(rectCool, InventoryManagerScript.QuickItem[iSlot]);
				}
				else
				{
					Rect rectSlot = new Rect(iSlot * (bsize + df), 0f, bsize, bsize);
					// Slots with an item but no texture, or with no item, get an empty button
					// whose click is ignored.
					GUI.Button(rectSlot, new GUIContent(string.Empty), mInventoryManagerScript.FFSlotEmpty);
				}
			}
			else
			{
				Rect rectSlot = new Rect(iSlot * (bsize + df), 0f, bsize, bsize);
				GUI.Button(rectSlot, new GUIContent(string.Empty), mInventoryManagerScript.FFSlotEmpty);
			}
		}
		GUI.EndGroup();
		GUI.EndGroup();
	}
}
