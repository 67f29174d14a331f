using System;

public enum eInout
{
	eIn,
	eOut
}

// Base of the item popups that PopupControll shows over the inventory.
public class BagicPopup
{
	public class LocalSetting
	{
		public eCombine combine { get { return global::localized.combine; } }
		public eKorEnchant korEnchant { get { return global::localized.korEnchant; } }
	}

	public int depth = 1;
	public int popupType;
	public int uiMode;
	public eInout mInout = eInout.eIn;
	public InventoryManagerScript.PlayerInventoryItem mClickItem;
	public LocalSetting localized = new LocalSetting();

	public virtual void DrawPopup()
	{
	}

	// Sets what the popup shows of mClickItem; the inventory calls it before showing the popup.
	public virtual void Init(InventoryManagerScript pScript)
	{
	}

	protected string TimeZoneName(DateTime time)
	{
		return TimeZoneInfo.Local.IsDaylightSavingTime(time) ? TimeZoneInfo.Local.DaylightName : TimeZoneInfo.Local.StandardName;
	}
}
