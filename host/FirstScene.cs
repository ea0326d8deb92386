using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	// Unity's part of the start: the objects that the game's first scene holds, with the values that
	// scene gives their fields. Types are looked up by name so that the start runs whatever compiles.
	public static class FirstScene
	{
		static readonly Assembly Game = typeof(SystemRoot).Assembly;

		// The singletons that SystemRoot carries, in the order the scene lists them.
		static readonly string[] Singletons = {
			"SceneManager", "UIManager", "DataTableManager", "AssetBundleManager", "AssetBundleData",
			"Fade", "Loading", "StaticManager", "GameWork", "TutorialManager", "DramaDataManager",
			"FacebookManager", "BgmManager",
		};

		public static GameObject Create()
		{
			GameObject root = new GameObject("SystemRoot");
			root.AddComponent<SystemRoot>();
			GameObject additive = new GameObject("AdditiveScene");
			additive.transform.parent = root.transform;
			GameObject web = new GameObject("ServerWebAccess");
			web.transform.parent = root.transform;
			Add(web, "ServerWebAccessInitializer");
			foreach (string name in Singletons)
			{
				Component c = Add(root, name);
				if (name == "SceneManager" && c != null)
				{
					Set(c, "m_BootScene", "boot");
					Set(c, "m_AdditiveSceneObject", additive);
				}
			}
			return root;
		}

		public static Type Find(string name) => Game.GetType(name);

		static Component Add(GameObject go, string name)
		{
			Type t = Find(name);
			return t == null ? null : go.AddComponent(t);
		}

		static void Set(object target, string field, object value)
		{
			FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null) return;
			if (f.FieldType.IsEnum) value = Enum.Parse(f.FieldType, (string)value);
			else if (f.FieldType != typeof(string) && value is string s)
				value = Activator.CreateInstance(f.FieldType, s);
			f.SetValue(target, value);
		}

		// A static field or property of a game class, read by name (null while the class is left out).
		public static object Read(string type, string member)
		{
			Type t = Find(type);
			if (t == null) return null;
			const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = t.GetField(member, all);
			if (f != null) return f.GetValue(null);
			PropertyInfo p = t.GetProperty(member, all);
			return p?.GetValue(null);
		}
	}
}
