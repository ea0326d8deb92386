using Xunit;

// The tutorials from the program's start by the player's input (README, "The player's input"):
// a new account's intro tutorial, its opening and name input; an in-game tutorial.
public class TutorialTests
{
	const string Buttons = "press window_dialog_/frame/dialog_/position/buttons/";
	const string NameWindow = "user_name_input_window(Clone)";

	[Fact]
	public void ANewAccountStartsTheIntro_TheFirstQuestsEpisode_ItsBattleWonByTheGuide_ThenTheMap()
	{
		using (var run = new PlayerRun())
		{
			// the tutorial download asks only for what this phone has not downloaded yet
			string[] o = run.PlayWith("--intro-progress 0", "show", Buttons + "yesno_no", Buttons + "confirm", "frames 100", "show",
				"press tap", "frames 100", "show", "press tap", "press tutorial_focus_circle/circle", "frames 300", "show",
				"press tap", "press tap", "press tutorial_focus_circle/circle", "press result_window/next", "frames 100", "show",
				"press tap", "frames 100", "show");
			Assert.Equal(0, run.ExitCode);
			Assert.Contains("Do you have a saved game to bring over from another phone?", o[1]);
			Assert.Contains("GameServer: game/NotifyTutorialPhase.do res=0", o[2]);
			Assert.Contains("scene: drama", o[5]);
			Assert.Contains("narration/label = Pirates have taken the reef.", o[5]);
			Assert.Contains("scene: battle", o[8]);
			Assert.Contains("text_box/label = [282828]Pirates ahead! Tap START to begin the battle.", o[8]);
			Assert.Contains("result_window/contents01/win = Victory", o[12]);
			Assert.Contains("narration/label = The reef is ours again.", o[18]);
			Assert.Contains("gold=1500", o[18]);
			Assert.Contains("scene: map", o[21]);
			Assert.Contains("text_box/label = [282828]This is the sea chart. Tap the island.", o[21]);
		}
	}

	[Fact]
	public void ANewPlayerWithASavedGameBringsItOver_TheIntroStopsAndHomeFollows()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--intro-progress 0", Buttons + "yesno_yes", "type transfer_window(Clone)/account_id 2000000001",
				"type transfer_window(Clone)/password captain2", "press transfer_window(Clone)/ok", "frames 1500", "show");
			Assert.Contains("GameServer: common/AccountTransfer.do res=0", o[4]);
			Assert.Contains("scene: sim", o[6]);
			Assert.Contains("user: Second Captain", o[6]);
		}
	}

	[Fact]
	public void AtTheHomePortTheGuideBuildsTheWonShip_DrawsAHeroAtThePub_AndComesBack()
	{
		using (var run = new PlayerRun())
		{
			// the build button, the new ship's tab, its build; the pub's icon (the build's guide stays,
			// hidden); the pub's draw, its hero, the hero's window closed
			const string Focus = "press tutorial_focus_circle/circle";
			string[] o = run.PlayWith("--intro-progress 10", Buttons + "confirm", "frames 100", "show", "press tap", "frames 30", "press tap", "frames 30",
				Focus, "frames 30", Focus, "frames 30", Focus, "frames 30", "show", "press tap", "frames 30", "press tutorial_focus_circle#2/circle", "frames 100", "show",
				Focus, "frames 60", "press GachaUIRoot/direction/node/skip", "frames 100", "press hero_get_direction", "frames 30", Focus, "frames 200", "show");
			Assert.Contains("scene: sim", o[3]);
			Assert.Contains("text_box/label = [282828]Welcome to your home port.", o[3]);
			Assert.Contains("landmark_levelup_anim(Clone)/text = Built!", o[14]);
			Assert.Contains("text_box/label = [282828]Heroes wait at the pub.", o[14]);
			Assert.Contains("scene: gacha", o[19]);
			Assert.Contains("GameServer: game/GachaTutorial.do res=0", o[20]);
			Assert.Contains("scene: sim", o[28]);
			Assert.Contains("text_box/label = [282828]Upgrade your ship.", o[28]);
		}
	}

	[Fact]
	public void TheOpeningIsSkipped_AnEmptyNameIsRefused_ThenTheSummaryOnTheMap_AndHomeWithTheName()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--intro-progress 11", "frames 100", "show", "press op_skip/button", "frames 60",
				"type " + NameWindow + "/input", "press " + NameWindow + "/ok", "show",
				"type " + NameWindow + "/input Rose", "press " + NameWindow + "/ok", "show", Buttons + "noyes_yes", "frames 300", "show",
				"press tap", "frames 60", "press tap", "frames 100", "press MapUIRoot/anc_bottom_right/sim_button", "frames 200", "show");
			Assert.Contains("scene: opening", o[2]);
			Assert.Contains("op_skip/button/label = Skip", o[2]);
			Assert.Contains("scene: user_name_input", o[7]);
			Assert.DoesNotContain("window_dialog_", o[7]);
			Assert.Contains("window_dialog_/frame/dialog_/scroll/text = [282828]Call yourself Rose?", o[10]);
			Assert.Contains("GameServer: game/InputUserName.do res=0", o[11]);
			// the download goes on, then the game's summary on the map
			Assert.Contains("scene: map", o[13]);
			Assert.Contains("text_box/label = [282828]Well done, captain. The seas are yours to explore.", o[13]);
			Assert.Contains("user: Rose", o[13]);
			Assert.Contains("GameServer: game/NotifyTutorialPhase.do res=0", o[16]);
			Assert.Contains("scene: sim", o[20]);
			Assert.Contains("root_prof/name = Rose", o[20]);
		}
	}

	[Fact]
	public void AtHomeTheResourceTutorialRunsWhileItsBitIsUnset_ThenNeverAgain()
	{
		using (var run = new PlayerRun())
		{
			// the first start: the tutorial leads to the gold ship's store, instead of the day's pop-ups
			string[] o = run.PlayWith("--ingame-progress 0", "frames 200", "show", "press tap", "press tutorial_focus_circle/circle", "show");
			Assert.Contains("text_box/label = [282828]Collect the resources your port made.", o[2]);
			Assert.DoesNotContain("login_bonus", o[2]);
			Assert.Contains("GameServer: game/NotifyIngameTutorial.do res=0", o[4]);
			Assert.Contains("gold=4000", o[5]);
			Assert.DoesNotContain("Collect the resources", o[5]);

			// the second start: its bit is set
			string[] again = run.PlayWith("--ingame-progress 0", "frames 200", "show");
			Assert.DoesNotContain("Collect the resources", again[2]);
			Assert.Contains("window_login_bonus_window(Clone)", again[2]);
		}
	}

	[Fact]
	public void TheOpeningReplaysFromTheOptions_ItsSkipGoesBackHome()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play("frames 200", "press login_bonus_got_window(Clone)/button", "press window_login_bonus_window(Clone)/frame/close",
				"press window_info_window(Clone)/frame/close", "press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_option",
				"press common_tab_list(Clone)/tabs3/tab3", "press option_03(Clone)/scroll/opening", "show", "press op_skip/button", "frames 100", "show");
			Assert.Contains("scene: opening", o[9]);
			Assert.Contains("op_skip/button/label = Skip", o[9]);
			Assert.Contains("scene: sim", o[12]);
		}
	}
}
