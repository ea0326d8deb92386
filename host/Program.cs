using System;
using UnityEngine;

namespace Host
{
	// The program's start: starts the game-server stand-in (unless GAME_ROOT_URL names a server),
	// creates the first scene's objects, runs frames and prints what the boot flow reaches.
	// Usage: Host [--frames N] [--port P] [--player]; --player answers the boot dialogs as a player would.
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = 20000, port = 8765;
			bool player = Array.IndexOf(args, "--player") >= 0;
			for (int i = 0; i < args.Length - 1; i++)
			{
				if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
			}
			GameServer server = null;
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_ROOT_URL")))
			{
				server = new GameServer(port);
				server.Start();
				Environment.SetEnvironmentVariable("GAME_ROOT_URL", server.RootUrl);
				Console.WriteLine($"game-server stand-in at {server.RootUrl}");
			}
			FirstScene.Create();
			string seen = "";
			for (int i = 0; i < frames && SceneManager.CurrentScene?.name != "sim"; i++)
			{
				EngineLoop.Step();
				string pressed = player ? Player.PressDialog() : null;
				if (pressed != null) Console.WriteLine($"[frame {Time.frameCount}] pressed {pressed}");
				string now = $"scene={SceneManager.CurrentScene?.name} commonURL={NetworkContext.commonURL} assetURL={NetworkContext.assetURL} account_id={PlayerPrefs.GetString("account_id", "")} user_id={UserDataManager.UserID} base_data={BaseDataManager.IsValidBaseData()}";
				if (now != seen) Console.WriteLine($"[frame {Time.frameCount}] {seen = now}");
			}
			server?.Stop();
			return SceneManager.CurrentScene?.name == "sim" ? 0 : 1;
		}
	}
}
