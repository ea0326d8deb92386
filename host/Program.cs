using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	// The program's start: starts the game-server stand-in (unless GAME_ROOT_URL names a server),
	// creates the first scene's objects, runs frames and prints what the boot flow reaches, then
	// reads the player's input from standard input (Commands) until its end.
	// Usage: Host [--frames N] [--port P] [--intro-progress N] [--ingame-progress BITS] [--player]
	// [--add TYPE]...; --player answers the boot dialogs as a player would; --intro-progress: where
	// a new account starts the intro tutorial (15: past it; default 0, its start); --ingame-progress:
	// the in-game tutorials a new account has done (bit n: tutorial n; default 0, none); --add puts
	// a game component in the first scene (a tool, a debug menu, an in-game test: then the run ends
	// with the test's result; one still without a result after its frames runs the input first).
	// The game's Application.Quit ends the run, with exit code 0.
	// The editor build (-c Editor) is the game as the Unity editor runs it: there a tool that is a
	// scene of its own (--add EditMain: scene "edit") is opened from the running game once it is
	// home, and the end of the input is the editor's stop (OnApplicationQuit).
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = 20000, port = 8765, intro = 0;
			long ingame = 0;
			bool player = Array.IndexOf(args, "--player") >= 0;
			var added = new List<string>();
			for (int i = 0; i < args.Length - 1; i++)
			{
				if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				if (args[i] == "--add") added.Add(args[i + 1]);
				if (args[i] == "--intro-progress") intro = int.Parse(args[i + 1]);
				if (args[i] == "--ingame-progress") ingame = long.Parse(args[i + 1]);
			}
			GameServer server = null;
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_ROOT_URL")))
			{
				server = new GameServer(port, Application.dataPath, Application.persistentDataPath) { NewUserIntroProgress = intro, NewUserIngameProgress = ingame };
				long start = GameServer.Now();	// the server in this process keeps the game's clock, which runs with the frames
				GameServer.Clock = () => start + (long)(Time.realtimeSinceStartup * 1000);
				server.Start();
				Environment.SetEnvironmentVariable("GAME_ROOT_URL", server.RootUrl);
				Console.WriteLine($"game-server stand-in at {server.RootUrl}");
			}
			FirstScene.Create();
			var scenes = new List<string>();
			foreach (string name in added)
			{
				Type t = FirstScene.ComponentType(name);
				if (t == null) { Console.WriteLine("no game component " + name); return 2; }
#if UNITY_EDITOR
				string scene = FirstScene.SceneOf(t);
				if (scene != null) { scenes.Add(scene); continue; }
#endif
				FirstScene.Add(t);
			}
			bool test = added.Any(n => FirstScene.IsInGameTest(FirstScene.ComponentType(n)));
			string seen = "";
			for (int i = 0; i < frames && !EngineLoop.QuitRequested && (test ? IntegrationTest.Results.Count == 0 : SceneManager.CurrentScene?.name != "sim" && TutorialManager.IsIntroDone); i++)
			{
				EngineLoop.Step();
				if (test) FirstScene.PointTestsAtServer(new Uri(Environment.GetEnvironmentVariable("GAME_ROOT_URL")).Authority);
				string pressed = player && !test && TutorialManager.IsIntroDone ? Player.PressDialog() : null;	// an in-game test answers the dialogs itself
				if (pressed != null) Console.WriteLine($"[frame {Time.frameCount}] pressed {pressed}");
				string now = $"scene={SceneManager.CurrentScene?.name} commonURL={NetworkContext.commonURL} assetURL={NetworkContext.assetURL} account_id={PlayerPrefs.GetString("account_id", "")} user_id={UserDataManager.UserID} base_data={BaseDataManager.IsValidBaseData()}";
				if (now != seen) Console.WriteLine($"[frame {Time.frameCount}] {seen = now}");
			}
			int code;
			if (test)
			{
				// a test still running after its frames takes the tester's input, as the editor's game view does
				// (a tap the test waits for without making it)
				string line;
				while (IntegrationTest.Results.Count == 0 && !EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
				{
					Console.WriteLine("> " + line);
					Console.Write(Commands.Run(line));
				}
				IntegrationTest.Result r = IntegrationTest.Results.FirstOrDefault();
				Console.WriteLine(r == null ? "in-game test: no result after " + frames + " frames" : $"in-game test {r.state}: {r.message}");
				code = r != null && r.state == UnityTest.TestResultState.Success ? 0 : 1;
			}
			else
			{
				code = SceneManager.CurrentScene?.name == "sim" || !TutorialManager.IsIntroDone || EngineLoop.QuitRequested ? 0 : 1;
				Commands.Settle();
				foreach (string scene in scenes)
				{
					SceneManager.ChangeScene(scene, SceneManager.Type.Object, false, false, true, true, true, true);
					EngineLoop.RunUntil(() => SceneManager.CurrentScene?.name == scene && SceneManager.IsDone, Commands.SettleFrames);
					Commands.Settle();
				}
				string line;
				while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
				{
					Console.WriteLine("> " + line);
					Console.Write(Commands.Run(line));
				}
#if UNITY_EDITOR
				// the end of the input is the editor's stop: the live behaviours hear OnApplicationQuit
				if (!EngineLoop.QuitRequested) { Application.Quit(); EngineLoop.Step(); }
#endif
			}
			server?.Stop();
			return code;
		}
	}
}
