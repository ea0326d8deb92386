// Stands in for the Unity engine: Object (identity, Unity's null for destroyed objects, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_id = Interlocked.Increment(ref s_nextId);
		internal bool m_destroyed;
		string m_name = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string v) { m_name = v ?? ""; }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && IsNull(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			var go = obj as GameObject ?? (obj as Component)?.m_go;
			if (go != null && !go.m_inScene) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			var go = obj as GameObject ?? (obj as Component)?.m_go;
			if (go != null && !go.m_inScene && !allowDestroyingAssets) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			EngineLoop.DestroyNow(obj);
		}
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which keeps the target from being destroyed
		/// when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type) { foreach (var o in EngineLoop.FindObjects(type, true)) return o; return null; }
		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindObjects(type, false).ToArray(); }
		public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var c = Clone(original, null);
			Transform t = c is GameObject g ? g.transform : c is Component k ? k.transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return c;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		// memberwise copy for plain assets (materials, textures, ...)
		internal virtual Object CloneAsset() { var c = (Object)MemberwiseClone(); c.m_id = Interlocked.Increment(ref s_nextId); return c; }

		static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var a = original.CloneAsset(); a.name = original.name + "(Clone)"; return a; }
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var kv in map) if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map);
			root.transform.m_parent = null;	// a copy of a child is a root, as in Unity
			EngineLoop.Enter(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { m_activeSelf = src.m_activeSelf, tag = src.tag, layer = src.layer };
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_lp = st.m_lp; t.m_lr = st.m_lr; t.m_ls = st.m_ls;
			foreach (var c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var n = go.AttachNew(c.GetType());
				if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
				map[c] = n;
			}
			foreach (var ch in st.m_children) if (!ch.m_destroyed) CloneTree(ch.gameObject, map).transform.AttachTo(t);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();
		static readonly object Skip = new object();

		// the fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized];
		// the engine's own components keep all their state
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			lock (s_fields)
			{
				if (s_fields.TryGetValue(type, out var list)) return list;
				list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized || f.IsLiteral || f.IsInitOnly) continue;
						if (engine) { list.Add(f); continue; }
						Type ft = f.FieldType;
						if (ft.IsInterface || ft == typeof(object) || typeof(Delegate).IsAssignableFrom(ft)) continue;
						if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
					}
				}
				s_fields[type] = list;
				return list;
			}
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(src.GetType()))
			{
				object v = CopyValue(f.GetValue(src), map, 0, src.GetType().Assembly == typeof(Object).Assembly);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool engine)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 7 || v is Delegate) return engine ? v : Skip;
			if (v is Array a)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, depth + 1, engine); r.SetValue(e == Skip ? null : e, i); }
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { var c = CopyValue(e, map, depth + 1, engine); r.Add(c == Skip ? null : c); }
				return r;
			}
			if ((t.Namespace ?? "").StartsWith("System") || !t.IsDefined(typeof(SerializableAttribute), false)) return engine ? v : Skip;
			var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (var f in SerializedFields(t))
			{
				var c = CopyValue(f.GetValue(v), map, depth + 1, engine);
				if (c != Skip) f.SetValue(n, c);
			}
			return n;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type t) { return (ScriptableObject)Activator.CreateInstance(t, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
