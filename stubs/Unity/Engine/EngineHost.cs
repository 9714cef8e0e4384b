// Stand-in for the Unity engine's player loop: frames, lifecycle calls, coroutines, scene loading (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the engine does between the game's scripts: the host program registers a builder for
	/// each scene, then runs frames. Builders create root objects with their components, as a scene
	/// file would.
	/// </summary>
	public static partial class EngineHost
	{
		public const float FrameStep = 1f / 30f;
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(Object target, float due)> destroyQueue = new List<(Object, float)>();
		static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
		static List<Component> building;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseUp;

		/// <summary>Exceptions thrown by game scripts; the engine logs them and goes on, as Unity does.</summary>
		public static int exceptionCount;
		public static bool quitRequested;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Forgets every object and scene state, for a new start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear();
			destroyQueue.Clear();
			loads.Clear();
			keysDown.Clear();
			Time.Reset();
			Application.loadedLevelName = "";
			exceptionCount = 0;
			quitRequested = false;
		}

		/// <summary>Builds a scene at once, as the boot scene or the editor's Play button does.</summary>
		public static void LoadNow(string name, bool additive)
		{
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("no scene named " + name);
			if (!additive)
			{
				foreach (GameObject go in roots.ToArray()) if (!go.keep) DestroyNow(go);
				Application.loadedLevelName = name;
				Time.timeSinceLevelLoad = 0f;
			}
			var created = new List<Component>();
			building = created;
			try
			{
				build();
				foreach (Component c in created.ToArray()) FillSerializedFields(c, 0);
			}
			finally { building = null; }
			foreach (Component c in created)
			{
				if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
			}
		}

		internal static void RequestLoad(string name, bool additive, AsyncOperation op)
		{
			if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder");
			else loads.Add((name, additive, op));
		}

		public static void Frame()
		{
			WWW.WaitPending();
			Time.Advance();
			foreach (MonoBehaviour mb in Live())
			{
				if (mb.started || !mb.enabled || !Alive(mb)) continue;
				mb.started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabled && Alive(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in Live()) if (Alive(mb)) RunInvocations(mb);
			foreach (MonoBehaviour mb in Live()) if (Alive(mb)) StepCoroutines(mb);
			foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabled && Alive(mb)) Call(mb, "LateUpdate");
			EndOfFrame();
			keysDown.Clear();
			mouseUp = false;
		}

		static void EndOfFrame()
		{
			foreach (var d in destroyQueue.ToArray())
			{
				if (d.due > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.target);
			}
			while (loads.Count > 0)
			{
				var load = loads[0];
				if (load.op != null && !load.op.allowSceneActivation) break;
				loads.RemoveAt(0);
				LoadNow(load.name, load.additive);
				if (load.op != null) load.op.isDone = true;
			}
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>A touch that ends this frame: Input.GetMouseButtonUp(0) is true until the frame ends.</summary>
		public static void ReleaseMouse() { mouseUp = true; }

		/// <summary>Sends OnApplicationQuit to every script, as the engine does before it exits.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit");
		}

		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects())
				if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>().Where(m => m.awoken));
			return list;
		}

		public static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

		public static IEnumerable<GameObject> AllObjects()
		{
			var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				yield return go;
				for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
			}
		}

		/// <summary>
		/// The object at a name or a path "A/B"; a plain name is searched in the whole tree. A "#N" at
		/// the end picks the Nth of the objects that match (from 1), for rows that share one name.
		/// </summary>
		public static GameObject Find(string path, bool activeOnly)
		{
			// The "#N" suffix and the activeOnly switch belong to this stub alone; Unity's
			// GameObject.Find takes only a name or path and finds only active objects.
			int nth = 1, hash = path.LastIndexOf('#');
			if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int n)) { nth = n; path = path.Substring(0, hash); }
			string[] parts = path.Split('/');
			foreach (GameObject go in AllObjects())
			{
				if (go.name != parts[parts.Length - 1] || (activeOnly && !go.activeInHierarchy)) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.gameObject.name == parts[i];
				}
				if (match && --nth == 0) return go;
			}
			return null;
		}

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		internal static void ComponentAdded(Component c)
		{
			if (building != null) { building.Add(c); return; }
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool now)
		{
			if (building != null) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (now) Wake(mb);
				else if (mb.awoken)
				{
					foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
					if (mb.enabled) Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) ActiveChanged(child.gameObject, now);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (building != null || !(b is MonoBehaviour mb) || !mb.awoken) return;
			Call(mb, value ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object o, float delay) { destroyQueue.Add((o, Time.time + delay)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				go.destroyed = true;
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
				if (active && mb.enabled) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
			methodCache[key] = m;
			return m;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m != null) Run(mb, m, null);
		}

		/// <summary>Calls a method by name, as SendMessage does; true when the receiver has it.</summary>
		internal static bool Invoke(Component c, string name, object value)
		{
			MethodInfo m = null;
			object[] args = null;
			if (value != null)
			{
				m = FindMethod(c.GetType(), name, 1);
				if (m != null) args = new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			}
			if (m == null) m = FindMethod(c.GetType(), name, 0);
			if (m == null && value == null)
			{
				m = FindMethod(c.GetType(), name, 1);
				if (m != null)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new[] { p.IsValueType ? Activator.CreateInstance(p) : null };
				}
			}
			if (m == null) return false;
			Run((MonoBehaviour)c, m, args);
			return true;
		}

		/// <summary>
		/// Unlike Unity's SendMessage, which hands the value over unchanged, here a string becomes
		/// an enum (case ignored) or the GameObject found at that path, and other mismatched values
		/// go through Convert.ChangeType with the invariant culture.
		/// </summary>
		static object Convert(object value, Type to)
		{
			if (value == null || to.IsInstanceOfType(value)) return value;
			if (value is string s)
			{
				if (to.IsEnum) return Enum.Parse(to, s, true);
				if (to == typeof(GameObject)) return Find(s, false);
			}
			return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Any message whose method returns an IEnumerator is run as a coroutine, Update and
		/// LateUpdate included, whereas Unity refuses Update as a coroutine.
		/// </summary>
		static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static void LogException(Exception e)
		{
			exceptionCount++;
			Debug.LogException(e);
		}

		// ---- Invoke ----

		internal class Invocation
		{
			public string methodName;
			public float due;
		}

		static void RunInvocations(MonoBehaviour mb)
		{
			foreach (Invocation inv in mb.invocations.ToArray())
			{
				if (inv.due > Time.time) continue;
				mb.invocations.Remove(inv);
				Invoke(mb, inv.methodName, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			var co = new Coroutine(mb, routine);
			if (!Alive(mb))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				co.done = true;
				return co;
			}
			mb.coroutines.Add(co);
			Step(co);
			return co;
		}

		static void StepCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in mb.coroutines.ToArray())
			{
				if (!co.done && Alive(mb) && co.Ready()) Step(co);
			}
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.Stop(); return; }
			}
			catch (Exception e)
			{
				co.Stop();
				LogException(e);
				return;
			}
			object y = co.routine.Current;
			if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested);
			co.waitFor = y;
			co.waitStart = Time.frameCount;
		}
	}
}
