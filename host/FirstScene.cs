using System.Reflection;
using UnityEngine;

namespace Host
{
	// Unity's part of the start: the objects that the game's first scene holds, with the values that
	// scene gives their fields. It is the first scene of a development build: it also holds the
	// tutorial debug switches (DebugTutorial, all off until the debug menu or an in-game test turns
	// them on), which the in-game tests set without a check. The debug overlay and its log view,
	// the tools and the in-game tests come with --add (DebugManager, DebugLogView, ...).
	public static class FirstScene
	{
		// bootScene: the scene SceneManager starts with; webAccess: the server access, which the game
		// registers once a process (a test that builds the scene again without it leaves it out).
		public static GameObject Create(string bootScene = "boot", bool webAccess = true)
		{
			GameObject root = new GameObject("SystemRoot");
			root.AddComponent<SystemRoot>();
			GameObject additive = new GameObject("AdditiveScene");
			additive.transform.parent = root.transform;
			if (webAccess) Child(root, "ServerWebAccess", typeof(ServerWebAccessInitializer));

			SceneManager scenes = root.AddComponent<SceneManager>();
			Set(scenes, "m_BootScene", new SceneManager.Scene(bootScene, SceneManager.Type.Object, false));
			Set(scenes, "m_AdditiveSceneObject", additive);
			root.AddComponent<UIManager>();
			root.AddComponent<DataTableManager>();
			root.AddComponent<AssetBundleManager>();
			root.AddComponent<AssetBundleData>();
			root.AddComponent<AssetBundleDownload>();
			root.AddComponent<AssetBundleLoad>();
			Child(root, "Fade", typeof(UISprite), typeof(BoxCollider), typeof(Fade));
			Child(root, "Loading", typeof(UIWidget), typeof(BoxCollider), typeof(Loading));
			root.AddComponent<StaticManager>();
			root.AddComponent<GameWork>();
			root.AddComponent<TutorialManager>();
			root.AddComponent<DramaDataManager>();
			root.AddComponent<FacebookManager>();
			root.AddComponent<FingerGestureHandler>();
			root.AddComponent<BgmManager>();
			root.AddComponent<ChatManager>();
			root.AddComponent<StaminaManager>();
			root.AddComponent<DebugTutorial>();
			// the SDK hooks: campaign rewards by URL scheme, the install tracker
			root.AddComponent<AtomManagerJack>();
			root.AddComponent<PartyTrackInitializer>();
			return root;
		}

		// A component that --add puts in the first scene, as a tool's scene holds it: the plain prefab
		// Prefabs/Tools/<name> where that scene gives the component more objects or references to
		// them (placeholders for its models), else an object of its own.
		// An in-game test's scene (Unity Test Tools) starts in the plain debug_account scene, not
		// the boot: the test's own setup gets the URLs, registers its account and then boots.
		public static GameObject Add(System.Type type)
		{
			if (IsInGameTest(type))
			{
				Set(SceneManager.Instance, "m_BootScene", new SceneManager.Scene("debug_account", SceneManager.Type.Object, false));
				EngineLoop.FixedDeltaTime = 1f / 60f;	// its frames: the test accessors ask for 60 a second (Application.targetFrameRate)
			}
			GameObject prefab = Resources.Load("Prefabs/Tools/" + type.Name) as GameObject;
			GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
			go.name = type.Name;
			if (go.GetComponent(type) == null) go.AddComponent(type);
			return go;
		}

		// The scene (Prefabs/Scenes/<name>) whose root holds a scene's main component, else null:
		// in the editor build such a tool is opened from the running game (Program).
		public static string SceneOf(System.Type type)
		{
			if (!typeof(SceneObject).IsAssignableFrom(type)) return null;
			foreach (GameObject scene in Resources.LoadAll<GameObject>("Prefabs/Scenes"))
				if (scene.GetComponent(type) != null) return scene.name;
			return null;
		}

		// A game component by its name (or full name), for --add.
		public static System.Type ComponentType(string name)
		{
			foreach (System.Type t in typeof(SystemRoot).Assembly.GetTypes())
				if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
			return null;
		}

		// An in-game test: its code or its base classes' (coroutines included) reports to IntegrationTest.
		public static bool IsInGameTest(System.Type type)
		{
			if (type == null) return false;
			var types = new System.Collections.Generic.List<System.Type>();
			for (System.Type b = type; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
			{
				types.Add(b);
				types.AddRange(b.GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public));
			}
			foreach (System.Type t in types)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
					for (int i = 0; i + 4 < il.Length; i++)
					{
						if (il[i] != 0x28) continue;	// call
						try { if (t.Module.ResolveMethod(System.BitConverter.ToInt32(il, i + 1))?.DeclaringType == typeof(IntegrationTest)) return true; }
						catch (System.ArgumentException) { }
					}
				}
			return false;
		}

		// TestNetWorkAccessor's server address, as the test scene's inspector sets it: the stand-in.
		public static void PointTestsAtServer(string authority)
		{
			foreach (TestNetWorkAccessor a in Object.FindObjectsOfType<TestNetWorkAccessor>())
				if (string.IsNullOrEmpty(a.TestTragetServerIPAddress)) a.TestTragetServerIPAddress = authority;
			// the tutorial tests' own accessor (not a TestNetWorkAccessor) has the same field
			foreach (TestNetWorkAccessor_Tutorial a in Object.FindObjectsOfType<TestNetWorkAccessor_Tutorial>())
				if (string.IsNullOrEmpty(a.TestTragetServerIPAddress)) a.TestTragetServerIPAddress = authority;
		}

		static GameObject Child(GameObject parent, string name, params System.Type[] components)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			foreach (System.Type t in components) go.AddComponent(t);
			return go;
		}

		// A serialized private field, as the scene file sets it.
		static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}
	}
}
