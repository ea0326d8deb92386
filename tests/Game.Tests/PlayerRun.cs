using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

// The program as a player starts it (README): the host in a process of its own, so that a run
// starts with none of another test's state, with the player's input on its standard input.
// Runs of one PlayerRun share the data folder (PlayerPrefs, the server stand-in's user): a second
// run is a second start on the same phone.
public sealed class PlayerRun : IDisposable
{
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
	public int ExitCode { get; private set; }
	public readonly List<string> Errors = new List<string>();
	// The folder the host starts in, when a run writes files relative to it (the game's data
	// stays the project's).
	public string WorkingDir;
	// The home scene's arrival: the day's login bonus and notices closed.
	public static readonly string[] Arrival = { "frames 200", "press login_bonus_got_window(Clone)/button",
		"press window_login_bonus_window(Clone)/frame/close", "press window_info_window(Clone)/frame/close" };

	// Starts the host with --player (and args), types the lines, and returns what each printed:
	// [0] the boot, then one entry a line. A new account starts past the intro tutorial and with
	// the in-game tutorials done but the event seas' two (22, 24), unless args name its
	// --intro-progress or --ingame-progress.
	public string[] PlayWith(string args, params string[] lines)
	{
		if (!args.Contains("--intro-progress")) args += " --intro-progress 15";
		if (!args.Contains("--ingame-progress")) args += " --ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << 22 | 1L << 24));
		var info = new ProcessStartInfo("dotnet", "\"" + typeof(Host.Program).Assembly.Location + "\" --player --port 0 " + args)
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			StandardInputEncoding = new System.Text.UTF8Encoding(false),
		};
		info.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataDir;
		info.Environment.Remove("GAME_ROOT_URL");
		if (WorkingDir != null)
		{
			info.WorkingDirectory = WorkingDir;
			info.Environment["UNITY_DATA_PATH"] = UnityEngine.Application.dataPath;
		}
		using (var p = Process.Start(info))
		{
			p.ErrorDataReceived += (s, e) => { lock (Errors) Errors.Add(e.Data); };
			p.BeginErrorReadLine();
			foreach (string line in lines) p.StandardInput.WriteLine(line);
			p.StandardInput.Close();
			var output = p.StandardOutput.ReadToEndAsync();
			if (!p.WaitForExit(300000)) { p.Kill(true); throw new TimeoutException("the host did not end"); }
			ExitCode = p.ExitCode;
			var parts = new List<string> { string.Empty };
			foreach (string line in output.Result.Split('\n'))
			{
				if (line.StartsWith("> ") && parts.Count <= lines.Length) parts.Add(string.Empty);
				else parts[parts.Count - 1] += line + "\n";
			}
			return parts.ToArray();
		}
	}

	public string[] Play(params string[] lines)
	{
		return PlayWith(string.Empty, lines);
	}

	public void Dispose()
	{
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
