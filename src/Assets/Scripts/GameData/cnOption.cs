/*
 * Three static option objects are created once and shared by every caller. Graphic and sound
 * values are only stored and logged by Save and Apply, never handed to the engine. ToggleScreen
 * flips Unity's fullscreen flag directly.
 */
using UnityEngine;

// The player's options: screen, sound and display.
public class cnOption
{
	public class GraphicOption
	{
		public bool bWindow = true;
		public int iWidth;
		public int iHeight;

		public void SetResolution( int iW, int iH, bool bWin )
		{
			// Only stores the values; Save logs them.
			iWidth = iW;
			iHeight = iH;
			bWindow = bWin;
		}

		public void Save()
		{
			Logger.Log( "graphicOption " + iWidth + "x" + iHeight + " window " + bWindow );
		}
	}

	public class SoundOption
	{
		public float fMasterVolume = 1.0f;

		public void Apply()
		{
			Logger.Log( "soundOption master volume " + fMasterVolume );
		}

		public float GetMasterVolume()
		{
			return fMasterVolume;
		}
	}

	public class DisplayOption
	{
		public bool bGameHint = true;
	}

	public static GraphicOption graphicOption = new GraphicOption();
	public static SoundOption soundOption = new SoundOption();
	public static DisplayOption displayOption = new DisplayOption();

	public static void ToggleScreen()
	{
		// Leaves graphicOption.bWindow unchanged.
		Screen.fullScreen = !Screen.fullScreen;
	}
}
