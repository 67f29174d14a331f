using System.IO;
using UnityEngine;

// A movie "played" for a few seconds of game time: there is no video device here.
public class cnMoviePlayer : MonoBehaviour
{
	public float fEndTime;

	public static cnMoviePlayer Play( string strFile )
	{
		if( !File.Exists( Path.Combine( AssetLoader.APP_DIRECTORY, strFile ) ) )
		{
			Logger.Log( "cnMoviePlayer: no movie " + strFile );
			return null;
		}

		GameObject pObj = new GameObject( "MoviePlayer" );
		cnMoviePlayer pPlayer = pObj.AddComponent( typeof(cnMoviePlayer) ) as cnMoviePlayer;
		pPlayer.fEndTime = Time.time + 3.0f;
		Logger.Log( "cnMoviePlayer: play " + strFile );
		return pPlayer;
	}

	public bool IsDone()
	{
		return Time.time >= fEndTime;
	}
}
