using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The formation editor (EditMain) in the editor build (README, "Developer tools"): the host built
// with -c Editor, started in a working folder of its own laid out as the tool's paths need it, so
// that what it writes stays there and the project's stored tables are read, not written.
public class EditorTests
{
	const string UI = "SystemRoot/ui_root/ui_main/anc_center/edit_main_ui_root";

	[Fact]
	public void EditorStart_SavesAChangedFormation()
	{
		string assets = UnityEngine.Application.dataPath;
		string stored = File.ReadAllText(Path.Combine(assets, "Download/Data/GameConst/formation_debug_data.txt"));
		string w = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N")), cwd = Path.Combine(w, "game/client/edit");
		try
		{
			// the debug data, a ship placed where the finger lands on the sea, saved; the end of the input is the editor's stop
			string o = RunEditor(w, $"gui DEBUG DATA\npress SystemRoot/edit/main_camera\npress placement_part(Clone)\npress {UI}/buttons/save\nshow\n");
			Assert.Contains("GameServer: game/GetFormationTeamList.do res=0", o);
			Assert.Contains("player_one_shipをセーブしました", o);
			// the formation now holds two ships, in the working folder's copy only
			Assert.Contains(",player_one_ship,0,0,0,2,", File.ReadAllText(Path.Combine(cwd, "Assets/Download/Data/GameConst/formation_debug_data.txt")));
			Assert.Contains("player_one_ship", File.ReadAllText(Path.Combine(cwd, "Assets/Editor/Convert/Source/ship_formation_debug_data.cs")));
			Assert.Equal(stored, File.ReadAllText(Path.Combine(assets, "Download/Data/GameConst/formation_debug_data.txt")));
		}
		finally { try { Directory.Delete(w, true); } catch (IOException) { } }
	}

	// The 4th formation made ATK, then the 1st deleted: ATK follows its formation down the list, and BATTLE fights.
	[Fact]
	public void EditorStart_DeletesAFormationBeforeTheAttackerAndStillFights()
	{
		string w = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
		try
		{
			string next = $"press {UI}/buttons/next\n", prev = $"press {UI}/buttons/prev\n";
			string o = RunEditor(w, "gui DEBUG DATA\n" + next + next + next + $"press {UI}/buttons/atk\n" + prev + prev + prev
				+ $"press {UI}/buttons/delete\npress {UI}/dialog/ok\npress {UI}/buttons/battle\nframes 300\nshow\n");
			Assert.Contains("scene: battle", o);
		}
		finally { try { Directory.Delete(w, true); } catch (IOException) { } }
	}

	// Builds the host with -c Editor, runs it in the folder w laid out as the tool's paths need it
	// (working folder w/game/client/edit, a new phone) with the input typed, and returns what it printed.
	static string RunEditor(string w, string input)
	{
		string assets = UnityEngine.Application.dataPath, root = Path.GetDirectoryName(assets);
		var build = Process.Start(new ProcessStartInfo("dotnet", $"build \"{Path.Combine(root, "host/Host.csproj")}\" -c Editor --no-restore -nologo -v q -nodeReuse:false") { UseShellExecute = false });
		build.WaitForExit();
		Assert.Equal(0, build.ExitCode);

		string cwd = Path.Combine(w, "game/client/edit");
		foreach (string d in new[] { "game/tools/Convert/Tool/temp", "game/client/edit/Assets/Download/Data/GameConst", "game/client/edit/Assets/Editor/Convert/Source" })
			Directory.CreateDirectory(Path.Combine(w, d));
		var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(root, "host/bin/Editor/net10.0/Host.dll")}\" --player --port 0 --intro-progress 15 --ingame-progress {TutorialManager.INGAME_COMPLETE} --add DebugManager --add EditMain")
		{ RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = cwd };
		info.Environment["UNITY_DATA_PATH"] = assets;
		info.Environment["UNITY_PERSISTENT_DATA_PATH"] = Path.Combine(w, "phone");
		info.Environment.Remove("GAME_ROOT_URL");
		using (var p = Process.Start(info))
		{
			p.StandardInput.Write(input);
			p.StandardInput.Close();
			var output = p.StandardOutput.ReadToEndAsync();
			Assert.True(p.WaitForExit(300000));
			Assert.Equal(0, p.ExitCode);
			return output.Result;
		}
	}

	// The player build keeps the tool's check: it logs that it starts only in the editor and quits.
	[Fact]
	public void PlayerBuild_StopsTheTool()
	{
		using (var run = new PlayerRun())
		{
			run.PlayWith("--add EditMain", "show");
			Assert.Equal(0, run.ExitCode);
			Assert.Contains("Editorモード以外でツールは起動できません.", string.Join("\n", run.Errors));
		}
	}
}
