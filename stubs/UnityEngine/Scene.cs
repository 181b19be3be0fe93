// Stand-in for Unity's scene and player loop internals: the live objects, their lifecycle messages, coroutines,
// Invoke timers and pending destroys. Host (Host.cs) steps it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		private static List<GameObject> objects = new List<GameObject>();
		private static List<Coroutine> coroutines = new List<Coroutine>();
		private static List<InvokeTimer> invokes = new List<InvokeTimer>();
		private static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

		private class InvokeTimer
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		/// <summary>While a scene is being built, Awake waits until the whole scene is there (see Load).</summary>
		internal static bool loading;

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Builds a scene as Unity loads one: every object is created and wired first, its serialized
		/// fields get their defaults, and only then Awake and OnEnable run, object after object.</summary>
		internal static void Load(System.Action build)
		{
			// Not an index: a search during the build drops destroyed objects of the last scene from the list.
			HashSet<GameObject> before = new HashSet<GameObject>(objects);
			bool outer = loading;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = outer;
			}
			if (outer) return;
			List<GameObject> created = objects.FindAll(go => !before.Contains(go));
			foreach (GameObject go in created)
			{
				if (!go.destroyed) Cloner.ApplySerializedDefaults(go, false);
			}
			foreach (GameObject go in created)
			{
				if (go.Live) Lifecycle.Activated(go);
			}
		}

		/// <summary>Every object not yet destroyed, in creation order (a copy, safe to change the scene while reading).</summary>
		internal static List<GameObject> Objects()
		{
			objects.RemoveAll(go => go.destroyed);
			return new List<GameObject>(objects);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in Objects())
			{
				if (!go.Live) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
				}
			}
		}

		/// <summary>Every behaviour that the frame loop may call, in a fixed order.</summary>
		internal static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
			{
				if (!go.Live) continue;
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.awoken) list.Add(mb);
				}
			}
			return list;
		}

		// --- Coroutines ---

		internal static void StartCoroutine(Coroutine co)
		{
			if (co.owner == null || !co.owner.gameObject.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (co.owner == null ? "" : co.owner.name) + "' is inactive!");
				co.done = true;
				return;
			}
			coroutines.Add(co);
			Advance(co);
		}

		private static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			object y = co.routine.Current;
			co.waitingOn = null;
			co.resumeFrame = Time.frameCount + 1;
			co.resumeAt = 0f;
			co.atEndOfFrame = y is WaitForEndOfFrame;
			if (co.atEndOfFrame) co.resumeFrame = Time.frameCount;
			else if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.waitingOn = (Coroutine)y;
			else if (y is IEnumerator) co.waitingOn = co.owner.StartCoroutine((IEnumerator)y);
		}

		private static bool Due(Coroutine co)
		{
			if (co.waitingOn != null) return co.waitingOn.done;
			return Time.frameCount >= co.resumeFrame && Time.time >= co.resumeAt;
		}

		/// <summary>Resumes the coroutines that are due, those waiting for the end of the frame only in the pass
		/// after the frame's other work.</summary>
		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.Live)
				{
					co.done = true;
					continue;
				}
				if (co.atEndOfFrame == endOfFrame && Due(co)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)owner) co.done = true;
			}
		}

		internal static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner.gameObject == (object)go) co.done = true;
			}
		}

		// --- Invoke ---

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeTimer { owner = owner, method = method, due = Time.time + time });
		}

		internal static void RunInvokes()
		{
			foreach (InvokeTimer t in invokes.ToArray())
			{
				if (t.owner.destroyed)
				{
					invokes.Remove(t);
				}
				else if (t.owner.gameObject.Live && Time.time >= t.due)
				{
					invokes.Remove(t);
					Messages.Call(t.owner, t.method);
				}
			}
		}

		// --- Destroy ---

		internal static void ScheduleDestroy(Object obj, float when)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, when));
		}

		/// <summary>Carries out the destroys that are due by the end of this frame.</summary>
		internal static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = destroys.FindAll(d => d.Value <= Time.time);
			destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.ChildList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.RemoveChild(go.transform);
				StopCoroutines(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			if (comp != null)
			{
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && c.gameObject.Live)
			{
				if (mb.enabled) Messages.Call(mb, "OnDisable");
				Messages.Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			if (mb != null) StopCoroutines(mb);
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad (or every object when all is true).</summary>
		internal static void Clear(bool all)
		{
			foreach (GameObject go in Objects())
			{
				if (go.transform.parent == null && (all || !(go.keptOnLoad || go.isPrefab))) DestroyNow(go);
			}
			if (all)
			{
				objects.Clear();
				coroutines.Clear();
				invokes.Clear();
				destroys.Clear();
			}
			else
			{
				destroys.RemoveAll(d => d.Key.destroyed);
			}
		}
	}

	/// <summary>Awake, OnEnable and OnDisable as objects are added, activated and deactivated.</summary>
	internal static class Lifecycle
	{
		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			Messages.Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.Live) Messages.Call(mb, "OnEnable");
		}

		internal static void Activated(GameObject go)
		{
			if (!go.InScene) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awoken) Awaken(c);
				else if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Messages.Call(c, "OnEnable");
			}
		}

		internal static void Deactivated(GameObject go)
		{
			if (!go.InScene) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && c is MonoBehaviour && ((MonoBehaviour)c).enabled) Messages.Call(c, "OnDisable");
			}
			Scene.StopCoroutines(go);
		}

		/// <summary>Awakes every component of a hierarchy that has just entered the scene.</summary>
		internal static void AwakenHierarchy(GameObject go)
		{
			if (go.activeSelf) Activated(go);
			foreach (Transform child in go.transform.ChildList()) AwakenHierarchy(child.gameObject);
		}
	}

	/// <summary>Finds and calls the game's message methods by name, at any access level, as Unity does.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
		private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			(Type, string, int) key = (type, name, parameters);
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(All))
				{
					if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the method with the value when it takes one argument, or without when it takes none (which
		/// wins when no value is given). A method that returns IEnumerator runs as a coroutine. Returns whether the
		/// component had it.</summary>
		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 1);
			object[] args = new object[] { value };
			if (m == null || value == null || !m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
			{
				MethodInfo none = FindMethod(c.GetType(), name, 0);
				if (none != null)
				{
					m = none;
					args = null;
				}
			}
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(m.IsStatic ? null : c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": " + e.Message);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && mb != null) Scene.StartCoroutine(new Coroutine(mb, routine));
			return true;
		}

		/// <summary>Sends the message to every script of an active object.</summary>
		internal static bool Send(GameObject go, string name, object value)
		{
			if (go.destroyed || !go.activeSelf) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) received |= Call(c, name, value);
			}
			return received;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try
				{
					t = a.GetType(name, false);
				}
				catch (Exception)
				{
					continue;
				}
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}
}
