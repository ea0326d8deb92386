using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	// Unity's part of the player's input, one command a line (README, "The player's input"):
	// press PATH, drag PATH X Z, type PATH TEXT, gui CAPTION, back, frames N, show, tree [PATH]. After each command
	// but frames and the views, frames run until no request is waiting and no window is opening or
	// closing. Tests call the same commands.
	public static partial class Commands
	{
		public const int SettleFrames = 300;	// ten seconds of game time at most

		// Runs one command line and returns what it printed.
		public static string Run(string line)
		{
			var w = new StringWriter();
			string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = p.Length > 1 ? p[1].Trim() : string.Empty;
			switch (p.Length > 0 ? p[0] : string.Empty)
			{
				case "": case "#": break;
				case "press": w.Write(Press(arg)); Settle(); break;
				case "type":
					int sp = arg.IndexOf(' ');
					w.Write(sp < 0 ? Type(arg, string.Empty) : Type(arg.Substring(0, sp), arg.Substring(sp + 1)));
					Settle();
					break;
				case "drag":
					string[] d = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					w.Write(d.Length == 3 ? Drag(d[0], float.Parse(d[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(d[2], System.Globalization.CultureInfo.InvariantCulture)) : "drag PATH X Z\n");
					break;
				case "gui": w.Write(Gui(arg)); Settle(); break;
				case "back": EngineLoop.KeyUp(KeyCode.Escape); Settle(); break;
				case "frames": EngineLoop.Run(int.Parse(arg)); break;
				case "show": Show(w); break;
				case "tree": Tree(w, arg); break;
				default: w.WriteLine("unknown command: " + line.Trim()); break;
			}
			return w.ToString();
		}

		// Frames until nothing is waiting: requests, scene changes, fades, windows opening or closing.
		public static void Settle()
		{
			int quiet = 0;
			for (int i = 0; i < SettleFrames && quiet < 5 && !EngineLoop.QuitRequested; i++)
			{
				EngineLoop.Step();
				quiet = Busy() ? 0 : quiet + 1;
			}
		}

		static bool Busy()
		{
			if (EngineLoop.PendingIO > 0 || !SceneManager.IsDone || SceneManager.NextScene != null || DataTableManager.IsLoading() || DramaDataManager.IsLoading) return true;
			if (AssetBundleDownload.Instance != null && AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance != null && AssetBundleLoad.Instance.IsLoad) return true;
			// a download scene still finding out what to fetch, before it asks the player
			if (Object.FindObjectsOfType<DownloadMain>().Any(x => !x.isDone) && Object.FindObjectsOfType<WindowSystem>().Length == 0) return true;
			// the game server only: the chat server is asked in the background all along (ChatManager)
			ServerWebAccessManager m = ServerWebAccessManager.Instance(SERVER_TYPE.SIM);
			if (m != null && m.IsConnecting) return true;
			return Object.FindObjectsOfType<WindowSystem>().Any(x => x.IsOpening || x.IsClosing) || Object.FindObjectsOfType<UIComponentFader>().Any(f => f.IsFading);	// full windows close through a fade
		}

		// A tap on the object at PATH: NGUI's OnPress and OnClick; a world object gets the game's tap. An object
		// whose colliders are all off (a disabled button) is not hit.
		public static string Press(string path)
		{
			GameObject go = Find(path);
			if (go == null) return "nothing active at " + path + "\n";
			Collider[] colliders = go.GetComponents<Collider>();
			if (colliders.Length > 0 && colliders.All(c => !c.enabled)) return "no tap reaches " + path + ": its collider is off\n";
			if (!HasMessage(go, "OnClick"))
			{
				bool tapped = false;
				TapWorld(go, ref tapped);
				if (tapped) return string.Empty;
			}
			UICamera cam = UICamera.eventHandler;
			UICamera.currentTouch = new UICamera.MouseOrTouch { current = go };
			if (cam != null) { cam.ProcessTouch(true, false); cam.ProcessTouch(false, true); }
			else { UICamera.Notify(go, "OnPress", true); UICamera.Notify(go, "OnPress", false); UICamera.Notify(go, "OnClick", null); }
			UICamera.currentTouch = null;
			return string.Empty;
		}

		// The object at PATH; "NAME#N/rest" is the rest below the N-th active object named NAME, for lists of
		// like-named cells (in the order they were made).
		static GameObject Find(string path)
		{
			var m = System.Text.RegularExpressions.Regex.Match(path, @"^([^/#]+)#(\d+)(/.*)?$");
			if (!m.Success) return GameObject.Find(path);
			GameObject go = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == m.Groups[1].Value).ElementAtOrDefault(int.Parse(m.Groups[2].Value) - 1);
			Transform found = go == null ? null : m.Groups[3].Value == string.Empty ? go.transform : go.transform.Find(m.Groups[3].Value.Substring(1));
			return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
		}

		// A tap on a world object (building, ship, map node) as the game's own tap handler hears it.
		static partial void TapWorld(GameObject go, ref bool tapped);

		static bool HasMessage(GameObject go, string method)
		{
			return go.GetComponents<MonoBehaviour>().Any(c => c != null && c.GetType().GetMethod(method,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null);
		}

		// Text typed into the UIInput at PATH, then submitted.
		public static string Type(string path, string text)
		{
			GameObject go = Find(path);
			UIInput input = go != null ? go.GetComponentInChildren<UIInput>() : null;
			if (input == null) return "no input at " + path + "\n";
			input.value = text;
			input.Submit();
			return string.Empty;
		}

		// The OnGUI button whose caption starts with CAPTION returns true on the next pass.
		public static string Gui(string caption)
		{
			EngineLoop.GuiButton(caption);
			EngineLoop.Step();
			return EngineLoop.GuiHit ? string.Empty : "no OnGUI button \"" + caption + "\"\n";
		}

		// The scene, the open windows and dialogs, the active labels, the toggles that are on and the user's figures.
		public static void Show(System.IO.TextWriter w)
		{
			w.WriteLine("scene: " + SceneManager.CurrentScene?.name);
			foreach (WindowSystem win in Object.FindObjectsOfType<WindowSystem>())
				w.WriteLine("window: " + PathOf(win.transform) + (win.IsOpening ? " (opening)" : win.IsClosing ? " (closing)" : string.Empty));
			foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
				if (label.enabled && !string.IsNullOrEmpty(label.text))
					w.WriteLine("label: " + PathOf(label.transform) + " = " + label.text.Replace("\n", "\\n"));
			foreach (UIToggle toggle in Object.FindObjectsOfType<UIToggle>())
				if (toggle.value) w.WriteLine("toggle: " + PathOf(toggle.transform) + " = on");
			foreach (string c in EngineLoop.GuiCaptions) w.WriteLine("gui: " + c.Replace("\n", "\\n"));
			SvUserParam u = UserDataManager.IsReady ? UserDataManager.Param : null;
			if (u != null)
				w.WriteLine($"user: {u.name} level={u.level} gold={u.gold} food={u.food} gem={UserDataManager.Cp?.cp_total} stamina={u.stamina}/{u.stamina_max}");
		}

		// The active objects under PATH (all roots without one) with their components.
		public static void Tree(System.IO.TextWriter w, string path)
		{
			if (path != string.Empty)
			{
				GameObject go = Find(path);
				if (go == null) w.WriteLine("nothing active at " + path);
				else Tree(w, go.transform, 0);
				return;
			}
			var roots = new List<GameObject>();
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
				if (t.parent == null) roots.Add(t.gameObject);
			foreach (GameObject go in roots) Tree(w, go.transform, 0);
		}

		static void Tree(System.IO.TextWriter w, Transform t, int depth)
		{
			if (!t.gameObject.activeSelf) return;
			var names = t.gameObject.GetComponents<Component>().Where(c => c != null && !(c is Transform)).Select(c => c.GetType().Name);
			w.WriteLine(new string(' ', depth * 2) + t.name + " [" + string.Join(", ", names) + "]");
			foreach (Transform c in t) Tree(w, c, depth + 1);
		}

		public static string PathOf(Transform t)
		{
			string p = t.name;
			for (t = t.parent; t != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}
	}
}
