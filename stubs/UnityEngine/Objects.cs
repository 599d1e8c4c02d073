// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Only what the game's scripts call, with Unity's rules for
// destroyed objects, active state, component look-ups and the parent/child hierarchy; the
// lifecycle itself is driven by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		internal bool destroyed;
		string objectName;

		public Object()
		{
			Engine.Register(this);
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// A destroyed object compares equal to null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.LiveObjects<T>().ToArray();
		}

		/// <summary>
		/// Copies the object's whole hierarchy with its components and field values; a field that
		/// points inside the original points inside the copy.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)(object)Engine.Clone(original as GameObject, parent);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		Transform objectTransform;

		public GameObject(string name)
		{
			this.name = name;
			objectTransform = new Transform();
			Attach(objectTransform);
		}

		public Transform transform { get { return objectTransform; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = objectTransform; t != null; t = t.parentTransform)
				{
					if (!t.gameObject.active)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, wasActive);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the components that [RequireComponent] asks for first; once the scene is loaded an
		/// active object's new behaviour gets Awake and OnEnable at once.
		/// </summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null)
				{
					AddComponent(r.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Self first, then children depth-first; active objects only.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			if (activeInHierarchy)
			{
				Collect(found);
			}
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : class
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					found.Add(c as T);
				}
			}
			foreach (Transform child in objectTransform.children)
			{
				if (child.gameObject.active)
				{
					child.gameObject.Collect(found);
				}
			}
		}

		/// <summary>
		/// Calls the named method on every behaviour of this object, with the value when the method
		/// takes one.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				Engine.Call(c, methodName, value);
			}
		}

		/// <summary>
		/// Calls the named method on every behaviour of this object and of its active children.
		/// </summary>
		public void BroadcastMessage(string methodName)
		{
			foreach (Behaviour b in GetComponentsInChildren<Behaviour>())
			{
				Engine.Call(b, methodName);
			}
		}

		/// <summary>
		/// A path from the root ("/UI Root/Camera/PlayScreen") or a plain name; active objects only.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Switching it on or off sends OnEnable or OnDisable while the object is active.
		/// </summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Changing the parent sends OnEnable or OnDisable when the object's active state changes
		/// with it.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				bool wasActive = gameObject.activeInHierarchy;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				Engine.ActiveChanged(gameObject, wasActive);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
				{
					return localPosition;
				}
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = parentTransform.lossyScale;
				Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPosition = new Vector3(s.x == 0f ? 0f : p.x / s.x, s.y == 0f ? 0f : p.y / s.y, s.z == 0f ? 0f : p.z / s.z);
			}
		}

		/// <summary>
		/// Moves along the world's axes, or along the object's own with Space.Self.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}
	}
}
