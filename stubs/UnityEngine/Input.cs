// Stand-in for the Unity engine (no rendering): Input (keys and mouse fed by PlayerLoop) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<KeyCode> setDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> setHeld = new HashSet<KeyCode>();
		// GUI coordinates (origin top left)
		internal static Vector2 vMouse = new Vector2(0, 0);
		internal static bool bClick;
		internal static bool bMouseUp;
		internal static string strTyped = "";

		public static bool GetKeyDown(KeyCode key)
		{
			return setDown.Contains(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return setDown.Contains(key) || setHeld.Contains(key);
		}

		// the left button (0) went down or up this frame; a click does both
		public static bool GetMouseButtonDown(int button)
		{
			// Buttons other than 0 never report a press here, where Unity also tracks the right
			// (1) and middle (2) buttons.
			return button == 0 && setDown.Contains(KeyCode.Mouse0);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && bMouseUp;
		}

		public static bool anyKeyDown
		{
			get
			{
				return setDown.Count > 0;
			}
		}

		internal static void EndFrame()
		{
			setDown.Clear();
			bClick = false;
			bMouseUp = false;
			strTyped = "";
		}

		internal static void Reset()
		{
			EndFrame();
			setHeld.Clear();
			vMouse = new Vector2(0, 0);
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Keypad0 = 256,
		Keypad1 = 257,
		Keypad2 = 258,
		Keypad3 = 259,
		Keypad4 = 260,
		Keypad5 = 261,
		Keypad6 = 262,
		Keypad7 = 263,
		Keypad8 = 264,
		Keypad9 = 265,
		KeypadMinus = 269,
		KeypadPlus = 270,
		KeypadEnter = 271,
		KeypadEquals = 272,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		RightShift = 303,
		LeftShift = 304,
		LeftControl = 306,
		LeftAlt = 308,
		Mouse0 = 323
	}
}
