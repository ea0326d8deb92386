// Stands in for the Unity engine: GameObject (components, active state, tag, layer, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's GameObject. It owns its component list and always attaches its Transform
	/// first, then registers with EngineLoop when built as a scene object. It reports changes in
	/// activeInHierarchy, which follows the parent chain, to EngineLoop. Lookups skip components
	/// marked destroyed, messages go through EngineLoop.Send, and the static finders walk
	/// EngineLoop.Objects and take only active objects.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true, m_inScene;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_transform = (Transform)AttachNew(typeof(Transform));
			if (inScene) EngineLoop.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is taken here and null becomes Untagged, while Unity throws for a tag that is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is stored here, while Unity only accepts layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		public bool CompareTag(string t) { return m_tag == t; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy { get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) EngineLoop.ActiveChanged(this);
		}

		internal Component AttachNew(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.m_go = this;
			m_components.Add(c);
			return c;
		}

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			if (t == typeof(Transform)) return m_transform;
			var c = AttachNew(t);
			EngineLoop.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { var t = EngineLoop.FindType(className); return t == null ? null : AddComponent(t); }

		public Component GetComponent(Type t) { foreach (var c in m_components) if (!c.m_destroyed && t.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { foreach (var c in m_components) if (!c.m_destroyed && EngineLoop.NameMatches(c.GetType(), type)) return c; return null; }
		public Component[] GetComponents(Type t) { var l = new List<Component>(); Collect(t, l, false, true); return l.ToArray(); }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in GetComponents(typeof(T))) l.Add((T)(object)c); return l.ToArray(); }
		public Component GetComponentInChildren(Type t)
		{
			if (!activeInHierarchy) return null;
			var c = GetComponent(t); if (c != null) return c;
			foreach (var ch in m_transform.m_children) if (!ch.m_destroyed && (c = ch.gameObject.GetComponentInChildren(t)) != null) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInParent(Type t)
		{
			for (var x = m_transform; x != null; x = x.m_parent) { if (!x.gameObject.activeInHierarchy) continue; var c = x.gameObject.GetComponent(t); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { var l = new List<Component>(); Collect(t, l, true, includeInactive); return l.ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); foreach (var c in GetComponentsInChildren(typeof(T), includeInactive)) l.Add((T)(object)c); return l.ToArray(); }
		void Collect(Type t, List<Component> l, bool deep, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in m_components) if (!c.m_destroyed && t.IsInstanceOfType(c)) l.Add(c);
			if (deep) foreach (var ch in m_transform.m_children.ToArray()) if (!ch.m_destroyed) ch.gameObject.Collect(t, l, true, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			// The options argument is ignored, so a missing receiver is never reported, whereas
			// Unity logs an error under RequireReceiver.
			EngineLoop.Send(this, methodName, parameter);
			foreach (var ch in m_transform.m_children.ToArray()) ch.gameObject.BroadcastMessage(methodName, parameter, options);
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			// Here too the options argument is ignored, so unlike Unity, RequireReceiver never
			// logs an error when nothing handles the message.
			for (var x = m_transform; x != null; x = x.m_parent) EngineLoop.Send(x.gameObject, methodName, value);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (var go in EngineLoop.Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go.name == first) return go; continue; }
				// "/a/b" starts at a root; "a/b" at any object named a
				if ((name[0] == '/' && go.m_transform.m_parent != null) || go.name != first) continue;
				var t = go.m_transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { foreach (var go in EngineLoop.Objects()) if (go.activeInHierarchy && go.m_tag == tag) return go; return null; }
		public static GameObject[] FindGameObjectsWithTag(string tag) { var l = new List<GameObject>(); foreach (var go in EngineLoop.Objects()) if (go.activeInHierarchy && go.m_tag == tag) l.Add(go); return l.ToArray(); }

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			// Only a MeshRenderer and a collider are added, while Unity's primitives also get a
			// MeshFilter holding the built-in mesh.
			go.AddComponent<MeshRenderer>();
			switch (type)
			{
				case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
				case PrimitiveType.Capsule: go.AddComponent<CapsuleCollider>(); break;
				case PrimitiveType.Plane: case PrimitiveType.Quad: go.AddComponent<MeshCollider>(); break;
				default: go.AddComponent<BoxCollider>(); break;
			}
			return go;
		}
	}
}
