// Stand-in for the Unity engine (no rendering): Texture, Texture2D, AudioClip, AudioSource, Animation, AnimationState, AssetBundleRequest, Renderer and Camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		int iWidth;
		int iHeight;

		public int width
		{
			get
			{
				return iWidth;
			}
			set
			{
				iWidth = value;
			}
		}

		public int height
		{
			get
			{
				return iHeight;
			}
			set
			{
				iHeight = value;
			}
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool playOnAwake = true;
		public bool loop;
		public float volume = 1f;
		// old API
		public float rolloffFactor = 1f;
		public AudioClip clip;
		bool bPlaying;

		public bool isPlaying
		{
			get
			{
				return bPlaying;
			}
		}

		public void Play()
		{
			bPlaying = true;
		}
	}

	public class AnimationState
	{
		public string name;
		public float length = 1.0f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> dicStates = new Dictionary<string, AnimationState>();
		string strCurrent;

		internal override void ResetEngineLinks(GameObject go)
		{
			base.ResetEngineLinks(go);
			dicStates = new Dictionary<string, AnimationState>(dicStates);
		}

		public bool Play(string animation)
		{
			strCurrent = animation;
			return true;
		}

		public bool IsPlaying(string animation)
		{
			return strCurrent == animation;
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!dicStates.TryGetValue(name, out state))
				{
					state = new AnimationState();
					state.name = name;
					dicStates[name] = state;
				}
				return state;
			}
		}
	}

	public class AssetBundleRequest
	{
		Object m_asset;

		public AssetBundleRequest()
		{
		}

		public AssetBundleRequest(Object asset)
		{
			m_asset = asset;
		}

		public bool isDone
		{
			get
			{
				return true;
			}
		}

		public Object asset
		{
			get
			{
				return m_asset;
			}
		}
	}

	public class Renderer : Component
	{
		bool bEnabled = true;

		public bool enabled
		{
			get
			{
				return bEnabled;
			}
			set
			{
				bEnabled = value;
			}
		}
	}

	public class Camera : Behaviour
	{
		// the first live camera whose object is tagged "MainCamera"
		public static Camera main
		{
			get
			{
				List<Component> list = PlayerLoop.listComponents;
				for (int i = 0; i < list.Count; i++)
				{
					Camera cam = list[i] as Camera;
					if (cam != null && !cam.bDestroyed && cam.gameObject.tag == "MainCamera")
					{
						return cam;
					}
				}
				return null;
			}
		}
	}
}
