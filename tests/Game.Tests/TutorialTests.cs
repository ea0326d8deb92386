using Xunit;

// The tutorials from the program's start by the player's input (README, "The player's input"):
// a new account's intro tutorial, its opening and name input; an in-game tutorial.
public class TutorialTests
{
	const string Buttons = "press window_dialog_/frame/dialog_/position/buttons/";
	const string NameWindow = "user_name_input_window(Clone)";
	const string Tap = "press tap", Focus = "press tutorial_focus_circle/circle";

	[Fact]
	public void ANewAccountPlaysTheWholeIntro_TwoQuests_TheHomePort_TheOpeningAndTheName_ToHome()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--intro-progress 0",
				// the transfer question, the tutorial download
				"show", Buttons + "yesno_no", Buttons + "confirm", "frames 100", "show",
				// the first quest's battle (its picture guide closed), its lesson: the stop, the second ship as the cannon's target, the first mate's
				// skill from his button and the skill button, the captain's skill ready; won, and its episode's end
				Tap, "frames 100", "show", "press tutorial_explanation/close_button", "show", Tap, Focus, "frames 100", "show", Tap, "show", Tap, Focus, "frames 100", "show",
				Tap, Focus, "show", Tap, Focus, "show", "frames 60", "show", Tap, "frames 600", "show", Tap, Focus, "press result_window/next", "frames 100", "show", Tap, "frames 100", "show",
				// the map: the island, its quest, the stamina, the sortie
				Tap, "frames 30", Focus, "frames 30", "show", Tap, Focus, Tap, Tap, Focus, "frames 60", Tap, Focus, "frames 100", "show",
				// the second battle, its episode's end, the won ship on the map
				Tap, "frames 100", Tap, "frames 100", Tap, "frames 100", Tap, "frames 30", Focus, "frames 300", "press result_window/next", "frames 30", "press result_window/next",
				"frames 100", Tap, "frames 100", "press questclear_animation/wall", "frames 100", "show", Tap, Focus, "frames 100", Tap, Focus, "frames 200", "show",
				// the home port: the build button, the new ship's tab, its build; the pub's icon
				Tap, "frames 30", Tap, "frames 30", Focus, "frames 30", Focus, "frames 30", Focus, "frames 30", "show", Tap, "frames 30", Focus, "frames 100", "show",
				// the pub's draw, its hero, the hero's window closed
				Focus, "frames 60", "press GachaUIRoot/direction/node/skip", "frames 100", "press hero_get_direction", "frames 30", Focus, "frames 200", "show",
				// the mother ship, its upgrade window (the guide's upgrade shuts it), the map button
				Tap, "frames 30", Focus, "frames 60", Focus, "frames 60", "show", Focus, "frames 100", "show", Tap, "frames 30", Focus, "frames 200", "show",
				// the opening skipped, an empty name refused, the name, the summary on the map, home
				"press op_skip/button", "frames 60", "type " + NameWindow + "/input", "press " + NameWindow + "/ok", "show", "type " + NameWindow + "/input Rose",
				"press " + NameWindow + "/ok", "show", Buttons + "noyes_yes", "frames 300", "show", Tap, "frames 60", Tap, "frames 100",
				"press MapUIRoot/anc_bottom_right/sim_button", "frames 200", "show",
				// home keeps what the intro's home port did: the flagship upgraded, the frigate built, none left to build
				"press ship_01_mdl(Clone)", "show", "press ship_03_mdl(Clone)", "show", "press sim_main_ui/anc_bottom_right/root_build/button");
			Assert.Equal(0, run.ExitCode);
			Assert.Contains("Do you have a saved game to bring over from another phone?", o[1]);
			Assert.Contains("narration/label = Pirates have taken the reef.", o[5]);
			Assert.Contains("tutorial_explanation/close_button/label = OK", o[8]);
			Assert.Contains("text_box/label = [282828]Pirates ahead! Tap ALL ATTACK to begin the battle.", o[10]);
			Assert.Contains("text_box/label = [282828]Your ships fire on their own. Sink the enemy fleet!", o[14]);
			Assert.Contains("text_box/label = [282828]A second pirate ship! Tap it to aim your cannon at it.", o[16]);
			Assert.Contains("text_box/label = [282828]Your first mate's skill is ready. Tap his icon.", o[20]);
			Assert.Contains("ship_command/cannon_btn/bullet_num = 9", o[20]);
			Assert.Contains("skill_info/bg/name = Second Wind", o[23]);
			Assert.Contains("text_box/label = [282828]Tap the skill button to unleash it.", o[23]);
			Assert.Contains("skill_cut_in(Clone)/anim/name = Second Wind", o[26]);
			Assert.Contains("text_box/label = [282828]Your own skill is ready too, captain.", o[28]);
			Assert.Contains("result_window/contents01/win = Victory", o[31]);
			Assert.Contains("narration/label = The reef is ours again.", o[36]);
			Assert.Contains("gold=1500", o[36]);
			Assert.Contains("text_box/label = [282828]This is the sea chart. Tap the island.", o[39]);
			Assert.Contains("text_box/label = [282828]Choose the quest.", o[44]);
			Assert.Contains("quest_cell(Clone)/title = The Pirate Captain", o[44]);
			Assert.Contains("narration/label = The chief asks for help", o[54]);
			Assert.Contains("text_box/label = [282828]You won a ship! Tap OK.", o[73]);
			Assert.Contains("questclear_ship_window(Clone)/root/name = Frigate", o[73]);
			Assert.Contains("scene: sim", o[80]);
			Assert.Contains("text_box/label = [282828]Welcome to your home port.", o[80]);
			Assert.Contains("landmark_levelup_anim(Clone)/text = Built!", o[91]);
			Assert.Contains("text_box/label = [282828]Heroes wait at the pub.", o[91]);
			Assert.Contains("scene: gacha", o[96]);
			Assert.Contains("GameServer: game/GachaTutorial.do res=0", o[97]);
			Assert.Contains("text_box/label = [282828]Upgrade your ship.", o[105]);
			Assert.Contains("sim_ship_level_up_window_2_cell(Clone)/name = Cannon", o[112]);
			Assert.Contains("text_box/label = [282828]Tap the chart to set sail again.", o[115]);
			Assert.Contains("gold=1500", o[115]);
			Assert.Contains("scene: opening", o[120]);
			Assert.Contains("op_skip/button/label = Skip", o[120]);
			Assert.Contains("scene: user_name_input", o[125]);
			Assert.DoesNotContain("window_dialog_", o[125]);
			Assert.Contains("window_dialog_/frame/dialog_/scroll/text = [282828]Call yourself Rose?", o[128]);
			Assert.Contains("GameServer: game/InputUserName.do res=0", o[129]);
			Assert.Contains("scene: map", o[131]);
			Assert.Contains("text_box/label = [282828]Well done, captain. The seas are yours to explore.", o[131]);
			Assert.Contains("user: Rose", o[131]);
			Assert.Contains("GameServer: game/NotifyTutorialPhase.do res=0", o[134]);
			Assert.Contains("scene: sim", o[138]);
			Assert.Contains("root_prof/name = Rose", o[138]);
			Assert.Contains("FleetSetUI/root/param/level_value = 2", o[140]);
			Assert.Contains("FleetSetUI/root/param/name = Frigate", o[142]);
			Assert.Contains("FleetSetUI/root/param/level_value = 1", o[142]);
			Assert.Contains("nothing active at sim_main_ui/anc_bottom_right/root_build/button", o[143]);
		}
	}

	[Fact]
	public void ANewPlayerWithASavedGameBringsItOver_TheIntroStopsAndHomeFollows()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--intro-progress 0", Buttons + "yesno_yes", "type transfer_window(Clone)/account_id 2000000001",
				"type transfer_window(Clone)/password captain2", "press transfer_window(Clone)/ok", "frames 1500", "show", Buttons + "confirm", "frames 1500", "show");
			Assert.Contains("GameServer: common/AccountTransfer.do res=0", o[4]);
			Assert.Contains("The game needs", o[6]);	// a new phone: the data is downloaded first
			Assert.Contains("scene: sim", o[9]);
			Assert.Contains("user: Second Captain", o[9]);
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
	public void ALostQuestBattleShowsTheDefeatTutorialOnce_NotOnTheNextDefeat()
	{
		using (var run = new PlayerRun())
		{
			string[] lose = { "press map_symbol_icon_2d(Clone)/icon", "press quest_cell(Clone)", "press quest_cell(Clone)/detail/start", "press sortie_select_window(Clone)/start_button",
				Buttons + "noyes_yes", "press sortie_helper_button_cell(Clone)", "frames 100", "press buttons/skip/button", "frames 200",
				"press BattleUIRoot/start_btn", "back", "press battle_menu(Clone)/end", "show" };
			var lines = new System.Collections.Generic.List<string>(PlayerRun.Arrival) { "press sim_main_ui/anc_bottom_right/root_map/button" };
			lines.AddRange(lose);
			lines.AddRange(new[] { Tap, "press result_window/next", "press result_window/next", "press result_friend/cancel", "frames 200" });
			lines.AddRange(lose);
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << (int)TutorialIngameDef.RTS_Lose)), lines.ToArray());
			int first = PlayerRun.Arrival.Length + 1 + lose.Length, second = first + 5 + lose.Length;
			Assert.Contains("text_box/label = [282828]Defeated! Strengthen your fleet and try again.", o[first]);
			Assert.Contains("result_window/contents01/lose = Defeat", o[first]);
			Assert.Contains("GameServer: game/NotifyIngameTutorial.do res=0", o[first + 1]);
			Assert.Contains("result_window/contents01/lose = Defeat", o[second]);
			Assert.DoesNotContain("Defeated!", o[second]);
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
			Assert.Contains("op_text/text = Long ago, the seas belonged to those who sailed them.", o[9]);
			Assert.Contains("op_skip/button/label = Skip", o[9]);
			Assert.Contains("scene: sim", o[12]);
		}
	}

	// The intro's first battle's in-game test (TutorialRTS1Test), its account at that battle: it finds the
	// battle's picture guide; the tester's taps, typed after its frames, close it, fire the skill of the lesson
	// (the battle stands still for the skill's aim, and the test's own taps wait on the battle's time) and leave the result.
	[Fact]
	public void TutorialRTS1Test_FindsTheBattlesPictureGuide_AndPassesWithTheTestersTaps()
	{
		using (var run = new PlayerRun())
		{
			run.Play();
			string[] o = run.PlayWith("--intro-progress 3 --frames 900 --add TutorialRTS1Test",
				"press tutorial_explanation/close_button", "frames 900", Focus, "frames 900", "press result_window/next");
			Assert.Contains("in-game test Success", o[5]);
			Assert.Equal(0, run.ExitCode);
		}
	}
}
