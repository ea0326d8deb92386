// Stands in for the Unity engine: the frame loop, life cycle, coroutines, Invoke and messages (EngineLoop is the stand-in's own API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float FixedDeltaTime { get; set; } = 1f / 30f;
		// requests in flight (WWW and the like): a frame waits a little for them so a fast loop still sees answers
		public static int PendingIO;
		// set once the game calls Application.Quit: that frame ends, each live behaviour hears
		// OnApplicationQuit, and no frame runs after it
		public static bool QuitRequested { get; internal set; }
		static bool s_quitSent;

		static readonly System.Diagnostics.Stopwatch s_frameClock = System.Diagnostics.Stopwatch.StartNew();
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
		class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

		public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Step(); }
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !QuitRequested; i++) { if (done()) return true; Step(); }
			return done();
		}

		// the host's input: the key is up during the next frame; the OnGUI button with the caption is
		// pressed on the next OnGUI pass (GuiHit tells whether one took it)
		public static void KeyUp(KeyCode key) { Input.s_pending = key; }
		public static void GuiButton(string caption) { GUI.s_pending = caption; GUI.s_hit = false; }
		public static bool GuiHit { get { return GUI.s_hit; } }
		// the captions of the OnGUI buttons and labels drawn on the last pass
		public static IList<string> GuiCaptions { get { return GUI.s_shown; } }

		public static void Step()
		{
			// while a request is in flight a frame lasts its real time, as Unity's frames do
			while (Volatile.Read(ref PendingIO) > 0 && s_frameClock.Elapsed.TotalSeconds < FixedDeltaTime) Thread.Sleep(1);
			s_frameClock.Restart();
			Time.Advance(FixedDeltaTime);
			Input.NextFrame();
			var bs = s_behaviours.ToArray();
			foreach (var b in bs)
				if (b.m_live && !b.m_started && !b.m_destroyed) { b.m_started = true; Messages.Call(b, "Start"); }
			// FixedUpdate runs exactly once per frame here, over the frame's whole step, and
			// Time.deltaTime inside it is that frame's scaled step. Unity instead runs it zero or
			// more times a frame, each at Time.fixedDeltaTime, and gives that value as deltaTime
			// there.
			foreach (var b in bs) if (b.m_live && b.m_started && !b.m_destroyed) Messages.Call(b, "FixedUpdate");
			Rigidbody.Simulate(FixedDeltaTime);
			foreach (var b in bs) if (b.m_live && b.m_started && !b.m_destroyed) Messages.Call(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			Animation.FireEvents();
			foreach (var b in bs) if (b.m_live && b.m_started && !b.m_destroyed) Messages.Call(b, "LateUpdate");
			GUI.s_pass = GUI.s_pending; GUI.s_pending = null; GUI.s_drawn = new List<string>();
			// OnGUI is called once per frame here, in a single pass where any pending button is
			// pressed. Unity calls OnGUI several times a frame, once for each GUI event such as
			// layout, repaint and input.
			foreach (var b in bs) if (b.m_live && b.m_started && !b.m_destroyed) Messages.Call(b, "OnGUI");
			GUI.s_pass = null; GUI.s_shown = GUI.s_drawn;
			RunCoroutines(true);
			for (int i = 0; i < s_destroy.Count; i++)
				if (s_destroy[i].Value <= Time.time) { var o = s_destroy[i].Key; s_destroy.RemoveAt(i--); DestroyNow(o); }
			s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);
			if (QuitRequested && !s_quitSent)
			{
				s_quitSent = true;
				foreach (var b in s_behaviours.ToArray()) if (b.m_live && !b.m_destroyed) Messages.Call(b, "OnApplicationQuit");
			}
			PlayerPrefs.Flush();
		}

		public static void Reset()
		{
			foreach (var go in s_objects.ToArray()) if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
			s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroy.Clear();
			Time.Reset();
			QuitRequested = s_quitSent = false;
			Resources.Clear();
			Application.Reset();
			PlayerPrefs.Reload();
		}

		// ---- registry and life cycle ----
		internal static void Register(GameObject go) { go.m_inScene = true; s_objects.Add(go); }
		internal static IEnumerable<GameObject> Objects() { foreach (var g in s_objects.ToArray()) if (!g.m_destroyed) yield return g; }
		internal static List<Object> FindObjects(Type t, bool first)
		{
			var l = new List<Object>();
			foreach (var g in Objects())
			{
				if (!g.activeInHierarchy) continue;
				if (t.IsInstanceOfType(g)) l.Add(g);
				foreach (var c in g.m_components) if (!c.m_destroyed && t.IsInstanceOfType(c)) { l.Add(c); if (first) return l; }
				if (first && l.Count > 0) return l;
			}
			return l;
		}

		// a component added to a live object
		internal static void Added(Component c)
		{
			if (!c.m_go.m_inScene) return;
			if (c is MonoBehaviour mb) s_behaviours.Add(mb);
			if (c.m_go.activeInHierarchy) Wake(c);
		}

		// a tree made outside the scene (Instantiate) comes in: Awake/OnEnable for what is active
		internal static void Enter(GameObject root)
		{
			var all = new List<GameObject>();
			Walk(root.transform, all, false);
			foreach (var go in all)
			{
				Register(go);
				foreach (var c in go.m_components) if (c is MonoBehaviour mb) s_behaviours.Add(mb);
			}
			ActiveChanged(root);
		}

		// the root and its subtree; with activeOnly, not below children that are inactive themselves
		static void Walk(Transform t, List<GameObject> l, bool activeOnly)
		{
			if (t.m_destroyed) return;
			l.Add(t.m_go);
			foreach (var c in t.m_children.ToArray()) if (!activeOnly || c.m_go.m_activeSelf) Walk(c, l, activeOnly);
		}

		static void Wake(Component c)
		{
			if (c.m_destroyed) return;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				if (c is MonoBehaviour mb) Messages.Call(mb, "Awake"); else c.EngineAwake();
			}
			if (c is MonoBehaviour b) Refresh(b);
		}

		internal static void ActiveChanged(GameObject root)
		{
			if (!root.m_inScene) return;
			var l = new List<GameObject>();
			Walk(root.transform, l, true);
			bool active = root.activeInHierarchy;
			foreach (var go in l)
				foreach (var c in go.m_components.ToArray())
				{
					if (go.m_destroyed || go.activeInHierarchy != active) break;
					if (active) Wake(c);
					else if (c is MonoBehaviour mb) { Refresh(mb); StopCoroutines(mb, x => true); }
				}
		}

		// OnEnable/OnDisable as the behaviour's enabled flag and its object's active state say
		internal static void Refresh(MonoBehaviour b)
		{
			bool should = b.m_awoken && b.m_enabled && !b.m_destroyed && b.m_go != null && b.m_go.m_inScene && b.m_go.activeInHierarchy;
			if (should == b.m_live) return;
			b.m_live = should;
			Messages.Call(b, should ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object o, float delay) { s_destroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay)); }

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				var l = new List<GameObject>();
				Walk(go.transform, l, false);
				go.transform.AttachTo(null);
				// as Unity: every behaviour of the tree is disabled before any is destroyed
				foreach (var g in l) foreach (var c in g.m_components.ToArray()) if (c is MonoBehaviour mb && mb.m_live && !mb.m_destroyed) { mb.m_live = false; Messages.Call(mb, "OnDisable"); }
				// the transforms go last, so an OnDestroy still finds the hierarchy it knew
				var dead = new List<GameObject>();
				foreach (var g in l)
				{
					// an object that an OnDestroy moved out of the tree (SimGround.UnmanageObject) survives
					if (!Under(g.transform, go.transform))
					{
						foreach (var c in g.m_components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
						continue;
					}
					foreach (var c in g.m_components.ToArray()) if (!(c is Transform)) Kill(c);
					dead.Add(g);
				}
				foreach (var g in dead) { Kill(g.transform); g.m_destroyed = true; }
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				Kill(c);
				c.m_go.m_components.Remove(c);
			}
			else o.m_destroyed = true;
		}

		// as IsChildOf, through transforms already marked destroyed
		static bool Under(Transform t, Transform root)
		{
			for (; !ReferenceEquals(t, null); t = t.m_parent) if (ReferenceEquals(t, root)) return true;
			return false;
		}

		static void Kill(Component c)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.m_live) { mb.m_live = false; Messages.Call(mb, "OnDisable"); }
				if (mb.m_awoken) Messages.Call(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
			}
			c.m_destroyed = true;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.m_go == null || !owner.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
			s_coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			c.m_wait = null;
			bool more;
			try { more = c.m_routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.m_done)
			{
				c.m_done = true;
				// a coroutine waiting for this one goes on in the same frame
				var w = c.m_waiter;
				if (w != null && !w.m_done && w.m_wait == c) Resume(w);
				return;
			}
			object y = c.m_routine.Current;
			c.m_waitFrame = Time.frameCount;
			if (y is WaitForSeconds ws) c.m_waitUntil = Time.time + ws.m_Seconds;
			// a yielded IEnumerator is no nested coroutine, as in the Unity of the game's time (4.x): it
			// waits a frame like any other value; StartCoroutine's Coroutine is waited for
			if (y is Coroutine co) co.m_waiter = c;
			c.m_wait = y;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.m_wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is Coroutine co) return co.m_done;
			if (Time.frameCount <= c.m_waitFrame) return false;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return !(w is WaitForSeconds) || Time.time + 1e-4f >= c.m_waitUntil;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (c.m_owner.m_destroyed || !c.m_owner.m_go.activeInHierarchy) { c.m_done = true; continue; }
				if (Ready(c, endOfFrame)) Resume(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var c in s_coroutines.ToArray())
				if (c.m_owner == (object)owner && !c.m_done && match(c))
					c.m_done = true;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat) { s_invokes.Add(new Invocation { target = b, method = method, time = Time.time + time, repeat = repeat }); }
		internal static void CancelInvoke(MonoBehaviour b, string method) { s_invokes.RemoveAll(i => i.target == (object)b && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour b, string method) { return s_invokes.Exists(i => i.target == (object)b && (method == null || i.method == method)); }
		static void RunInvokes()
		{
			foreach (var i in s_invokes.ToArray())
			{
				if (i.target.m_destroyed) { s_invokes.Remove(i); continue; }
				if (i.time > Time.time + 1e-4f || !s_invokes.Contains(i)) continue;
				if (i.repeat > 0) i.time += i.repeat; else s_invokes.Remove(i);
				Messages.Call(i.target, i.method);
			}
		}

		// ---- SendMessage ----
		internal static bool Send(GameObject go, string method, object arg)
		{
			if (go.m_destroyed || !go.activeInHierarchy) return false;
			bool found = false;
			foreach (var c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_destroyed) continue;
				var m = Messages.Find(c.GetType(), method, arg, true);
				if (m == null) continue;
				found = true;
				Messages.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			return found;
		}

		// ---- types by name (prefab components, AddComponent(string)) ----
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		internal static bool NameMatches(Type t, string name) { return t.Name == name || t.FullName == name; }
		internal static Type FindType(string name)
		{
			lock (s_types)
			{
				if (s_types.TryGetValue(name, out var t)) return t;
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a.IsDynamic) continue;
					Type[] ts;
					try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
					foreach (var x in ts)
						if (x != null && typeof(Component).IsAssignableFrom(x) && NameMatches(x, name) && (t == null || x.FullName == name)) t = x;
				}
				if (t != null) s_types[name] = t;
				return t;
			}
		}
	}

	// message methods found by reflection whatever their access, cached per type
	internal static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] All(Type type, string name)
		{
			lock (s_cache)
			{
				if (!s_cache.TryGetValue(type, out var d)) s_cache[type] = d = new Dictionary<string, MethodInfo[]>();
				if (d.TryGetValue(name, out var ms)) return ms;
				var l = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var m in t.GetMember(name, MemberTypes.Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var mi = (MethodInfo)m;
						if (mi.IsGenericMethodDefinition || mi.GetParameters().Length > 1) continue;
						if (!l.Exists(x => x.GetBaseDefinition() == mi.GetBaseDefinition() || Same(x, mi))) l.Add(mi);
					}
				return d[name] = l.ToArray();
			}
		}
		static bool Same(MethodInfo a, MethodInfo b)
		{
			var pa = a.GetParameters(); var pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		internal static MethodInfo Find(Type type, string name, object arg, bool hasArg)
		{
			MethodInfo none = null;
			foreach (var m in All(type, name))
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				if (!hasArg) continue;
				var pt = ps[0].ParameterType;
				if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg)) return m;
			}
			return none;
		}

		internal static void Call(MonoBehaviour b, string name)
		{
			var m = Find(b.GetType(), name, null, false);
			if (m != null) Invoke(b, m, null);
		}

		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			object r;
			try { r = m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
			catch (ArgumentException e) { Debug.LogException(e); return; }
			if (r is IEnumerator ie && b.m_go != null && b.m_go.activeInHierarchy) EngineLoop.StartCoroutine(b, ie, m.Name);
		}
	}

	public static class Time
	{
		static float s_time, s_delta, s_unscaledDelta, s_unscaled;
		static int s_frames;
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_delta; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		// the clock runs with the frames (headless runs are deterministic), not with the wall clock
		public static float realtimeSinceStartup { get { return s_unscaled; } }
		public static int frameCount { get { return s_frames; } }
		/// <summary>
		/// This is only stored. The frame step comes from EngineLoop.FixedDeltaTime, so setting
		/// this changes neither FixedUpdate nor Rigidbody.Simulate, unlike Unity, where it sets the
		/// physics step.
		/// </summary>
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// This is only stored, and Advance never reads it. In Unity, a non-zero value makes each
		/// frame advance time by exactly 1/captureFramerate, whatever the real frame time.
		/// </summary>
		public static int captureFramerate { get; set; }
		internal static void Advance(float dt)
		{
			s_frames++;
			s_unscaledDelta = dt; s_unscaled += dt;
			s_delta = dt * timeScale; s_time += s_delta;
		}
		internal static void Reset() { s_time = s_delta = s_unscaledDelta = s_unscaled = 0; s_frames = 0; timeScale = 1f; captureFramerate = 0; }
	}
}
