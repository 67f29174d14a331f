using System.Collections;
using UnityEngine;

// Loads the game's assets from files under APP_DIRECTORY ("edit mode": no web download).
public class AssetLoader
{
	public enum Mode
	{
		ON_GAME_PLAY,
		Game,
	}

	public class ResultHolder
	{
		public object result;
	}

	public static string APP_DIRECTORY = System.AppContext.BaseDirectory.TrimEnd( '/', '\\' );
	public static int DxnVersion = 2;
	public static bool bFullScreen;

	public static bool UseWWW()
	{
		return false;
	}

	// The assets are local: always ready.
	public static bool IsReadyFor( Mode mode )
	{
		return true;
	}

	// The engine stand-in decodes no image or sound, so every asset, found or missing art, is a blank
	// Texture (or Texture2D) or AudioClip of the stand-in, named after the path.
	public static UnityEngine.Object Load( string strPath, System.Type type )
	{
		UnityEngine.Object pAsset;
		if( type == typeof(AudioClip) || type == typeof(Texture2D) )
			pAsset = (UnityEngine.Object)System.Activator.CreateInstance( type );
		else
			pAsset = new Texture();
		pAsset.name = strPath;
		return pAsset;
	}

	public static IEnumerator RequestLoad( string strPath, System.Type type, ResultHolder holder )
	{
		holder.result = Load( strPath, type );
		yield return null;
	}
}
