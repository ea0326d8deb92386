using System;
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
			string seen = "";
			for (int i = 0; i < frames && SceneManager.CurrentScene?.name != "sim"; i++)
			{
				EngineLoop.Step();
				string now = $"scene={SceneManager.CurrentScene?.name} commonURL={NetworkContext.commonURL} assetURL={NetworkContext.assetURL} account_id={PlayerPrefs.GetString("account_id", "")} user_id={UserDataManager.UserID}";
				if (now != seen) Console.WriteLine($"[frame {Time.frameCount}] {seen = now}");
			}
			return SceneManager.CurrentScene?.name == "sim" ? 0 : 1;
		}
	}
}
