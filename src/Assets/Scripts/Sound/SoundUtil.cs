using UnityEngine;

// Sound shots: logged, not played (there is no sound device).
public class SoundUtil
{
	public static int iSndCount;

	public static void Playsound( string strName )
	{
		Logger.Log( "sound " + strName );
	}

	public static void ButtonSound()
	{
		Playsound( "Button" );
	}

	public static void IncSndCount( GameObject pSndObj )
	{
		iSndCount++;
	}
}
