/*
 * Shows an equipped item's details in an immediate-mode GUI popup and offers a button to unequip
 * it. Init reads mClickItem, so mClickItem must be set before Init runs. Init builds the item's
 * display info and style lookups, then ValueColor picks a tint for each stat. DrawPopup redraws
 * everything on each GUI pass and ends by calling UpdateBut. UpdateBut routes an unequip press
 * through SendEquip and then closes the popup.
 */
using System;
using UnityEngine;

public class UnequipPopup : BagicPopup
{
	public GUISkin skin;

	/// <summary>
	/// Outer frame, in screen space, for the first BeginGroup in DrawPopup. Its contents, including
	/// rectEquipInfo, are laid out relative to this rect.
	/// </summary>
	public Rect rectWindow;

	/// <summary>
	/// Inner group placed inside rectWindow. Every rect drawn after it, including rectClose and
	/// rectUnEquipBut, is relative to this group.
	/// </summary>
	public Rect rect;

	public Rect rectEquipInfo;

	public Rect rectIcon;

	public Rect rectName;

	public Rect rectLevel;

	public Rect rectComment;

	public Rect rectClose;

	public Rect rectStatus;

	public Rect rectAccuracy;

	public Rect rectPower;

	public Rect rectDefense;

	public Rect rectDodge;

	public Rect rectAccuracyVal;

	public Rect rectPowerVal;

	public Rect rectDefenseVal;

	public Rect rectDodgeVal;

	public Rect rectOneLabel;

	public Rect rectGroupLabel;

	public Rect rectDefenseLabel;

	public Rect rectTimeLabel;

	public Rect rectInfo;

	public Rect rectType;

	public Rect rectRate;

	public Rect rectRarity;

	public Rect rectTrade;

	public Rect rectTypeVal;

	public Rect rectRateVal;

	public Rect rectRarityVal;

	public Rect rectTradeVal;

	public Rect rectTrashBut;

	public Rect rectUnEquipBut;

	public Color colorGreen;

	public Color colorRed;

	public Color colorW;

	/// <summary>
	/// Per-stat tints that ValueColor sets and DrawPopup applies to the stat numbers.
	/// </summary>
	private Color colorAcc;

	private Color colorPow;

	private Color colorDef;

	private Color colorDod;

	public GUIStyle window;

	public GUIStyle equipinfo;

	/// <summary>
	/// Display data (name, icon, stats, type and trade text) built once in Init from the clicked
	/// item's type, id and option.
	/// </summary>
	private cnItemDisplayInfo info;

	private GUIStyle close;

	private GUIStyle Trash;

	private GUIStyle centerLabel;

	private GUIStyle rightLabel;

	private GUIStyle leftLabel;

	private GUIStyle redBox;

	private GUIStyle goldItemBox;

	private GUIStyle silverItemBox;

	/// <summary>
	/// Supplies the skin, the icon frame styles and the EnableEquip check used when drawing.
	/// </summary>
	private InventoryManagerScript script;

	/// <summary>
	/// Rect for the rental-period heading, drawn only for vehicles with a time limit.
	/// </summary>
	public Rect rectRent;

	public override void Init(InventoryManagerScript pScript)
	{
		this.script = pScript;
		this.skin = pScript.FFGuiSkin;
		this.info = new cnItemDisplayInfo();
		// Relies on mClickItem already being assigned.
		this.info.SetData((int)this.mClickItem.ItemType, this.mClickItem.iID, this.mClickItem.iOpt);
		this.close = this.skin.GetStyle("closebut");
		this.centerLabel = this.skin.GetStyle("centerlabel");
		this.rightLabel = this.skin.GetStyle("rightlabel");
		this.leftLabel = this.skin.GetStyle("leftlabel");
		this.redBox = this.skin.GetStyle("reditembox");
		this.ValueColor();
	}

	private void ValueColor()
	{
		// Starts every tint at colorW, so a stat whose value is zero stays colorW.
		this.colorDod = (this.colorDef = (this.colorPow = (this.colorAcc = this.colorW)));
		if ((int)this.mClickItem.ItemType >= 0 || (int)this.mClickItem.ItemType <= 3)
		{
			cnItemDisplayInfo pItemInfo = new cnItemDisplayInfo();
			pItemInfo.SetData((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt);
			// The sign picks the tint: for example, iPointRat 5 gives green, -2 gives red and 0
			// keeps colorW. The group and defense ratings follow the same rule.
			if (pItemInfo.iPointRat > 0)
			{
				this.colorAcc = this.colorGreen;
			}
			else if (pItemInfo.iPointRat < 0)
			{
				this.colorAcc = this.colorRed;
			}
			if (pItemInfo.iGroupRat > 0)
			{
				this.colorPow = this.colorGreen;
			}
			else if (pItemInfo.iGroupRat < 0)
			{
				this.colorPow = this.colorRed;
			}
			if (pItemInfo.iDefenseRat > 0)
			{
				this.colorDef = this.colorGreen;
			}
			else if (pItemInfo.iDefenseRat < 0)
			{
				this.colorDef = this.colorRed;
			}
		}
	}

	private void SendEquip(bool bEquip, int iEquipOpt)
	{
		if (bEquip)
		{
			// The slot defaults to the item type number. A vehicle is moved to slot 8, and any
			// positive option moves the item to slot 7, which wins over the vehicle case.
			int iEquipSlot = (int)mClickItem.ItemType;
			if (this.mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				iEquipSlot = 8;
			}
			if (iEquipOpt > 0)
			{
				iEquipSlot = 7;
			}
			cnEvent e = new cnEvent(2, 3, 1);
			cnEvent.SendEvent(e, new object[]
			{
				1,
				this.mClickItem.SlotID,
				0,
				iEquipSlot,
				this.mClickItem
			});
		}
		else
		{
			// First asks for a free inventory slot, which is read back from pEvent[0] after the
			// send.
			cnEvent pEvent = new cnEvent(5, 16, 6);
			cnEvent.SendEvent(pEvent, new object[]
			{
				1,
				0
			});
			int iInvenSlot = (int)pEvent[0];
			// When the reply is -1 or lower, nothing is sent, yet UpdateBut still closes the
			// popup.
			if (iInvenSlot > -1)
			{
				pEvent = new cnEvent(2, 3, 1);
				cnEvent.SendEvent(pEvent, new object[]
				{
					0,
					this.mClickItem.SlotID,
					1,
					iInvenSlot,
					this.mClickItem
				});
			}
		}
	}

	private void UpdateBut()
	{
		// rectClose is relative to the inner group because DrawPopup calls this method before its
		// EndGroup calls.
		if (GUI.Button(this.rectClose, string.Empty, this.close))
		{
			PopupControll.HidePopup(this);
			SoundUtil.ButtonSound();
		}
		// popupType 8 hides the unequip button, so only close is offered.
		if (popupType != 8 && GUI.Button(rectUnEquipBut, TextManager.GetStr("UNEQUIP")))
		{
			this.SendEquip(false, 0);
			PopupControll.HidePopup(this);
			SoundUtil.ButtonSound();
		}
	}

	public override void DrawPopup()
	{
		// Saves the caller's skin so it can be restored at the end. The two BeginGroup calls below
		// must each be matched by an EndGroup.
		GUISkin orgSkin = GUI.skin;
		GUI.skin = this.skin;
		GUIStyle styleCenter = new GUIStyle(GUI.skin.GetStyle("label"));
		styleCenter.alignment = TextAnchor.MiddleCenter;
		GUI.depth = this.depth;
		GUI.BeginGroup(this.rectWindow, this.window);
		Color colorOrg = GUI.color;
		GUI.color = Color.black;
		GUI.Label(new Rect(10f, -2f, 100f, 20f), TextManager.GetStr("Equipped"));
		GUI.color = colorOrg;
		if (this.mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
		{
			GUI.Label(this.rectEquipInfo, string.Empty, this.equipinfo);
		}
		GUI.BeginGroup(this.rect);
		// Frame priority: a red frame when an equippable-kind item fails EnableEquip, then gold
		// for premium, silver for cash, else the plain slot.
		if ((mClickItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Back || mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
			&& !this.script.EnableEquip((int)this.mClickItem.ItemType, this.mClickItem.iID, this.mClickItem.iOpt, this.mClickItem.serialNumber))
		{
			GUI.Label(this.rectIcon, string.Empty, this.redBox);
		}
		else if (this.mClickItem.serialNumber.IsPremiumMemberItem())
		{
			GUI.Label(this.rectIcon, string.Empty, this.script.goldItemBox);
		}
		else if (this.mClickItem.serialNumber.IsCashItem())
		{
			GUI.Label(this.rectIcon, string.Empty, this.script.silverItemBox);
		}
		else
		{
			GUI.Label(this.rectIcon, string.Empty, this.script.FFSlot);
		}
		GUI.DrawTexture(this.rectIcon, this.info.Icon);
		if (mClickItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Foot)
		{
			// The upper 16 bits of iOpt hold the combine count and the lower 16 hold the enchant
			// level plus one. For example, iOpt 0x00020004 gives combine 2 and shows "+3".
			short iCombine = (short)(mClickItem.iOpt >> 16 & 65535);
			if (localized.combine == eCombine.USE && iCombine > 0)
			{
				Rect rectCombi = new Rect(rectIcon.x + 36f, rectIcon.y + 36f, 26f, 26f);
				GUI.Label(rectCombi, string.Empty, "combi");
				Logger.Log(string.Concat(new object[]
				{
					"Combined item 2 CreateType is ",
					this.mClickItem.serialNumber.CreateType
				}));
			}
			if (this.localized.korEnchant == eKorEnchant.USE && (this.mClickItem.iOpt & 65535) > 1)
			{
				int iEnchantLevel = mClickItem.iOpt & 65535;
				iEnchantLevel--;
				Rect rectEnchant = new Rect(rectIcon.x, rectIcon.y + 55f, 25f, 12f);
				GUI.Label(rectEnchant, "+" + iEnchantLevel.ToString(), "enchantlevel");
			}
		}
		if (this.mClickItem.serialNumber.IsLimitedEditionItem())
		{
			Rect rectLimited = new Rect(rectIcon.x, rectIcon.y, 62f, 62f);
			GUI.Label(rectLimited, string.Empty, "limiteded");
		}
		string strName = info.Name;
		// iTimeLimit is read as seconds since the Unix epoch and shown in local time. Vehicles
		// skip the name suffix because their expiry gets its own block below.
		if (this.mClickItem.iTimeLimit > 0)
		{
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			DateTime t = dateTime.AddSeconds((double)this.mClickItem.iTimeLimit).ToLocalTime();
			if (this.mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				strName = strName + "\n" + t.ToString();
			}
		}
		GUI.Label(rectName, strName);
		Color color2 = new Color(1f, 1f, 0f);
		GUI.color = color2;
		GUI.Label(this.rectLevel, TextManager.GetStr("Level") + " " + this.info.iLevel.ToString());
		Color color3 = new Color(1f, 1f, 1f);
		GUI.color = color3;
		GUI.Label(this.rectComment, this.info.Description, this.leftLabel);
		// Non-vehicles show three stat numbers in ValueColor's tints. Vehicles show their rental
		// expiry instead, split into a date line raised 10 pixels and a time line lowered 10
		// pixels around rectTimeLabel.
		if (this.mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
		{
			GUI.color = this.colorAcc;
			GUI.Label(rectOneLabel, info.iPointRat.ToString(), styleCenter);
			GUI.color = this.colorPow;
			GUI.Label(rectGroupLabel, info.iGroupRat.ToString(), styleCenter);
			GUI.color = this.colorDef;
			GUI.Label(rectDefenseLabel, info.iDefenseRat.ToString(), styleCenter);
			GUI.color = this.colorW;
		}
		else if (this.mClickItem.iTimeLimit > 0)
		{
			GUI.Label(this.rectRent, TextManager.GetStr("RENTAL PERIOD"));
			DateTime dateTime2 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			DateTime dateTime3 = dateTime2.AddSeconds((double)this.mClickItem.iTimeLimit);
			string strExpireDate = string.Empty;
			string strExpireTime = string.Empty;
			DateTime expireTime = dateTime3.ToLocalTime();
			strExpireDate = "Expires " + expireTime.ToString("MMMM d, yyyy");
			strExpireTime = " At " + expireTime.ToString("hh:mm tt ") + TimeZoneName(expireTime);
			Rect rectTime = rectTimeLabel;
			rectTime.y -= 10f;
			GUI.Label(rectTime, strExpireDate, new GUIStyle(GUI.skin.GetStyle("ybiglabel")));
			rectTime = rectTimeLabel;
			rectTime.y += 10f;
			GUI.Label(rectTime, strExpireTime, new GUIStyle(GUI.skin.GetStyle("ybiglabel")));
		}
		GUI.Label(this.rectInfo, TextManager.GetStr("INFO"));
		Color color4 = new Color(0.78f, 1f, 1f);
		GUI.color = color4;
		GUI.Label(this.rectType, TextManager.GetStr("Type"), this.rightLabel);
		if (this.mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
		{
			GUI.Label(this.rectRate, TextManager.GetStr("Range"), this.rightLabel);
		}
		else
		{
			GUI.Label(this.rectRate, TextManager.GetStr("Speed"), this.rightLabel);
		}
		GUI.Label(this.rectRarity, TextManager.GetStr("Rarity"), this.rightLabel);
		GUI.Label(this.rectTrade, TextManager.GetStr("Trade Availability"), this.rightLabel);
		GUI.color = Color.white;
		GUI.Label(this.rectTypeVal, this.info.TypeName, this.centerLabel);
		ItemElement itemElement = null;
		// For vehicles the rate row shows the run-speed value from the item table instead of a
		// rate of fire.
		if (this.mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
		{
			itemElement = (ItemElement)TableContainer.GetTableData((int)eTDataTable.Item, 0, info.iID);
			GUI.Label(this.rectRateVal, itemElement.m_iUp_runSpeed + " Class", this.centerLabel);
		}
		else if (this.info.RateOfFire == TextManager.GetStr("N/A"))
		{
			GUI.color = Color.blue;
			GUI.Label(this.rectRateVal, this.info.RateOfFire, this.centerLabel);
			GUI.color = Color.white;
		}
		else
		{
			GUI.Label(this.rectRateVal, this.info.RateOfFire, this.centerLabel);
		}
		GUI.Label(this.rectRarityVal, this.info.Rarity, this.centerLabel);
		// Untradable items are drawn red and all others green, with the colour reset to white
		// after each label.
		if (this.info.Trade == TextManager.GetStr("Not tradable"))
		{
			GUI.color = Color.red;
			GUI.Label(this.rectTradeVal, this.info.Trade, this.centerLabel);
			GUI.color = Color.white;
		}
		else
		{
			GUI.color = Color.green;
			GUI.Label(this.rectTradeVal, this.info.Trade, this.centerLabel);
			GUI.color = Color.white;
		}
		// The buttons are drawn before the groups close, so their rects share the inner group's
		// origin.
		this.UpdateBut();
		GUI.EndGroup();
		GUI.EndGroup();
		// Restores the skin saved at the start so other GUI code is unaffected.
		GUI.skin = orgSkin;
	}
}
