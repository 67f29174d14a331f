// Stand-in for the Unity engine (no rendering): Component, Behaviour and Transform (position, rotation, parent and children).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get
			{
				return m_gameObject;
			}
		}

		public Transform transform
		{
			get
			{
				if (ReferenceEquals(m_gameObject, null))
				{
					return null;
				}
				return m_gameObject.transform;
			}
		}

		public override string name
		{
			get
			{
				if (ReferenceEquals(m_gameObject, null))
				{
					return base.name;
				}
				return m_gameObject.name;
			}
			set
			{
				if (ReferenceEquals(m_gameObject, null))
				{
					base.name = value;
				}
				else
				{
					m_gameObject.name = value;
				}
			}
		}

		// called on a copy made by Instantiate: the engine's own links belong to the new object
		internal virtual void ResetEngineLinks(GameObject go)
		{
			m_gameObject = go;
			bDestroyed = false;
		}

		public Component GetComponent(Type type)
		{
			return m_gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName, object value)
		{
			m_gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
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
				if (bEnabled == value)
				{
					return;
				}
				bEnabled = value;
				if (this is MonoBehaviour)
				{
					PlayerLoop.EnabledChanged((MonoBehaviour)this);
				}
			}
		}
	}

	public class Transform : Component
	{
		Vector3 vPosition = Vector3.zero;
		Quaternion qRotation = Quaternion.identity;
		Transform m_parent;
		List<Transform> listChildren = new List<Transform>();

		internal override void ResetEngineLinks(GameObject go)
		{
			base.ResetEngineLinks(go);
			m_parent = null;
			listChildren = new List<Transform>();
		}

		/// <summary>
		/// Position and rotation are plain stored values: setting them leaves child transforms
		/// where they are, while in Unity moving or turning a parent carries its children along.
		/// </summary>
		public Vector3 position
		{
			get
			{
				return vPosition;
			}
			set
			{
				vPosition = value;
			}
		}

		public Quaternion rotation
		{
			get
			{
				return qRotation;
			}
			set
			{
				qRotation = value;
			}
		}

		public Transform parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				if (ReferenceEquals(m_parent, value))
				{
					return;
				}
				if (!ReferenceEquals(m_parent, null))
				{
					m_parent.listChildren.Remove(this);
				}
				m_parent = value;
				if (!ReferenceEquals(value, null))
				{
					value.listChildren.Add(this);
				}
			}
		}

		internal void RemoveChild(Transform child)
		{
			listChildren.Remove(child);
			child.m_parent = null;
		}

		public int childCount
		{
			get
			{
				return listChildren.Count;
			}
		}

		// old API
		public int GetChildCount()
		{
			return listChildren.Count;
		}

		public Transform GetChild(int index)
		{
			return listChildren[index];
		}

		// yaw and pitch towards the point
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - vPosition;
			if (dir.magnitude < 1e-6f)
			{
				return;
			}
			float fFlat = (float)Math.Sqrt(dir.x * dir.x + dir.z * dir.z);
			float fYaw = (float)(Math.Atan2(dir.x, dir.z) * 180.0 / Math.PI);
			float fPitch = (float)(-Math.Atan2(dir.y, fFlat) * 180.0 / Math.PI);
			qRotation = Quaternion.Euler(fPitch, fYaw, 0);
		}

		// Euler degrees, in the object's own space
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			qRotation = qRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}
}
