using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// The program's start: creates the first scene's objects, runs frames and prints what the boot
	// flow reaches. Usage: Host [--frames N]; the root URL comes from GAME_ROOT_URL.
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = 3000;
			for (int i = 0; i < args.Length - 1; i++)
				if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
			FirstScene.Create();
			var seen = new Dictionary<string, string>();
			for (int i = 0; i < frames; i++)
			{
				EngineLoop.Step();
				Report(seen, "scene", FirstScene.Read("SceneManager", "CurrentScene"));
				foreach (string url in new[] { "rootURL", "assetURL", "commonURL", "chatURL" })
					Report(seen, url, FirstScene.Read("NetworkContext", url));
				Report(seen, "account_id", PlayerPrefs.GetString("account_id", ""));
				if (seen.TryGetValue("scene", out string s) && s == "sim") break;
			}
			return seen.TryGetValue("scene", out string last) && last == "sim" ? 0 : 1;
		}

		static void Report(Dictionary<string, string> seen, string what, object value)
		{
			string text = value?.ToString() ?? "";
			if (text == "" || (seen.TryGetValue(what, out string old) && old == text)) return;
			seen[what] = text;
			Console.WriteLine($"[frame {Time.frameCount}] {what}: {text}");
		}
	}
}
