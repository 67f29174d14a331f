// Stand-in for the Unity engine (no rendering): Application, RuntimePlatform, Screen, Time (fixed step), Debug and WWW (local files only).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsWebPlayer,
		OSXWebPlayer,
		LinuxPlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get
			{
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isEditor
		{
			get
			{
				return false;
			}
		}

		// old API: the web page's script is not here; the call is logged
		public static void ExternalCall(string functionName, params object[] args)
		{
			Debug.Log("ExternalCall " + functionName);
		}
	}

	public static class Screen
	{
		static int iWidth = 1280;
		static int iHeight = 720;
		static bool bFullScreen;
		static bool bLockCursor;

		public static int width
		{
			get
			{
				return iWidth;
			}
		}

		public static int height
		{
			get
			{
				return iHeight;
			}
		}

		public static bool fullScreen
		{
			get
			{
				return bFullScreen;
			}
			set
			{
				bFullScreen = value;
			}
		}

		// old API
		public static bool lockCursor
		{
			get
			{
				return bLockCursor;
			}
			set
			{
				bLockCursor = value;
			}
		}

		internal static void Reset()
		{
			iWidth = 1280;
			iHeight = 720;
			bFullScreen = false;
			bLockCursor = false;
		}
	}

	// game time: advanced by PlayerLoop.Step by a fixed step, no wall clock
	public static class Time
	{
		internal const float STEP = 1f / 30f;
		static float fTime;

		public static float time
		{
			get
			{
				return fTime;
			}
			internal set
			{
				fTime = value;
			}
		}

		public static float deltaTime
		{
			get
			{
				return STEP;
			}
		}

		public static float smoothDeltaTime
		{
			get
			{
				return STEP;
			}
		}
	}

	public static class Debug
	{
		// every line written, e.g. "[warning] SendMessage X has no receiver!"
		public static event Action<string> Logged;

		static void Write(string line)
		{
			Console.Out.WriteLine(line);
			Action<string> handler = Logged;
			if (handler != null)
			{
				handler(line);
			}
		}

		public static void Log(object message)
		{
			Write("[log] " + message);
		}

		public static void LogWarning(object message)
		{
			Write("[warning] " + message);
		}

		public static void LogError(object message)
		{
			Write("[error] " + message);
		}
	}

	// reads a local file path or file:// URL at once
	public class WWW
	{
		byte[] arrData;
		string strError;

		public WWW(string url)
		{
			string path = url;
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				path = Uri.UnescapeDataString(path.Substring(7));
			}
			try
			{
				arrData = File.ReadAllBytes(path);
			}
			catch (Exception)
			{
				arrData = new byte[0];
				strError = "not found";
			}
		}

		public bool isDone
		{
			get
			{
				return true;
			}
		}

		public string error
		{
			get
			{
				return strError;
			}
		}

		// old API kept as the scripts call it: the bytes (the engine's own WWW.data was a string)
		public byte[] data
		{
			get
			{
				return arrData;
			}
		}
	}
}
