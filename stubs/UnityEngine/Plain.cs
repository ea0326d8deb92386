// Stands in for the Unity engine: attributes, enums and plain art/render/physics/input stand-ins that keep what is set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates part of the Unity engine API so game code can run without the engine: plain
	/// attributes and enums, art and physics objects that mostly just keep what is set, and
	/// behaviours that add small working models. Animation, collider and rigidbody components
	/// register themselves in static lists on EngineAwake. Animation states and particle systems
	/// work out their progress from Time.time when asked. The engine loop drives frame work through
	/// Animation.FireEvents and Rigidbody.Simulate, which in turn calls Collider.Triggers. Key
	/// presses and GUI button presses arrive through pending fields that the host fills.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
		public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	public sealed class ExecuteInEditMode : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }
	public enum AnimationBlendMode { Blend, Additive }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers, BasedOnClipBounds, BasedOnUserBounds }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	// ---- art: blank placeholders that keep what is set ----
	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
	}
	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; private set; } = TextureFormat.ARGB32;
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>
		/// Gives an empty array, unlike Unity, which encodes the texture's pixels as PNG bytes.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}
	public class RenderTexture : Texture
	{
		internal RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public int antiAliasing { get; set; } = 1;
		/// <summary>
		/// Allocates nothing and always reports success, unlike Unity, which creates the texture on
		/// the GPU.
		/// </summary>
		public bool Create() { return true; }
		public void Release() { }
	}
	public class Shader : Object
	{
		internal Shader() { }
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which gives null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		Dictionary<string, object> m_props = new Dictionary<string, object>();
		internal Material() { shader = Shader.Find("Diffuse"); }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; m_props = new Dictionary<string, object>(source.m_props); renderQueue = source.renderQueue; name = source.name; }
		/// <summary>
		/// The shader source text is ignored here, unlike Unity, which builds the material's shader
		/// from it.
		/// </summary>
		public Material(string contents) { shader = Shader.Find("Custom"); }
		internal override Object CloneAsset() { var m = (Material)base.CloneAsset(); m.m_props = new Dictionary<string, object>(m_props); return m; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { m_props["_MainTex"] = value; } }
		T Get<T>(string n, T d) { return m_props.TryGetValue(n, out var v) && v is T t ? t : d; }
		/// <summary>
		/// Reports _Color and _MainTex for every material whatever its shader, unlike Unity, where
		/// the shader decides which properties exist.
		/// </summary>
		public bool HasProperty(string n) { return m_props.ContainsKey(n) || n == "_Color" || n == "_MainTex"; }
		public void SetColor(string n, Color c) { m_props[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { m_props[n] = f; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetVector(string n, Vector4 v) { m_props[n] = v; }
		public bool SetPass(int pass) { return true; }
	}
	public class Mesh : Object { }
	public class Font : Object { public Material material { get; set; } }

	// ---- rendering ----
	public class Renderer : Component
	{
		Material[] m_shared = new Material[0];
		bool m_instanced;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// A zero-size box at the object's position, unlike Unity, which gives the world-space box
		/// around the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Material sharedMaterial { get { return m_shared.Length > 0 ? m_shared[0] : null; } set { if (m_shared.Length == 0) m_shared = new Material[1]; m_shared[0] = value; m_instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])m_shared.Clone(); } set { m_shared = (Material[])(value ?? new Material[0]).Clone(); m_instanced = false; } }
		public Material material { get { Instance(); return sharedMaterial; } set { sharedMaterial = value; m_instanced = true; } }
		public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; m_instanced = true; } }
		// the first use of material(s) gives this renderer its own copies, as Unity does
		void Instance()
		{
			if (m_instanced) return;
			if (m_shared.Length == 0) m_shared = new[] { new Material() };
			for (int i = 0; i < m_shared.Length; i++)
				if (m_shared[i] != null) m_shared[i] = new Material(m_shared[i]) { name = m_shared[i].name + " (Instance)" };
			m_instanced = true;
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		float m_aspect = -1;
		public float aspect { get { return m_aspect > 0 ? m_aspect : pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } set { m_aspect = value; } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public Rect pixelRect { get { float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height; return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h); } }

		public static Camera main { get { foreach (var c in allCameras) if (c.gameObject.CompareTag("MainCamera")) return c; return null; } }
		public static Camera[] allCameras { get { var l = new List<Camera>(); foreach (Camera c in FindObjectsOfType(typeof(Camera))) if (c.enabled) l.Add(c); return l.ToArray(); } }

		// a plain perspective/orthographic projection; the camera looks down +z from its position (its scale does not count)
		Vector3 ToView(Vector3 w) { return Quaternion.Inverse(transform.rotation) * (w - transform.position); }
		Vector3 FromView(Vector3 v) { return transform.position + transform.rotation * v; }
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var p = ToView(w); float h = HalfHeight(p.z); if (h == 0) h = 1e-6f;
			return new Vector3(p.x / (2 * h * aspect) + 0.5f, p.y / (2 * h) + 0.5f, p.z);
		}
		Vector3 ViewportToWorldPoint(Vector3 v) { float h = HalfHeight(v.z); return FromView(new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 w) { var v = WorldToViewportPoint(w); var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			var v = ScreenToViewportPoint(s);
			var o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
		}
		/// <summary>
		/// Draws nothing here, unlike Unity, which renders the camera's view into its target.
		/// </summary>
		public void Render() { }
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; orthographic = other.orthographic;
			orthographicSize = other.orthographicSize; depth = other.depth; cullingMask = other.cullingMask; rect = other.rect;
			targetTexture = other.targetTexture; m_aspect = other.m_aspect;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
	/// <summary>
	/// Every GL call is empty here, so nothing is drawn, unlike Unity's immediate-mode drawing.
	/// </summary>
	public static class GL
	{
		public const int LINES = 1, QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	// ---- animation ----
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		// prefabs give the events as "events" ({"time":..,"functionName":..,"stringParameter":..})
		public AnimationEvent[] events { get { return m_events.ToArray(); } set { m_events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); } }
		internal List<AnimationEvent> m_events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { m_events.Add(e); }
	}

	// an event of a clip: the functionName message goes to the animation's object when the clip's time passes time
	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public int intParameter { get; set; }
		public float floatParameter { get; set; }
	}

	// time runs lazily from Time.time: a state stops once its clip length has passed (a missing clip has length 0)
	[Serializable]
	public sealed class AnimationState
	{
		internal Animation m_owner;
		internal string m_name;
		internal AnimationClip m_clip;
		internal float m_time, m_stamp, m_speed = 1f, m_weight, m_fired = -1f;
		internal bool m_playing;
		internal WrapMode m_wrap;
		public string name { get { return m_name; } set { m_name = value; } }
		public AnimationClip clip { get { return m_clip; } }
		public float length { get { return m_clip != null ? m_clip.length : 0f; } }
		public float speed { get { return m_speed; } set { Tick(); m_speed = value; } }
		public float weight { get { return m_weight; } set { m_weight = value; } }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public WrapMode wrapMode { get { return m_wrap; } set { m_wrap = value; } }
		public bool enabled { get { Tick(); return m_playing; } set { Tick(); m_playing = value; } }
		public float time { get { Tick(); return m_time; } set { m_time = value; m_stamp = Time.time; m_fired = value; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
		internal void Start(float at) { m_time = at; m_stamp = Time.time; m_playing = true; m_weight = 1f; m_fired = at > 0 ? at : -1f; }
		internal void Tick()
		{
			float now = Time.time;
			if (!m_playing) { m_stamp = now; return; }
			m_time += (now - m_stamp) * m_speed; m_stamp = now;
			var w = m_wrap != WrapMode.Default ? m_wrap : m_clip != null && m_clip.wrapMode != WrapMode.Default ? m_clip.wrapMode : m_owner != null ? m_owner.wrapMode : WrapMode.Default;
			if (w == WrapMode.Loop || w == WrapMode.PingPong) return;
			if (w == WrapMode.ClampForever) { m_time = Mathf.Min(m_time, length); return; }
			if (m_time >= length || m_time < 0) { Fire(length); m_playing = false; m_time = 0; m_weight = 0; m_fired = -1f; }
		}
		// the events of the clip from the last fired time up to t (the state's time once a frame)
		internal void Fire(float t)
		{
			if (m_clip == null || m_clip.m_events.Count == 0 || m_owner == null || !m_owner.enabled || !m_owner.gameObject.activeInHierarchy || t <= m_fired) return;
			float from = m_fired;
			m_fired = t;
			foreach (var e in m_clip.m_events.ToArray()) if (e.time > from && e.time <= t) m_owner.Send(e);
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		// prefabs give the clips as "clip" and "clips" ({"name":..,"length":..})
		internal AnimationClip m_clip;
		internal List<AnimationClip> clips = new List<AnimationClip>();
		internal List<AnimationState> m_states;
		readonly Queue<string> m_queue = new Queue<string>();
		public AnimationClip clip { get { return m_clip; } set { m_clip = value; } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }
		internal override void EngineAwake() { s_all.Add(this); if (playAutomatically && m_clip != null) Play(); }
		static readonly List<Animation> s_all = new List<Animation>();

		// once a frame after Update: the events that the playing clips have passed
		internal static void FireEvents()
		{
			s_all.RemoveAll(a => a.m_destroyed);
			foreach (var a in s_all.ToArray())
				if (a.m_states != null && a.enabled && a.gameObject.activeInHierarchy)
					foreach (var s in a.m_states.ToArray()) { float t = s.m_playing ? s.time : 0; if (s.m_playing) s.Fire(t); }
		}

		// an event's message, with the parameter its receiver takes (string, int, float or none)
		internal void Send(AnimationEvent e)
		{
			foreach (var mb in GetComponents<MonoBehaviour>())
				foreach (var arg in new object[] { e.stringParameter ?? string.Empty, e.intParameter, e.floatParameter })
				{
					var m = Messages.Find(mb.GetType(), e.functionName, arg, true);
					if (m == null) continue;
					Messages.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
					break;
				}
		}

		List<AnimationState> States
		{
			get
			{
				if (m_states != null) return m_states;
				m_states = new List<AnimationState>();
				if (m_clip != null) AddClip(m_clip, m_clip.name);
				foreach (var c in clips) if (c != null) AddClip(c, c.name);
				return m_states;
			}
		}
		AnimationState State(string name, bool create)
		{
			if (name == null) return null;
			foreach (var s in States) if (s.m_name == name) return s;
			// art is not shipped: an unknown clip plays as an empty one
			return create ? AddState(new AnimationClip { name = name }, name) : null;
		}
		AnimationState AddState(AnimationClip c, string name)
		{
			var s = new AnimationState { m_owner = this, m_name = name, m_clip = c };
			States.Add(s);
			return s;
		}
		public AnimationState this[string name] { get { return State(name, true); } }
		public void AddClip(AnimationClip c, string newName) { var s = State(newName, false); if (s != null) s.m_clip = c; else AddState(c, newName); }
		public AnimationClip GetClip(string name) { return State(name, false)?.m_clip; }
		public int GetClipCount() { return States.Count; }
		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		void Advance()
		{
			foreach (var s in States) s.Tick();
			if (m_queue.Count > 0 && !States.Exists(s => s.m_playing)) Play(m_queue.Dequeue());
		}
		public bool isPlaying { get { Advance(); return States.Exists(s => s.m_playing); } }
		public bool IsPlaying(string name) { Advance(); var s = State(name, false); return s != null && s.m_playing; }
		public bool Play() { return m_clip != null && Play(m_clip.name); }
		public bool Play(string name)
		{
			var st = State(name, true);
			foreach (var s in States) if (s != st && s.layer == st.layer) { s.m_playing = false; s.m_time = 0; }
			m_queue.Clear();
			// a state that is not playing starts from its own time (0 once it has ended or been stopped)
			if (!st.enabled) st.Start(st.m_time);
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// The fade length is ignored and the clip starts at full weight, unlike Unity, which
		/// blends over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string name, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(name); else m_queue.Enqueue(name);
			return State(name, true);
		}
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
		public AnimationState CrossFadeQueued(string name, float fadeLength) { return PlayQueued(name); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) { return PlayQueued(name, queue); }
		public void Stop() { m_queue.Clear(); foreach (var s in States) { s.m_playing = false; s.m_time = 0; } }
		public void Stop(string name) { var s = State(name, false); if (s != null) { s.m_playing = false; s.m_time = 0; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		/// <summary>
		/// Parameters are only stored here, and no state machine reads them, unlike Unity, where
		/// they drive transitions.
		/// </summary>
		public void SetFloat(string name, float value) { m_params[name] = value; }
		public void SetTrigger(string name) { m_params[name] = true; }
	}

	// stops once its duration has passed (unless it loops)
	public class ParticleSystem : Component
	{
		internal float m_start = -1;
		internal bool m_paused;
		public float duration { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public float gravityModifier { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		/// <summary>
		/// Always 0 here, unlike Unity, which counts the live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public bool isPlaying { get { return m_start >= 0 && !m_paused && (loop || (Time.time - m_start) * playbackSpeed < duration); } }
		public bool isPaused { get { return m_paused; } }
		internal override void EngineAwake() { if (playOnAwake) Play(false); }
		ParticleSystem[] Tree(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (var p in Tree(withChildren)) { if (!p.m_paused) p.m_start = Time.time; p.m_paused = false; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in Tree(withChildren)) { p.m_start = -1; p.m_paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (var p in Tree(withChildren)) if (p.isPlaying) p.m_paused = true; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		/// <summary>
		/// Simulation does nothing here, unlike Unity, which advances the system by t seconds.
		/// </summary>
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren) { }
		public void Simulate(float t, bool withChildren, bool restart) { }
	}

	// ---- physics ----
	public class PhysicMaterial : Object { public float bounciness { get; set; } }
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public PhysicMaterial material { get; set; }
		public bool isTrigger { get; set; }
		internal virtual Vector3 Size { get { return Vector3.zero; } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		/// <summary>
		/// Only scale is applied to the size here, so a rotated collider keeps an axis-aligned box
		/// of its unrotated size, unlike Unity, whose bounds enclose the rotated shape.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(Center), Vector3.Scale(Size, transform.lossyScale)); } }
		// the physics step's trigger messages: where one of two live colliders is a trigger and one of the two
		// has a Rigidbody (on it or a parent), both objects hear OnTriggerEnter(the other) when their boxes start
		// overlapping and OnTriggerExit when they stop; a collider disabled or destroyed inside leaves unheard, as in Unity
		static readonly List<Collider> s_all = new List<Collider>();
		static HashSet<(Collider, Collider)> s_inside = new HashSet<(Collider, Collider)>();
		internal override void EngineAwake() { s_all.Add(this); }
		bool Live { get { return enabled && !m_destroyed && m_go != null && !m_go.m_destroyed && m_go.m_inScene && m_go.activeInHierarchy; } }
		internal static void Triggers()
		{
			s_all.RemoveAll(c => c.m_destroyed || c.m_go == null || c.m_go.m_destroyed || !c.m_go.m_inScene);
			var now = new HashSet<(Collider, Collider)>();
			foreach (var t in s_all)
			{
				if (!t.isTrigger || !t.Live) continue;
				bool body = t.GetComponentInParent<Rigidbody>() != null;
				foreach (var c in s_all)
					if (c != t && c.Live && !now.Contains((c, t)) && t.bounds.Intersects(c.bounds) && (body || c.GetComponentInParent<Rigidbody>() != null))
						now.Add((t, c));
			}
			var was = s_inside; s_inside = now;
			foreach (var p in now) if (!was.Contains(p)) Send(p, "OnTriggerEnter");
			foreach (var p in was) if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Send(p, "OnTriggerExit");
		}
		static void Send((Collider, Collider) p, string message)
		{
			EngineLoop.Send(p.Item1.m_go, message, p.Item2);
			if (p.Item2.Live) EngineLoop.Send(p.Item2.m_go, message, p.Item1);
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 Size { get { return size; } }
		internal override Vector3 Center { get { return center; } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 Size { get { return Vector3.one * radius * 2; } }
		internal override Vector3 Center { get { return center; } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override Vector3 Size { get { var s = Vector3.one * radius * 2; s[direction] = Mathf.Max(height, radius * 2); return s; } }
		internal override Vector3 Center { get { return center; } }
	}
	public class MeshCollider : Collider { }
	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public bool isKinematic { get; set; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { if (mode == ForceMode.VelocityChange) velocity += force; else if (mode == ForceMode.Impulse) velocity += force / mass; else velocity += (mode == ForceMode.Acceleration ? force : force / mass) * EngineLoop.FixedDeltaTime; }
		// the physics step: each awake body in the scene but a kinematic one moves by its velocity on the axes
		// not frozen; then the trigger messages
		static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
		internal override void EngineAwake() { s_bodies.Add(this); }
		internal static void Simulate(float dt)
		{
			s_bodies.RemoveAll(b => b.m_destroyed || b.m_go == null || b.m_go.m_destroyed || !b.m_go.m_inScene);
			foreach (var b in s_bodies)
			{
				// Gravity, drag and angular velocity are not applied, and bodies pass through
				// colliders, unlike Unity, which integrates these forces and resolves contacts.
				if (!b.m_go.activeInHierarchy || b.isKinematic) continue;
				Vector3 v = b.velocity; var c = b.constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
				b.transform.position += v * dt;
			}
			Collider.Triggers();
		}
	}
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
	// a ray hits the boxes (bounds) of the enabled colliders of active objects on the mask's layers, nearest first;
	// without a mask, all layers but Ignore Raycast (2), as in Unity
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			var all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float near = 0f, far = distance;
				for (int i = 0; i < 3 && near <= far; i++)	// the slabs of the box, axis by axis
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
					if (Mathf.Abs(d) < 1e-6f) { if (o < lo || o > hi) near = far + 1f; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near <= far) hits.Add(new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
	}

	// ---- input: no touch; a key released by the host (EngineLoop.KeyUp) for one frame ----
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}
	public static class Input
	{
		/// <summary>
		/// Always the origin, and no mouse button ever reads as held, unlike Unity, which reports
		/// the pointer and its buttons.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		internal static KeyCode? s_pending, s_up;
		internal static void NextFrame() { s_up = s_pending; s_pending = null; }
		/// <summary>
		/// Both GetKeyDown and GetKeyUp are true in the same frame, the one after the host releases
		/// the key, unlike Unity, where the press and the release come in separate frames.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return s_up == key; }
		public static bool GetKeyUp(KeyCode key) { return s_up == key; }
		public static bool GetButtonDown(string name) { return false; }
	}

	// ---- immediate-mode GUI: nothing is drawn; the button whose caption starts with the one the host
	// pressed (EngineLoop.GuiButton) returns true on the next OnGUI pass ----
	public class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { name = other.name; font = other.font; fontSize = other.fontSize; fixedWidth = other.fixedWidth; } }
		public string name { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float fixedWidth { get; set; }
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}
	public sealed class GUISkin : Object { public GUIStyle verticalScrollbar { get; set; } = "verticalscrollbar"; }
	public sealed class GUILayoutOption { }
	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect r, string text) { Drawn(text); }
		public static void Label(Rect r, string text, GUIStyle style) { Drawn(text); }
		public static void Box(Rect r, string text) { }
		internal static string s_pending, s_pass;
		internal static bool s_hit;
		// the buttons and labels of the OnGUI pass being drawn, and of the last one
		internal static List<string> s_drawn = new List<string>(), s_shown = new List<string>();
		internal static void Drawn(string text) { if (!string.IsNullOrEmpty(text)) s_drawn.Add(text); }
		internal static bool Pressed(string text)
		{
			Drawn(text);
			if (s_pass == null || text == null || !text.TrimStart().StartsWith(s_pass)) return false;
			s_pass = null;
			s_hit = true;
			return true;
		}
		public static bool Button(Rect r, string text) { return Pressed(text); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Pressed(text); }
		// a toggle is a button that flips its value
		public static bool Toggle(Rect r, bool value, string text) { return Pressed(text) ? !value : value; }
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return Toggle(r, value, text); }
		/// <summary>
		/// Returns the text unchanged, unlike Unity, which returns it with the user's edits.
		/// </summary>
		public static string TextField(Rect r, string text) { return text; }
		public static string TextField(Rect r, string text, int maxLength) { return text; }
		/// <summary>
		/// Returns the value unchanged because no slider can be dragged here, unlike Unity.
		/// </summary>
		public static float HorizontalSlider(Rect r, float value, float left, float right) { return value; }
	}
	public static class GUILayout
	{
		static readonly GUILayoutOption s_opt = new GUILayoutOption();
		/// <summary>
		/// These layout options are all the same empty object and have no effect on layout, unlike
		/// Unity.
		/// </summary>
		public static GUILayoutOption Width(float w) { return s_opt; }
		public static GUILayoutOption Height(float h) { return s_opt; }
		public static GUILayoutOption MinHeight(float h) { return s_opt; }
		public static GUILayoutOption MaxWidth(float w) { return s_opt; }
		public static GUILayoutOption MaxHeight(float h) { return s_opt; }
		public static void Label(string text, params GUILayoutOption[] o) { GUI.Drawn(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) { GUI.Drawn(text); }
		public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Pressed(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) { return GUI.Pressed(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { return GUI.Pressed(text) ? !value : value; }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] o) { return Toggle(value, text); }
		// a toolbar or grid: its items are buttons; the pressed one becomes the selection
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] o) { return SelectionGrid(selected, texts, texts.Length); }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] o)
		{
			for (int i = 0; i < texts.Length; i++) if (GUI.Pressed(texts[i])) selected = i;
			return selected;
		}
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] o) { return SelectionGrid(selected, texts, xCount); }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] o) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] o) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] o) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] o) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] o) { return scroll; }
		public static Vector2 BeginScrollView(Vector2 scroll, bool alwaysH, bool alwaysV, params GUILayoutOption[] o) { return scroll; }
		public static Vector2 BeginScrollView(Vector2 scroll, bool alwaysH, bool alwaysV, GUIStyle h, GUIStyle v, params GUILayoutOption[] o) { return scroll; }
		public static void EndScrollView() { }
	}

	// ---- platform: Java calls answer nothing; the social user is not signed in ----
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		// a Java object for an object, the device id and the manifest's versionName, else nothing
		static T Answer<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
			if (typeof(T) != typeof(string)) return default(T);
			return (T)(object)(name == "getUUID" ? SystemInfo.deviceUniqueIdentifier : name == "VersionName" ? "1.0.1" : "");
		}
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
			public bool authenticated { get { return false; } }
			public string userName { get { return ""; } }
			public string id { get { return ""; } }
		}
		class Local : SocialPlatforms.ISocialPlatform
		{
			readonly LocalUser m_user = new LocalUser();
			public SocialPlatforms.ILocalUser localUser { get { return m_user; } }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
			public void ShowAchievementsUI() { }
		}
		public static SocialPlatforms.ISocialPlatform Active { get; set; } = new Local();
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
