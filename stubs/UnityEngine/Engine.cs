// Stand-in for the game engine's host loop (the engine is not available here): frames, messages, coroutines, scenes, log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: the player and the tests register scenes and prefabs and drive the frames.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static List<Invocation> invokes = new List<Invocation>();
		static int building;
		internal static string pendingLevel;
		internal static List<AsyncOperation> pendingAsync = new List<AsyncOperation>();
		public static readonly List<string> Log = new List<string>();
		public static Action<string> OnLog;
		public static int FrameCount { get; private set; }
		/// <summary>The device's locale, which the scripts' number parsing and formatting use (invariant unless a test sets one).</summary>
		public static CultureInfo Culture { get { return culture; } set { CultureInfo.CurrentCulture = culture = value; } }
		static CultureInfo culture;

		class Invocation { public MonoBehaviour mb; public string method; public float at, rate; }

		/// <summary>Forgets everything: objects, scenes, prefabs, time, input, log (each test starts here).</summary>
		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); scenes.Clear(); assets.Clear(); toDestroy.Clear(); invokes.Clear(); pendingAsync.Clear();
			pendingLevel = null; building = 0; Log.Clear(); FrameCount = 0; Application.loadedLevelName = "";
			Time.Reset(); Input.Reset(); GUI.Reset(); Physics.Reset(); Screen.width = 1024; Screen.height = 768;
			PlayerPrefs.Reload(); Random.InitState(0);
			CultureInfo.DefaultThreadCurrentCulture = Culture = CultureInfo.InvariantCulture;
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }
		/// <summary>Builds a prefab: the builder's objects are not started, and are found only through Resources.Load.</summary>
		public static GameObject RegisterPrefab(string path, Func<GameObject> builder)
		{
			building++;
			GameObject g;
			try { g = builder(); } finally { building--; }
			foreach (var t in g.GetComponentsInChildren<Transform>(true)) { t.gameObject.prefab = true; objects.Remove(t.gameObject); }
			assets[path] = g;
			return g;
		}
		internal static Object Asset(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static void Register(GameObject g) { objects.Add(g); }
		internal static Type FindType(string n) { return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n)).First(t => t != null); }

		// ---- lifecycle ----
		static bool Running(Component c) { return !c.go.prefab && building == 0 && c.go.activeInHierarchy && !c.destroyed; }
		internal static void ComponentAdded(Component c) { if (c is MonoBehaviour && Running(c)) Wake((MonoBehaviour)c); }
		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}
		internal static void ActivationChanged(GameObject g, bool on)
		{
			if (building > 0) return;
			foreach (var mb in g.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m.go.activeInHierarchy == on).ToList())
				if (on) Wake(mb); else if (mb.enabled) Call(mb, "OnDisable");
		}
		internal static void EnabledChanged(Behaviour b, bool on)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !Running(mb)) return;
			if (on) Wake(mb); else Call(mb, "OnDisable");
		}
		/// <summary>Wakes what a scene or a test built while building was on.</summary>
		public static void Build(Action builder)
		{
			building++;
			var before = new HashSet<GameObject>(objects);
			try { builder(); } finally { building--; }
			foreach (var g in objects.Where(o => !before.Contains(o)).ToList())
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) if (Running(mb)) Wake(mb);
		}

		// ---- messages ----
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((t, name), out m)) return m;
			for (var k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(t, name)] = m;
		}
		static object Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			try
			{
				var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { hasArg ? arg : null });
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}
		internal static void Send(GameObject g, string name, object v, bool hasArg, SendMessageOptions o)
		{
			bool found = false;
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && FindMethod(mb.GetType(), name) != null) { found = true; Call(mb, name, v, hasArg); }
			if (!found && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver on " + g.name);
		}
		internal static void Raise(GameObject g, string name, object arg)
		{
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) if (Running(mb) && mb.enabled) Call(mb, name, arg, true);
		}

		// ---- coroutines and invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string method)
		{
			var c = new Coroutine { owner = mb, method = method };
			c.stack.Push(e);
			mb.coroutines.Add(c);
			Step(c);
			return c;
		}
		static bool Ready(object w)
		{
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= ((WaitForSeconds)w).until;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Debug.LogException(x); c.done = true; return; }
				if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
				var w = e.Current;
				if (w is IEnumerator) { c.stack.Push((IEnumerator)w); continue; }
				if (w is WaitForSeconds) ((WaitForSeconds)w).until = Time.time + ((WaitForSeconds)w).seconds;
				c.wait = w;
				return;
			}
		}
		static void RunCoroutines()
		{
			foreach (var mb in objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(m => m.coroutines.Count > 0))
			{
				foreach (var c in mb.coroutines.ToList())
					if (!c.done && mb.go.activeInHierarchy && Ready(c.wait)) { c.wait = null; Step(c); }
				mb.coroutines.RemoveAll(c => c.done);
			}
		}
		internal static void AddInvoke(MonoBehaviour mb, string m, float t, float rate) { invokes.Add(new Invocation { mb = mb, method = m, at = Time.time + t, rate = rate }); }
		internal static void CancelInvoke(MonoBehaviour mb, string m) { invokes.RemoveAll(i => i.mb == mb && (m == null || i.method == m)); }
		internal static bool IsInvoking(MonoBehaviour mb, string m) { return invokes.Any(i => i.mb == mb && i.method == m); }
		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				if (i.mb.destroyed) { invokes.Remove(i); continue; }
				if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, FrameTime);
				Call(i.mb, i.method);
			}
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object o, float t) { toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var g = o as GameObject;
			if (g != null)
			{
				foreach (var t in g.transform.children.ToList()) DestroyNow(t.gameObject);
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) if (mb.awoken && !mb.destroyed) { if (mb.enabled && g.activeInHierarchy) Call(mb, "OnDisable"); Call(mb, "OnDestroy"); }
				foreach (var c in g.components) c.destroyed = true;
				g.destroyed = true;
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				objects.Remove(g);
				CancelAll(g);
			}
			else if (o is Component)
			{
				var c = (Component)o;
				var mb = c as MonoBehaviour;
				if (mb != null && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				invokes.RemoveAll(i => i.mb == c);
			}
			else o.destroyed = true;
		}
		static void CancelAll(GameObject g) { invokes.RemoveAll(i => i.mb.go == g); }

		// ---- frames ----
		static IEnumerable<MonoBehaviour> AllBehaviours()
		{
			return objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(m => !m.destroyed && m.enabled && m.awoken);
		}
		// As in the engine, a script made during this frame gets no Update or OnGUI before its Start.
		static void ForAll(string msg) { foreach (var mb in AllBehaviours()) if (mb.started && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, msg); }

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, invokes, LateUpdate, OnGUI, destroys, scene loads.</summary>
		public static void Tick()
		{
			CultureInfo.CurrentCulture = Culture;
			FrameCount++;
			Time.Advance();
			Input.BeginFrame();
			foreach (var mb in AllBehaviours().Where(m => !m.started).ToList()) { mb.started = true; Call(mb, "Start"); }
			ForAll("FixedUpdate");
			// FixedUpdate and this physics step run exactly once per Tick, unlike Unity, which
			// runs the fixed step zero or more times per frame, as its fixed timestep requires.
			Physics.Step();
			// Animations advance here, before Update, unlike Unity, which evaluates animation
			// after Update and before LateUpdate.
			foreach (Animation a in Object.FindObjectsOfType(typeof(Animation))) if (a.enabled) a.Step();
			ForAll("Update");
			RunCoroutines();
			RunInvokes();
			ForAll("LateUpdate");
			GUI.BeginFrame();
			foreach (var mb in AllBehaviours().Where(m => m.started && FindMethod(m.GetType(), "OnGUI") != null).ToList()) GUI.Run(mb, () => Call(mb, "OnGUI"));
			GUI.EndFrame();
			foreach (var d in toDestroy.Where(d => d.Value <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.Key); }
			foreach (var a in pendingAsync.ToList()) if (a.frame < FrameCount) { pendingAsync.Remove(a); LoadNow(a.level); a.isDone = true; a.progress = 1f; }
			if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadNow(l); }
		}
		public static void RunFor(float seconds) { for (int i = 0, n = Mathf.RoundToInt(seconds * 30f); i < n; i++) Tick(); }

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then runs the scene's builder.</summary>
		public static void LoadNow(string name)
		{
			foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep && !g.destroyed).ToList()) DestroyNow(g);
			toDestroy.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			Action b;
			// An unregistered name still clears the scene and then loads nothing, unlike Unity,
			// which logs an error and keeps the current scene when a level is not in the build.
			if (scenes.TryGetValue(name, out b)) Build(b);
			else Debug.Log("Scene '" + name + "' is not registered: empty scene loaded");
		}

		internal static Object Clone(Object o, Vector3? pos, Quaternion? rot)
		{
			if (o == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (o is Component) return ((GameObject)Clone(((Component)o).gameObject, pos, rot)).GetComponent(o.GetType());
			if (!(o is GameObject)) return (Object)Copy(o, new Dictionary<object, object>());
			var src = (GameObject)o;
			var map = new Dictionary<object, object>();
			building++;
			GameObject g;
			try { g = CloneTree(src, null, map); }
			finally { building--; }
			foreach (var pair in map.ToList()) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			g.name = src.name + "(Clone)";
			if (pos.HasValue) { g.transform.position = pos.Value; g.transform.rotation = rot.Value; }
			foreach (var mb in g.GetComponentsInChildren<MonoBehaviour>()) if (Running(mb)) Wake(mb);
			return g;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeSelfFlag = src.activeSelfFlag;
			map[src] = g; map[src.transform] = g.transform;
			g.transform.parentT = parent;
			if (parent != null) parent.children.Add(g.transform);
			g.transform.lp = src.transform.lp; g.transform.lr = src.transform.lr; g.transform.ls = src.transform.ls;
			foreach (var c in src.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				if (n is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (var t in src.transform.children) CloneTree(t.gameObject, g.transform, map);
			return g;
		}
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (var k = t; k != null && k != typeof(Object); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
			foreach (var f in Fields(src.GetType()))
			{
				if (f.IsNotSerialized || f.IsInitOnly) continue;
				if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				var v = f.GetValue(src);
				if (v is IEnumerable && !(v is string) && !(v is Array) && !(v is Object) && !(v is IList && v.GetType().IsGenericType)) continue;
				f.SetValue(dst, Copy(v, map));
			}
		}
		/// <summary>The engine's serialised copy: objects inside the copied hierarchy are re-pointed, lists, arrays and plain classes copied.</summary>
		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is GameObject || v is Component) return v;
			if (v is Delegate || v is Type) return v;
			if (v is Array)
			{
				var a = (Array)v;
				var n = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in (IList)v) n.Add(Copy(x, map));
				return n;
			}
			if (v.GetType().IsValueType || v is Object || v is IEnumerable) return v;
			var c = RuntimeHelpers.GetUninitializedObject(v.GetType());
			map[v] = c;
			// Nested plain objects get every field copied, private and NonSerialized ones
			// included, and an instance met twice stays shared, unlike Unity, which copies only
			// the serialized fields of Serializable classes and duplicates shared plain objects.
			foreach (var f in Fields(v.GetType())) f.SetValue(c, Copy(f.GetValue(v), map));
			return c;
		}

		internal static void Print(string line) { Log.Add(line); if (OnLog != null) OnLog(line); }
	}
}
