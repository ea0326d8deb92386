using System.IO;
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

	// The ship ADD SHIP stores is one of the master data's: the next start goes home with it.
	[Fact]
	public void DebugMenu_AddShip_ThenTheNextStartGoesHome()
	{
		using (var run = new PlayerRun())
		{
			run.PlayWith(DebugBuild, "gui Debug", "gui SIM", "gui ADD SHIP");
			string[] o = run.Play("show");
			Assert.Contains("scene: sim", o[1]);
			Assert.DoesNotContain("Exception", o[0]);
		}
	}

	// In-game tests of the game's own that rest on the server's debug requests: a debug account,
	// heroes and ships added (several at once), user data columns set and gems added, and the
	// in-game tutorials' tests whose lesson their tool prefab names (the test scene's setting). They
	// run on a phone that holds the game's data: a start before them downloads it.
	[Theory]
	[InlineData("CharaDataAddtionSampleTest")]
	[InlineData("ResourceUpdateSampleTest")]
	[InlineData("IngameTutorial_06_sim_scout")]
	[InlineData("IngameTutorial_15_sim_defense_setting")]
	[InlineData("IngameTutorial_27_map_sortie_select_3")]
	[InlineData("IngameTutorial_28_map_resource_ship")]
	[InlineData("IngameTutorial_36_sim_scout2")]
	[InlineData("IngameTutorial_18_map_pvp")]
	public void InGameTestOnTheDebugRequestsPasses(string test)
	{
		using (var run = new PlayerRun())
		{
			run.Play();
			string[] o = run.PlayWith("--add " + test);
			Assert.Contains("GameServer: dbg/DbgRegistAccount.do res=0", o[0]);
			Assert.Contains("in-game test Success", o[0]);
			Assert.Equal(0, run.ExitCode);
		}
	}

	// The in-game crew lesson's test plays quest 108 and presses the result ten seconds after it sinks
	// the enemy, while the battle's end plays for thirty: the tester, after the sinking, ends the battle
	// from its menu (back, End), so the result is open for the test's press, and the crew lesson runs on it.
	[Fact]
	public void InGameCrewLessonTestPassesWithTheTestersEndFromTheBattleMenu()
	{
		using (var run = new PlayerRun())
		{
			run.Play();
			string[] o = run.PlayWith("--add IngameTutorial_02_rts_crewdrop --frames 1500", "back", "press battle_menu(Clone)/end", "frames 3000");
			Assert.Contains("GameServer: game/EndQuestBattle.do res=0", o[2]);
			Assert.Contains("in-game test Success", o[3]);
			Assert.Equal(0, run.ExitCode);
		}
	}

	// The training lesson, started by its in-game test (whose own presses look for another compose screen):
	// the tester picks the captain, taps the lesson's circles (the monkeys, Train), and its result's OK
	// goes home, as the lesson's end does.
	[Fact]
	public void TheTrainingLessonTrainsTheCaptainWithTheTestersTaps_AndGoesHome()
	{
		using (var run = new PlayerRun())
		{
			run.Play();
			string[] o = run.PlayWith("--add IngameTutorial_11_sim_training --frames 2000", "press dummy_cell#2/hero_icon(Clone)/button", "frames 600",
				"press tutorial_focus_circle/circle", "frames 120", "press tutorial_focus_circle/circle", "frames 180",
				"press compose_select/result/text", "show", "press compose_select/result/ok", "frames 900", "show");	// a tap on the result's text waits for the training's answer
			Assert.Contains("GameServer: game/Combine.do res=0", o[6] + o[7]);
			Assert.Contains("base/name = Captain", o[8]);
			Assert.Matches("result/text = (Training done|Great training)\n", o[8]);	// one training in ten is a great one
			Assert.Contains("scene: sim", o[11]);
		}
	}

	[Fact]
	public void BattleTestLauncher_FromTheSimDebugPage_FightsTheChosenFormations_AndComesBack()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith(DebugBuild, "gui Debug", "gui SIM", "gui BACK", "frames 100", "show", "gui enemy_one_ship", "gui Battle Start",
				"frames 100", "press BattleUIRoot/start_btn", "frames 1800", "show", "press result_window/next", "frames 100", "show");
			Assert.Contains("scene: title", o[5]);
			Assert.Contains("gui: player_one_ship", o[5]);
			Assert.Contains("gui: enemy_one_ship", o[5]);
			Assert.Contains("scene: battle", o[11]);
			Assert.Contains("result_window/contents01/", o[11]);
			Assert.Contains("scene: title", o[14]);
			Assert.Contains("gui: Battle Start", o[14]);
		}
	}

	[Fact]
	public void BattleTestLauncher_FightsAProductFormation()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith(DebugBuild, "gui Debug", "gui SIM", "gui BACK", "frames 100", "gui Product", "gui player_flagship_and_brig",
				"gui enemy_flagship", "gui Battle Start", "frames 100", "press BattleUIRoot/start_btn", "frames 1800", "show");
			Assert.Contains("scene: battle", o[12]);
			Assert.Contains("result_window/contents01/", o[12]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	// The map debug page's error test: the stand-in answers the code chosen, and resCodeList (or
	// the maintenance page) decides the dialog.
	[Theory]
	[InlineData(0, "system_window(Clone)/buttons/deny/label = Details")]
	[InlineData(1, "buttons/system/label = OK")]
	[InlineData(2, "system_window(Clone)/buttons/accept/label = Retry")]
	public void ErrorTestOfTheMapDebugPage_ShowsTheDialogTheCodeCalls(int next, string button)
	{
		using (var run = new PlayerRun())
		{
			var lines = new System.Collections.Generic.List<string> { "frames 200", "press login_bonus_got_window(Clone)/button",
				"press window_login_bonus_window(Clone)/frame/close", "press window_info_window(Clone)/frame/close",
				"press sim_main_ui/anc_bottom_right/root_map/button", "frames 60", "gui Debug", "gui MAP" };
			for (int i = 0; i < next; i++) lines.Add("gui ERROR CODE");
			lines.Add("gui ERROR TEST");
			lines.Add("show");
			string[] o = run.PlayWith(DebugBuild, lines.ToArray());
			Assert.Contains("GameServer: game/GetResCode.do res=" + new[] { 503, 1, 2 }[next], o[o.Length - 2]);
			Assert.Contains(button, o[o.Length - 1]);
		}
	}

	// QUEST SKIP of the map debug page: a quest's start clears it by a start and an end request,
	// with no sortie and no battle; its rewards are taken and the next hub's quest opens.
	[Fact]
	public void QuestSkipOfTheMapDebugPage_ClearsTheQuestWithoutABattle()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith(DebugBuild, "frames 200", "press login_bonus_got_window(Clone)/button",
				"press window_login_bonus_window(Clone)/frame/close", "press window_info_window(Clone)/frame/close",
				"press sim_main_ui/anc_bottom_right/root_map/button", "frames 60", "gui Debug", "gui MAP", "gui QUEST SKIP",
				"press map_symbol_icon_2d(Clone)/icon", "press quest_cell(Clone)", "press quest_cell(Clone)/detail/start", "frames 100", "show",
				"press map_symbol_icon_2d(Clone)#2/icon", "show");
			Assert.Contains("GameServer: game/StartQuestBattle.do res=0", o[12]);
			Assert.Contains("GameServer: game/EndQuestBattle.do res=0", o[12]);
			Assert.Contains("scene: map", o[14]);
			Assert.DoesNotContain("sortie_select_window", o[14]);
			Assert.Contains("user: Captain level=1 gold=3700 food=3100 gem=105 stamina=15/20", o[14]);
			Assert.Contains("quest_cell(Clone)/title = The Pirate Captain", o[16]);
			Assert.DoesNotContain("Exception", string.Join("", o, 1, o.Length - 1));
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

	// The dumper resets its debug account to the intro's start and replays the intro's requests and
	// its two quest battles (free in the intro); at its end it builds the won frigate, upgrades the
	// flagship and writes the CSV files two folders above its working folder, and the responses that
	// differ from the stored copies beside it, here in the run's own folders; the checker then finds
	// the stored copies as the server answers. The phone holds the game's data, as for the other in-game tests.
	[Fact]
	public void TutorialJSONDumper_ReplaysTheIntro_UpgradesTheFlagshipIntoItsCsvFiles_AndTheCheckerFindsNoDifference()
	{
		using (var run = new PlayerRun())
		{
			run.Play();
			run.WorkingDir = Path.Combine(run.DataDir, "project", "work");
			Directory.CreateDirectory(Path.Combine(run.WorkingDir, "Assets/Resources/TutorialData"));
			Directory.CreateDirectory(Path.Combine(run.DataDir, "tools/Convert/Tool/csv"));
			string o = run.PlayWith("--frames 6000 --add TutorialJSONDumper")[0];
			int reset = o.IndexOf("GameServer: dbg/DbgInitAccount.do res=0");
			Assert.True(reset > 0);
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(o[reset..], "GameServer: game/StartQuestBattle.do res=0").Count);
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(o[reset..], "GameServer: game/UpgradeUserShip.do res=0").Count);
			Assert.True(File.Exists(Path.Combine(run.DataDir, "tools/Convert/Tool/csv/tutorial_end_param_data.csv")));
			Assert.StartsWith("1,2,", File.ReadAllText(Path.Combine(run.DataDir, "tools/Convert/Tool/csv/tutorial_end_formation_data.csv")));
			o = run.PlayWith("--frames 6000 --add TutorialJSONChecker")[0];
			Assert.Contains("チュートリアルJSONに差分はありません", o);
			Assert.Contains("IntegrationTest Success: TutorialJSONChecker", o);
		}
	}

	[Fact]
	public void CampaignUrlTheAppIsOpenedWith_GivesItsRewardOnceHome()
	{
		using (var run = new PlayerRun())
		{
			Directory.CreateDirectory(run.DataDir);
			// the game's own campaign URL scheme
			string scheme = ((AtomManager)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(AtomManagerJack))).CustomScheme;
			File.WriteAllText(Path.Combine(run.DataDir, "launch_url.txt"), scheme + "://reward?campaign=1");
			string[] o = run.Play("frames 200", "press login_bonus_got_window(Clone)/button",
				"press window_login_bonus_window(Clone)/frame/close", "press window_info_window(Clone)/frame/close", "frames 60", "show");
			Assert.Contains("GameServer: atom/AtomReward.do res=0", string.Join("", o));
			Assert.Contains("Your campaign reward has been received.", o[6]);
			Assert.Contains("gem=110", o[6]);
		}
	}
}
