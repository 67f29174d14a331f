// Stand-in for the Unity engine (no rendering): Texture, Texture2D, AudioClip, AudioSource, Animation, AnimationState, AssetBundleRequest, Renderer and Camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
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

		public void Play()
		{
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

		internal override void ResetEngineLinks(GameObject go)
		{
			base.ResetEngineLinks(go);
			dicStates = new Dictionary<string, AnimationState>(dicStates);
		}

		/// <summary>
		/// Returns true and plays nothing; Unity returns false for an unknown clip.
		/// </summary>
		public bool Play(string animation)
		{
			return true;
		}

		/// <summary>
		/// Any name gives a state (length 1); Unity gives null for an unknown clip.
		/// </summary>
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
		public bool isDone
		{
			get
			{
				return true;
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
