// Shows one item popup at a time; the inventory draws it each frame (DrawPopup).
public static class PopupControll
{
	private static BagicPopup pShowPopup;

	public static void ShowPopup(BagicPopup popup)
	{
		pShowPopup = popup;
	}

	public static void HidePopup(BagicPopup popup)
	{
		if (pShowPopup == popup)
			pShowPopup = null;
	}

	public static bool IsShowPopup()
	{
		return pShowPopup != null;
	}

	public static void DrawPopup()
	{
		if (pShowPopup != null)
			pShowPopup.DrawPopup();
	}
}
