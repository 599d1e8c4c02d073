// Stand-in for the Unity engine's player loop. Not a Unity type: it is what the player stand-in
// (stubs/Player) drives. It loads a scene (Awake and OnEnable on every active object), runs frames
// on a game clock (Start, FixedUpdate, Update, coroutines, end of frame, deferred Destroy), presses
// the back key and sends OnApplicationPause, and calls the scripts' private methods by name, as
// Unity does, logging an exception and going on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every line the game prints goes through here.
		/// </summary>
		public static Action<string> Print = Console.WriteLine;
		public static bool QuitRequested;
		public const float FrameTime = 0.02f;

		static List<Object> live = new List<Object>();
		static List<Behaviour> behaviours = new List<Behaviour>();
		static List<Object> toDestroy = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static bool loaded;
		internal static float time;
		internal static int frame;
		internal static bool drawing;
		static int backFrame = -1;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// Forgets the previous scene and starts a new one on the given data folder.
		/// </summary>
		public static void Reset(string dataPath)
		{
			live = new List<Object>();
			behaviours = new List<Behaviour>();
			toDestroy = new List<Object>();
			coroutines = new List<Coroutine>();
			loaded = false;
			QuitRequested = false;
			time = 0f;
			frame = 0;
			backFrame = -1;
			Application.persistentDataPath = dataPath;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// The root objects, in the order they were made.
		/// </summary>
		public static GameObject[] Roots
		{
			get { return live.OfType<GameObject>().Where(g => g.transform.parent == null && !g.destroyed).ToArray(); }
		}

		/// <summary>
		/// Awake, then OnEnable, on every active object of the built scene, roots in order.
		/// </summary>
		public static void Load()
		{
			loaded = true;
			foreach (GameObject root in Roots)
			{
				if (root.active)
				{
					Activate(root);
				}
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			frame++;
			time += FrameTime;
			RunStarts();
			foreach (Behaviour b in Running())
			{
				// FixedUpdate runs exactly once per frame here, every 0.02 seconds of game time,
				// whereas Unity runs it zero or more times per frame on its own fixed timestep.
				Call(b, "FixedUpdate");
			}
			foreach (Behaviour b in Running())
			{
				Call(b, "Update");
			}
			StepCoroutines(false);
			drawing = true;
			StepCoroutines(true);
			drawing = false;
			// Destroyed objects go away only after the end-of-frame coroutines have run, whereas
			// Unity finishes destruction after the Update loop and before rendering.
			DestroyPending();
		}

		/// <summary>
		/// The phone's back key: Input.GetKeyDown(KeyCode.Escape) is true during the next frame.
		/// </summary>
		public static void PressBack()
		{
			backFrame = frame + 1;
		}

		internal static bool BackPressed { get { return frame == backFrame; } }

		public static void SendPause(bool pause)
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy)
				{
					Call(b, "OnApplicationPause", pause);
				}
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				Behaviour[] waiting = behaviours.Where(b => !b.started && b.awoken && IsRunning(b)).ToArray();
				if (waiting.Length == 0)
				{
					return;
				}
				foreach (Behaviour b in waiting)
				{
					if (!b.started && IsRunning(b))
					{
						b.started = true;
						Call(b, "Start");
					}
				}
			}
		}

		static bool IsRunning(Behaviour b)
		{
			return !b.destroyed && b.isEnabled && b.gameObject.activeInHierarchy;
		}

		static IEnumerable<Behaviour> Running()
		{
			return behaviours.ToArray().Where(b => b.started && IsRunning(b));
		}

		internal static void Register(Object o)
		{
			live.Add(o);
			if (o is Behaviour)
			{
				behaviours.Add((Behaviour)o);
			}
		}

		internal static IEnumerable<T> LiveObjects<T>() where T : Object
		{
			return live.OfType<T>().Where(o => !o.destroyed).ToArray();
		}

		/// <summary>
		/// Finds by path from the root, or by name anywhere; active objects only.
		/// </summary>
		internal static GameObject Find(string name)
		{
			if (name.StartsWith("/"))
			{
				string[] parts = name.Substring(1).Split('/');
				GameObject current = Roots.FirstOrDefault(r => r.name == parts[0] && r.active);
				for (int i = 1; i < parts.Length && current != null; i++)
				{
					current = current.transform.children.Select(t => t.gameObject).FirstOrDefault(g => g.name == parts[i] && g.active);
				}
				return current;
			}
			// A name that holds a slash but does not start with one is compared whole against
			// object names, whereas Unity's GameObject.Find walks such a name as a path.
			return live.OfType<GameObject>().FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!loaded)
			{
				return;
			}
			bool isActive = go.activeInHierarchy;
			if (isActive && !wasActive)
			{
				Activate(go);
			}
			else if (wasActive && !isActive)
			{
				Deactivate(go);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && go.activeInHierarchy)
				{
					Wake(b);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.active && go.activeInHierarchy)
				{
					Activate(child.gameObject);
				}
			}
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.isEnabled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				Call(b, "OnEnable");
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.isEnabled)
				{
					Call(b, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.active)
				{
					Deactivate(child.gameObject);
				}
			}
		}

		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (loaded && b != null && c.gameObject.activeInHierarchy)
			{
				Wake(b);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!loaded || !b.gameObject.activeInHierarchy)
			{
				return;
			}
			if (b.isEnabled)
			{
				Wake(b);
			}
			else if (b.awoken)
			{
				Call(b, "OnDisable");
			}
		}

		/// <summary>
		/// Calls a method by name, private or not, as Unity sends its messages; a method that takes
		/// one parameter gets the value. An exception is logged and the game goes on.
		/// </summary>
		internal static void Call(object target, string name, object value = null)
		{
			MethodInfo m;
			string key = target.GetType().FullName + "." + name;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				}
				methods[key] = m;
			}
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		/// <summary>
		/// Only the exception's type, its message and the first line of its stack trace are
		/// printed, whereas Unity's Debug.LogException logs the whole stack trace.
		/// </summary>
		public static void LogException(Exception e)
		{
			string at = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0];
			Print(e.GetType().Name + ": " + e.Message + " " + at.Trim());
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Print("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			Step(c);
			if (!c.done)
			{
				coroutines.Add(c);
			}
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (c.routine.MoveNext())
				{
					c.wait = c.routine.Current;
					c.since = time;
				}
				else
				{
					c.done = true;
				}
			}
			catch (Exception e)
			{
				c.done = true;
				LogException(e);
			}
		}

		/// <summary>
		/// A coroutine stops when its object is switched off, as in Unity.
		/// </summary>
		static void StepCoroutines(bool atEndOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				if ((c.wait is WaitForEndOfFrame) != atEndOfFrame || c.since == time && !atEndOfFrame)
				{
					continue;
				}
				WaitForSeconds seconds = c.wait as WaitForSeconds;
				Coroutine inner = c.wait as Coroutine;
				if (seconds != null && time + 0.0001f < c.since + seconds.seconds)
				{
					continue;
				}
				if (inner != null && !inner.done)
				{
					continue;
				}
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == owner)
				{
					c.done = true;
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !toDestroy.Contains(obj))
			{
				toDestroy.Add(obj);
			}
		}

		static void DestroyPending()
		{
			Object[] pending = toDestroy.ToArray();
			toDestroy.Clear();
			foreach (Object o in pending)
			{
				if (o.destroyed)
				{
					continue;
				}
				GameObject go = o as GameObject;
				if (go != null)
				{
					if (go.activeInHierarchy)
					{
						Deactivate(go);
					}
					if (go.transform.parent != null)
					{
						go.transform.parentTransform.children.Remove(go.transform);
						go.transform.parentTransform = null;
					}
					MarkDestroyed(go);
				}
				else
				{
					// No OnDestroy is ever sent, and a component destroyed on its own gets no
					// OnDisable either, whereas Unity sends OnDisable and then OnDestroy.
					Forget(o);
				}
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
			{
				MarkDestroyed(child.gameObject);
			}
			foreach (Component c in go.components)
			{
				Forget(c);
			}
			Forget(go);
		}

		static void Forget(Object o)
		{
			o.destroyed = true;
			live.Remove(o);
			if (o is Behaviour)
			{
				behaviours.Remove((Behaviour)o);
			}
		}

		/// <summary>
		/// Copies a hierarchy: every component of the same type with its fields, and references to
		/// objects inside the original pointed at their copies. The copy wakes once it is in place.
		/// </summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			bool wasLoaded = loaded;
			loaded = false;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, parent, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			loaded = wasLoaded;
			if (loaded && copy.activeInHierarchy)
			{
				Activate(copy);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = original.active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.parent = parent;
			foreach (Component c in original.components)
			{
				if (!(c is Transform))
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType());
					copy.Attach(cc);
					if (c is Behaviour)
					{
						((Behaviour)cc).isEnabled = ((Behaviour)c).isEnabled;
					}
					map[c] = cc;
				}
			}
			foreach (Transform child in original.transform.children)
			{
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(from);
					Object inner = value as Object;
					Object mapped;
					if (!ReferenceEquals(inner, null) && map.TryGetValue(inner, out mapped))
					{
						value = mapped;
					}
					// Every instance field is copied, private and non-serialized ones too. A list
					// or any other value that is not a Unity Object is shared with the original.
					// Unity's Instantiate copies only serialized fields and gives lists and arrays
					// their own copies.
					f.SetValue(to, value);
				}
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object wait;
		internal float since;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
