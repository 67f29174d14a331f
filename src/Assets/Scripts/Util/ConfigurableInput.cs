using UnityEngine;

// The game's bound keys; polling them also notes whether the player gave any input this frame (for the idle time-out).
public class ConfigurableInput
{
	public enum Key
	{
		GAMEGUIDE,
	}

	public static bool bInputUpdate;
	private static KeyCode[] arrKeyCode = { KeyCode.F1 };

	public static bool GetKeyDown( Key key )
	{
		if( Input.anyKeyDown )
			bInputUpdate = true;
		return Input.GetKeyDown( arrKeyCode[(int)key] );
	}
}
