using UnityEngine;

// One-valued switches: the default (0) is the value, so each feature is on.
public enum eCombine
{
	Combine,
	USE = Combine,
}

public enum eKorEnchant
{
	USE,
}

public enum eMacroChat
{
	USE,
}

public enum eNewInv
{
	NEWINV_LIVE,
	NEWINV_DEV,
}

// The local server state, from the first line of local.txt: "ip:port:userid" (missing fields keep the defaults).
public class localized
{
	public static string strLoginServerIP = "127.0.0.1";
	public static int iLoginServerPort = 23000;
	public static string strUserID = "Player";
	public static bool bEditMode;
	public static eCombine combine;
	public static eKorEnchant korEnchant;
	public static eNewInv newInv = eNewInv.NEWINV_LIVE;
	public static eMacroChat MacroChat;
	public static KeyCode MacroChatKey = KeyCode.Return;

	// The settings line used when there is no local.txt.
	public static string ParseEditModeVersion()
	{
		return strLoginServerIP + ":" + iLoginServerPort + ":" + strUserID;
	}

	public static void SetEditerMode()
	{
		bEditMode = true;
	}

	public static void SetLocalState( byte[] data )
	{
		if( data == null )
			return;

		// Only the first line counts, and fields split on ':', so an address containing ':' can't
		// be given. An empty IP or user id, or a port that isn't a number, keeps its default.
		string[] arrField = System.Text.Encoding.ASCII.GetString( data ).Trim().Split( '\n' )[0].Trim().Split( ':' );
		if( arrField[0].Length > 0 )
			strLoginServerIP = arrField[0];
		int iPort;
		if( arrField.Length > 1 && int.TryParse( arrField[1], out iPort ) )
			iLoginServerPort = iPort;
		if( arrField.Length > 2 && arrField[2].Length > 0 )
			strUserID = arrField[2];

		Logger.Log( "local state " + ParseEditModeVersion() );
	}
}
