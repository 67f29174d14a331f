/*
 * Awake registers ReceiveEvent for Music-type events, and the FuncNumber picks start or stop.
 * StartBGM adds an AudioSource on first use, then loads the clip again and plays it looping at
 * fVolume. StopBGM destroys that source, so the next start creates a new one.
 */
using UnityEngine;

// The background music, started and stopped through the event bus (cnGameEvent.Func.Music).
public class MusicController : MonoBehaviour
{
	public enum EventFunc
	{
		StartBGM,
		StopBGM,
	}

	public float fVolume = 1.0f;
	private AudioSource pSource;

	void Awake()
	{
		cnEvent.Register( (int)cnGameEvent.Func.Music, ReceiveEvent );
	}

	public void ReceiveEvent( cnEvent myevent )
	{
		if( (int)myevent.FuncNumber == (int)EventFunc.StartBGM )
			StartBGM();
		else if( (int)myevent.FuncNumber == (int)EventFunc.StopBGM )
			StopBGM();
	}

	void StartBGM()
	{
		if( pSource == null )
			pSource = gameObject.AddComponent( typeof(AudioSource) ) as AudioSource;
		// The clip is loaded again on every start.
		pSource.clip = AssetLoader.Load( "Sound/BGM.ogg", typeof(AudioClip) ) as AudioClip;
		pSource.loop = true;
		pSource.volume = fVolume;
		pSource.Play();
		Logger.Log( "StartBGM" );
	}

	void StopBGM()
	{
		// the music's AudioSource goes with it
		if( pSource != null )
			Destroy( pSource );
		// Cleared so the next StartBGM adds a fresh AudioSource.
		pSource = null;
		Logger.Log( "StopBGM" );
	}

	public float GetMusicVolume()
	{
		return fVolume;
	}
}
