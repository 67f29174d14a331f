// UI texts: the scripts ask for a text by its English key, which is the text shown here.
public static class TextManager
{
	public static string GetStr(string strKey)
	{
		return strKey;
	}
}
