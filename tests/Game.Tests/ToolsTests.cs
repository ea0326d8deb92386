using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The developer tools from the program's start by the player's input (README, "Developer
// tools"): the debug menu of a development build, the battle test launcher, the tool scenes and
// the SDK hooks.
public class ToolsTests
{
	const string DebugBuild = "--add DebugManager --add DebugLogView";

	[Fact]
	public void DebugMenu_OpensItsPages_AndTheSimPageAddsAFriendAndAShipOnTheServer()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith(DebugBuild, "gui Debug", "show", "gui SIM", "gui ADD FRIEND", "gui ADD SHIP",
				"gui Back", "gui SYSTEM", "gui SPEED", "show", "gui Back", "gui LOG", "show");
			Assert.Contains("gui: TUTORIAL", o[2]);
			Assert.Contains("GameServer: dbg/DbgDummyFriend.do res=0", o[4]);
			Assert.Contains("GameServer: dbg/DbgUserShip.do res=0", o[5]);
			Assert.Contains("gui: SPEED x2", o[9]);
			Assert.Contains("gui: ------- Log[ Log ] -------", o[12]);
			Assert.DoesNotContain("Exception", string.Join("", o, 0, 12));
		}
	}

	// In-game tests of the game's own that rest on the server's debug requests: a debug account,
	// heroes and ships added (several at once), user data columns set and gems added.
	[Theory]
	[InlineData("CharaDataAddtionSampleTest")]
	[InlineData("ResourceUpdateSampleTest")]
	public void InGameTestOnTheDebugRequestsPasses(string test)
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--add " + test);
			Assert.Contains("GameServer: dbg/DbgRegistAccount.do res=0", o[0]);
			Assert.Contains("in-game test Success", o[0]);
			Assert.Equal(0, run.ExitCode);
		}
	}

	[Fact]
	public void BattleTestLauncher_FromTheSimDebugPage_ListsThePlayerAndEnemyFormations()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith(DebugBuild, "gui Debug", "gui SIM", "gui BACK", "frames 100", "show");
			Assert.Contains("scene: title", o[5]);
			Assert.Contains("gui: player_one_ship", o[5]);
			Assert.Contains("gui: enemy_one_ship", o[5]);
		}
	}

	[Fact]
	public void ModelViewerAndArtChecks_RunTheirStepsOnPlaceholderModels()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--add ModelViewerMain", "gui SHOW_MDL_LIST", "gui Night", "show", "gui Back", "frames 60", "show");
			Assert.Contains("gui: MDL_LIST", o[3]);
			Assert.Contains("scene: boot", o[6]);
			Assert.DoesNotContain("Exception", string.Join("", o));

			o = run.PlayWith("--add GachaCheck --add MonsterCheck2", "gui Fire", "frames 40", "gui Buf", "frames 60", "tree");
			Assert.Contains("chara(Clone)", o[5]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	[Fact]
	public void TutorialJSONDumper_PlaysTheTutorialRequestsOnAFreshAccount_AndWritesTheEndOfTutorialCsv()
	{
		// the folders the dumper writes to, as the code names them from the working folder
		string csv = Path.GetFullPath("../../tools/Convert/Tool/csv");
		Directory.CreateDirectory(csv);
		File.Delete(Path.Combine(csv, "tutorial_end_param_data.csv"));
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--add TutorialJSONDumper");
			Assert.Contains("GameServer: dbg/DbgInitAccount.do res=0", o[0]);
			Assert.Contains("in-game test Success", o[0]);
			Assert.Equal(0, run.ExitCode);
			// free gems, gold (less the mother ship's upgrade), food, level, exp, the caps and the
			// friend limit of the fresh account
			Assert.Matches("^100,[0-9]+,3000,1,0,10000,10000,50,200,20,$", File.ReadAllLines(Path.Combine(csv, "tutorial_end_param_data.csv"))[0]);
		}
	}

	[Fact]
	public void CampaignUrlTheAppIsOpenedWith_GivesItsRewardOnceHome()
	{
		using (var run = new PlayerRun())
		{
			Directory.CreateDirectory(run.DataDir);
			File.WriteAllText(Path.Combine(run.DataDir, "launch_url.txt"), "sen-no-kaizoku.tw.atom://reward?campaign=1");
			string[] o = run.Play("frames 200", "press login_bonus_got_window(Clone)/button",
				"press window_login_bonus_window(Clone)/frame/close", "press window_info_window(Clone)/frame/close", "frames 60", "show");
			Assert.Contains("GameServer: atom/AtomReward.do res=0", string.Join("", o));
			Assert.Contains("Your campaign reward has been received.", o[6]);
			Assert.Contains("gem=110", o[6]);
		}
	}
}

// The battle test launcher ("title") starts a battle from its debug formations through the game's
// battle code and gets it back when the battle is over. The battle runs on the battle test's data
// (tests/Game.Tests/BattleData), the formations' placement on a ship of that data.
public class ToolsBattleTests : IDisposable
{
	static readonly string s_tests = Path.Combine(Application.dataPath, "..", "tests", "Game.Tests");
	readonly List<string> m_errors = new List<string>();
	readonly string m_download_dir = ABD.GetFileLoadPath() + TextFiles.ROOT;
	readonly bool m_made_download_dir;

	public ToolsBattleTests()
	{
		EngineLoop.Reset();
		Application.RegisterLogCallback((msg, trace, type) => { if (type == LogType.Exception || type == LogType.Error) m_errors.Add(msg + trace); });
		UnityEngine.Random.seed = 1;
		m_made_download_dir = !Directory.Exists(m_download_dir);
		Directory.CreateDirectory(m_download_dir);
		// what the download leaves: the client's tables and models, the battle test's data over them
		Downloaded.AddBundles(Path.Combine(Application.dataPath, "Download"), "Assets/Download/");
		Downloaded.AddBundles(Path.Combine(s_tests, "BattleData"), "Assets/Download/");
		Downloaded.AddBundles(Path.Combine(s_tests, "ToolsData"), "Assets/Download/");
		var response = new GameGetBaseDataResponse();
		var parse = response.ParseResponse(new ServerSimpleJSON(File.ReadAllText(Path.Combine(s_tests, "BattleData", "basedata.json")), false).parse());
		while (parse.MoveNext()) { }
		BaseDataManager.SetBaseData(response.basedata);
		UserDataManager.SetUserData(new UserData { param = new SvUserParam() }, false);
		// the first scene past the boot and the common load; the debug menu's jump to the launcher
		Host.FirstScene.Create("none", false).GetComponent<AssetBundleData>().IsComplete = true;
		DataTableManager.Instance.gameObject.AddComponent<BtlTblLoad>();
		EngineLoop.Step();
		SceneManager.ChangeScene("title", SceneManager.Type.Object, false, true, true, true, true, true);
	}

	public void Dispose()
	{
		Title.s_btl_start_data = null;
		EngineLoop.Reset();
		ABD.Clear();
		if (m_made_download_dir && Directory.Exists(m_download_dir) && Directory.GetFileSystemEntries(m_download_dir).Length == 0) Directory.Delete(m_download_dir);
	}

	[Fact]
	public void BattleStartFromTheLauncher_RunsTheChosenFormationsToTheResult_AndComesBack()
	{
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.GuiCaptions.Contains("enemy_one_ship"), 300));
		Assert.Equal("", Host.Commands.Gui("enemy_one_ship"));
		Assert.Equal("", Host.Commands.Gui("Battle Start"));
		Assert.True(EngineLoop.RunUntil(() => BtlMain.GetBtlMain() != null && BtlMain.GetBtlMain().m_mode == BATTLE_MODE.QUEST_BATTLE_WAIT, 300));
		BtlMain main = BtlMain.GetBtlMain();
		Assert.Equal(BATTLE_ID.TEST, main.m_start_data.battle_id);
		Assert.Equal(10010000, main.GetShip(1, 0).m_ship_id);

		BtlUI.Instance.m_start_btn.onClick(BtlUI.Instance.m_start_btn.gameObject);
		Assert.True(EngineLoop.RunUntil(() => main.m_mode >= BATTLE_MODE.RESULT, 3000), "mode " + main.m_mode);
		Assert.True(main.m_game_param.m_is_end);
		Assert.True(m_errors.Count == 0, string.Join("\n", m_errors));
		main.m_ui_result.m_next_button.onClick(main.m_ui_result.gameObject);
		Assert.True(EngineLoop.RunUntil(() => SceneManager.CurrentScene.name == "title" && SceneManager.IsDone, 300));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.GuiCaptions.Contains("Battle Start"), 300));
	}
}
