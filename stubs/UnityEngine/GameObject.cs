// Stand-in for the Unity engine (no rendering): GameObject (components, Find, SendMessage, active flag, old audio/animation accessors).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> listComponents = new List<Component>();
		internal bool bActive = true;
		string strTag = "Untagged";

		static Dictionary<string, Type> dicTypeByName = new Dictionary<string, Type>();

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool bWithTransform)
		{
			this.name = name;
			PlayerLoop.RegisterObject(this);
			if (bWithTransform)
			{
				AddComponent(typeof(Transform));
			}
		}

		public string tag
		{
			get
			{
				return strTag;
			}
			set
			{
				strTag = value;
			}
		}

		public Transform transform
		{
			get
			{
				if (listComponents.Count == 0)
				{
					return null;
				}
				return listComponents[0] as Transform;
			}
		}

		// old API
		public AudioSource audio
		{
			get
			{
				return GetComponent(typeof(AudioSource)) as AudioSource;
			}
		}

		// old API; a model without an Animation gets one, so that animation.Play(..) works
		public Animation animation
		{
			get
			{
				Animation ani = GetComponent(typeof(Animation)) as Animation;
				if (ani == null)
				{
					ani = AddComponent(typeof(Animation)) as Animation;
				}
				return ani;
			}
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid component type " + componentType);
				return null;
			}
			Component comp;
			try
			{
				comp = (Component)Activator.CreateInstance(componentType, true);
			}
			catch (Exception e)
			{
				PlayerLoop.ReportError(e, "constructor of " + componentType.Name);
				return null;
			}
			comp.m_gameObject = this;
			listComponents.Add(comp);
			PlayerLoop.RegisterComponent(comp);
			MonoBehaviour mb = comp as MonoBehaviour;
			if (mb != null)
			{
				PlayerLoop.RunAwake(mb);
			}
			return comp;
		}

		// old API: the type is found by name in all loaded assemblies
		public Component AddComponent(string className)
		{
			Type type = FindComponentType(className);
			if (type == null)
			{
				Debug.LogError("AddComponent asking for invalid component name " + className);
				return null;
			}
			return AddComponent(type);
		}

		static Type FindComponentType(string className)
		{
			Type type;
			if (dicTypeByName.TryGetValue(className, out type))
			{
				return type;
			}
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			for (int i = 0; i < assemblies.Length && type == null; i++)
			{
				Type[] types;
				try
				{
					types = assemblies[i].GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				for (int j = 0; j < types.Length; j++)
				{
					Type t = types[j];
					if (t != null && (t.Name == className || t.FullName == className) && typeof(Component).IsAssignableFrom(t))
					{
						type = t;
						break;
					}
				}
			}
			if (type != null)
			{
				dicTypeByName[className] = type;
			}
			return type;
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < listComponents.Count; i++)
			{
				if (type.IsInstanceOfType(listComponents[i]))
				{
					return listComponents[i];
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			for (int i = 0; i < listComponents.Count; i++)
			{
				if (type.IsInstanceOfType(listComponents[i]))
				{
					list.Add(listComponents[i]);
				}
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessageInternal(methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessageInternal(methodName, value, true);
		}

		void SendMessageInternal(string methodName, object value, bool bHasValue)
		{
			bool bReceived = false;
			Component[] comps = listComponents.ToArray();
			for (int i = 0; i < comps.Length; i++)
			{
				// Only destroyed components are skipped: the object's active flag is not checked,
				// while Unity sends no message to an inactive object.
				if (comps[i].bDestroyed)
				{
					continue;
				}
				MethodInfo method = null;
				if (bHasValue)
				{
					method = PlayerLoop.FindMethod(comps[i].GetType(), methodName, 1);
				}
				if (method == null)
				{
					method = PlayerLoop.FindMethod(comps[i].GetType(), methodName, 0);
				}
				if (method == null && !bHasValue)
				{
					method = PlayerLoop.FindMethod(comps[i].GetType(), methodName, 1);
				}
				if (method == null)
				{
					continue;
				}
				bReceived = true;
				object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
				PlayerLoop.CallMethod(comps[i], method, args, "SendMessage " + methodName);
			}
			if (!bReceived)
			{
				// Unity reports a missing receiver as an error; this stub reports it only as a
				// warning.
				Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			List<GameObject> list = PlayerLoop.listObjects;
			for (int i = 0; i < list.Count; i++)
			{
				GameObject go = list[i];
				// The name must match whole: Unity walks a path such as "a/b" through the
				// hierarchy, but here only an object literally so named is found.
				if (!go.bDestroyed && go.bActive && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		// old API
		public void SetActiveRecursively(bool state)
		{
			// Only the flags change; unlike Unity, no OnEnable or OnDisable runs for the objects
			// switched.
			bActive = state;
			Transform tr = transform;
			for (int i = 0; i < tr.childCount; i++)
			{
				tr.GetChild(i).gameObject.SetActiveRecursively(state);
			}
		}
	}
}
