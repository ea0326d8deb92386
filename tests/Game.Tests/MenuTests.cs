using System.Linq;
using Xunit;

// The home menus from the program's start by the player's input (README, "The player's input"):
// present box, item box, missions, options, web pages, heroes and crews.
public class MenuTests
{
	const string Tab = "press sim_main_ui/anc_left/tab/tab_bg", Dialog = "press window_dialog_/frame/dialog_/position/buttons/";

	// Closes the arrival pop-ups (login bonus, today's notice), then types the lines; [i] is what line i printed.
	static string[] Play(PlayerRun run, params string[] lines)
	{
		string[] o = run.Play(PlayerRun.Arrival.Concat(lines).ToArray());
		Assert.DoesNotContain("Exception", string.Join("", o));
		return o.Skip(PlayerRun.Arrival.Length + 1).ToArray();
	}

	[Fact]
	public void PresentReceived_ItsPotionIsInTheItemBox_AndFillsTheStamina()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Tab, "press sim_main_ui/anc_left/tab/grid/root_mailbox", "press present_cell(Clone)/open", Dialog + "confirm", "show",
				"press present_box_list(Clone)_full_window/close_button", "press sim_main_ui/anc_left/tab/grid/root_item_box", "show",
				"press item_box_cell(Clone)/buttons/use", "show");
			Assert.Contains("present_cell(Clone)/title = New recruits", o[4]);
			Assert.DoesNotContain("Welcome aboard", o[4]);
			Assert.Contains("gold=4500", o[4]);
			Assert.Contains("item_box_cell(Clone)/name = Stamina potion", o[7]);
			Assert.Contains("item_box_cell(Clone)/num = Owned: 4", o[7]);
			Assert.Contains("item_box_cell(Clone)/num = Owned: 3", o[9]);
			Assert.Contains("stamina=40/20", o[9]);
		}
	}

	[Fact]
	public void DailyMissionReward_IsReceived_AnUnfinishedOneHasNoButton()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, "press sim_main_ui/anc_bottom_right/root_mission/button", "show", "press daily_event_cell(Clone)/complete_button", "show",
				"press daily_event_cell(Clone)/complete_button");
			Assert.Contains("daily_event_cell(Clone)/name = Daily login", o[1]);
			Assert.Contains("daily_event_cell(Clone)/name = Read the mail", o[1]);
			Assert.Contains("gold=3500", o[1]);
			Assert.Contains("Reward received.", o[3]);
			Assert.Contains("gold=4000", o[3]);
			Assert.DoesNotContain("Daily login", o[3]);
			Assert.Contains("nothing active at daily_event_cell(Clone)/complete_button", o[4]);
		}
	}

	[Fact]
	public void Options_RenameRefusesAnEmptyName_ShowsTheNewOne_AndASettingIsKeptAfterARestart()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Tab, "press sim_main_ui/anc_left/tab/grid/root_option", "press option_01(Clone)/user_name",
				"type user_name_input_window(Clone)/input  ", "press user_name_input_window(Clone)/ok", "show",
				"type user_name_input_window(Clone)/input Blackbeard", "press user_name_input_window(Clone)/ok", Dialog + "noyes_yes", "show",
				"press common_tab_list(Clone)/tabs3/tab2", "press option_02(Clone)/bgm_off", "show");
			Assert.DoesNotContain("window_dialog_", o[5]);
			Assert.Contains("common_pl_parameter(Clone)/anc_top_left/root_prof/name = Blackbeard", o[9]);
			Assert.Contains("option_01(Clone)/name = Blackbeard", o[9]);
			Assert.Contains("option_02(Clone)/bgm_off = on", o[12]);

			o = Play(run, Tab, "press sim_main_ui/anc_left/tab/grid/root_option", "press common_tab_list(Clone)/tabs3/tab2", "show");
			Assert.Contains("option_02(Clone)/bgm_off = on", o[3]);
			Assert.DoesNotContain("bgm_on = on", o[3]);
			Assert.Contains("user: Blackbeard", o[3]);
		}
	}

	[Fact]
	public void DataTransfer_AWrongPasswordIsRefused_TheRightOneRebootsAsTheOtherAccount()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Tab, "press sim_main_ui/anc_left/tab/grid/root_option", "press common_tab_list(Clone)/tabs3/tab3",
				"press option_03(Clone)/scroll/transfer_code", "type option_04(Clone)/password secret1", "type option_04(Clone)/password_confirm secret1",
				"press option_04(Clone)/ok", "show", "press window_option_04(Clone)/frame/close",
				"press option_03(Clone)/scroll/transfer", "type transfer_window(Clone)/account_id 2000000001", "type transfer_window(Clone)/password wrong!",
				"press transfer_window(Clone)/ok", "show", Dialog + "system",
				"type transfer_window(Clone)/password captain2", "press transfer_window(Clone)/ok", "frames 1500", "show");
			Assert.Contains("The transfer password is set.", o[7]);
			Assert.Contains("wrong account id or password", o[13]);
			Assert.Contains("user: Second Captain", o[18]);
			Assert.Contains("scene: sim", o[18]);
		}
	}

	[Fact]
	public void HelpPage_ShowsTheUrlFromGetUrl_AndCloses()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Tab, "press sim_main_ui/anc_left/tab/grid/root_help", "show", "press help/close", "show");
			Assert.Matches("WebViewObject: http://127.0.0.1:[0-9]+/web/help", o[1]);
			Assert.Contains("help/title = Help", o[2]);
			Assert.DoesNotContain("help/title", o[4]);
		}
	}

	// The second present brings two heroes and three crews.
	static readonly string[] Recruits = { Tab, "press sim_main_ui/anc_left/tab/grid/root_mailbox", "press present_box_list(Clone)/all_receive", Dialog + "noyes_yes",
		"press present_box_list(Clone)_full_window/close_button" };

	[Fact]
	public void HeroRoster_Sorts_ALockedHeroIsNotSold_AnotherIs_AndTheLeaderChanges()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Recruits.Concat(new[] { "press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "press sort_item(Clone)#5", "show",
				"press arrows/right", "press hero_info_part(Clone)/chara_tex", "press sim_hero_info_new(Clone)/main/lock", "press hero_info_part(Clone)/sell/button", "show",
				"press arrows/right", "press hero_info_part(Clone)/sell/button", Dialog + "confirm", Dialog + "confirm", "show",
				"press hero_list_part(Clone)_full_window/close_button", "press common_pl_parameter(Clone)/anc_top_left/root_prof",
				"press select_tab_item_part(Clone)#1/button", "show" }).ToArray()).Skip(Recruits.Length).ToArray();
			Assert.Contains("list/sort/label = By level", o[3]);
			Assert.Contains("list/count = Heroes 4/50", o[3]);
			Assert.Contains("A locked hero cannot be sold.", o[8]);
			Assert.Contains("sim_hero_info_new(Clone)/main/lock = on", o[8]);
			Assert.Contains("list/count = Heroes 3/50", o[13]);
			Assert.Contains("gold=4600", o[13]);
			Assert.Contains("GameServer: game/LockFavoriteHero.do res=0", o[11]);
			Assert.Contains("GameServer: game/SellUserHeroes.do res=0", o[11]);
			Assert.Contains("GameServer: game/SetLeader.do res=0", o[16]);
			Assert.Contains("The leader is set.", o[17]);
		}
	}

	[Fact]
	public void Crews_PutOnAHero_TakenOff_ThenDismissedForFreeGachaPoints()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Recruits.Concat(new[] { "press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "press hero_info_part(Clone)/attach/crew_slot", "press crew_icon(Clone)#2",
				"press crew/info/set", "press crew_setting(Clone)/dialog/window/ok", "show", "press crew_icon(Clone)#1",
				"press hero/info/release", "press crew_setting(Clone)/dialog/window/ok", "show",
				"press crew/sell/multi", "press crew_icon(Clone)#2", "press crew/sell/sell", Dialog + "confirm", "show" }).ToArray()).Skip(Recruits.Length).ToArray();
			Assert.Contains("crew/count = Crews 2/200", o[6]);
			Assert.Contains("hero/scroll/grid/crew_icon(Clone)/root/name = Mary", o[6]);
			Assert.Contains("crew/count = Crews 3/200", o[10]);
			Assert.Contains("food=2950", o[10]);
			Assert.Contains("Dismissed the 1-star Mary: 5 free gacha points.", o[15]);
			Assert.Contains("crew/count = Crews 2/200", o[15]);
		}
	}

	[Fact]
	public void CrewTraining_ShowsItsCost_SpendsFood_AndRaisesTheLevel()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Recruits.Concat(new[] { "press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "press hero_info_part(Clone)/attach/crew_slot",
				"press crew_icon(Clone)#2", "press crew/info/reinforce", "show", "press crew_setting(Clone)/dialog/window/ok", "frames 30", "show" }).ToArray()).Skip(Recruits.Length).ToArray();
			Assert.Contains("crew_setting(Clone)/dialog/window/ok/label = OK (200 food)", o[5]);
			Assert.Contains("GameServer: game/UpgradeUserCrew.do res=0", o[6]);
			Assert.Contains("Mary has trained.", o[8]);
			Assert.Contains("crew_icon(Clone)/root/level = Lv.2", o[8]);
			Assert.Contains("food=2800", o[8]);
		}
	}

	// The captain's talks, each played once: the meeting drama, then (at the next start) his awakening drama, which opens
	// his awakening quest; the later sailing goes from his awakening window to the quest's sortie and battle.
	[Fact]
	public void HeroTalk_TheMeetingDrama_ThenTheAwakeningOpensItsQuest_WhichSailsToBattle()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, "press sim_unit_icon(Clone)", "frames 60", "show", "press tap", "frames 60", "press tap", "frames 60", "show");
			Assert.Contains("chara_left/balloon/label = [282828]So you are the new captain.[-]", o[2]);
			Assert.Contains("GameServer: game/OpenDramaEncount.do res=0", o[5]);
			Assert.DoesNotContain("balloon", o[7]);

			o = Play(run, "press sim_unit_icon(Clone)", "frames 60", "show", "press tap", "frames 60", "press tap", "frames 60", "show", Dialog + "noyes_no",
				"press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "press hero_skill_cell(Clone)/quest", "show",
				"press sim_hero_quest_cell(Clone)#2/opened", Dialog + "noyes_yes", "frames 100", "show", "press quest_cell(Clone)#2", "press quest_cell(Clone)#2",
				"press quest_cell(Clone)#2/detail/start", "press sortie_select_window(Clone)/start_button", Dialog + "noyes_yes", "press sortie_helper_button_cell(Clone)", "frames 100", "show");
			Assert.Contains("balloon/label = [282828]A ship flying no colours was seen off the reef.[-]", o[2]);
			Assert.Contains("GameServer: game/OpenAwakeningQuest.do res=0", o[5]);
			Assert.Contains("The awakening quest has appeared in Coral Sea. Set sail now?", o[7]);
			Assert.Contains("frame/title/label = Captain's awakening", o[12]);
			Assert.Contains("sim_hero_quest_cell(Clone)/opened/label = Go", o[12]);
			Assert.Contains("scene: map", o[16]);
			Assert.Contains("quest_cell(Clone)/title = The Captain's Trial", o[16]);
			Assert.Contains("GameServer: game/StartQuestBattle.do res=0", o[22]);
			Assert.Contains("scene: battle", o[24]);
			Assert.Contains("stamina=15/20", o[24]);
		}
	}

	// The captain's awakening quest won the first time: the result names him, so its end story closes on the awakening
	// scene with his name, which a tap closes for the map.
	[Fact]
	public void AwakeningQuestWon_ItsEndStoryShowsTheAwakeningScene_ATapGoesOnToTheMap()
	{
		using (var run = new PlayerRun())
		{
			Play(run, "press sim_unit_icon(Clone)", "frames 60", "press tap", "frames 60", "press tap", "frames 60");
			string[] o = Play(run, "press sim_unit_icon(Clone)", "frames 60", "press tap", "frames 60", "press tap", "frames 60", Dialog + "noyes_yes", "frames 100",
				"press quest_cell(Clone)#2", "press quest_cell(Clone)#2", "press quest_cell(Clone)#2/detail/start", "press sortie_select_window(Clone)/start_button",
				Dialog + "noyes_yes", "press sortie_helper_button_cell(Clone)", "frames 100", "press BattleUIRoot/start_btn", "frames 1800", "press result_window/next",
				"press result_window/next", "press result_friend/cancel", "frames 200", "show", "press tap", "frames 60", "press tap", "frames 100", "show",
				"press hero_awakening", "frames 200", "show");
			Assert.Contains("GameServer: game/EndQuestBattle.do res=0", o[16]);
			Assert.Contains("balloon/label = [282828]The raiders have fled the reef.[-]", o[21]);
			Assert.Contains("hero_awakening/name = Captain", o[26]);
			Assert.DoesNotContain("hero_awakening", o[29]);
			Assert.Contains("scene: map", o[29]);
		}
	}

	// The first mate, once aboard the brig, has his awakening talk at the next start; his awakening window (the roster's
	// second hero) then holds his quest, which sails from the map.
	[Fact]
	public void FirstMatesAwakening_HisTalkOpensTheQuestOfHisWindow_WhichSailsFromTheMap()
	{
		using (var run = new PlayerRun())
		{
			Play(run, "press ship_02_mdl(Clone)", "press FleetSetUI/root/set_01/root_button01", "press hero_part/icon/hero_icon(Clone)/button",
				"press sim_ship_info_new(Clone)_tab_menu/scroll/list/select_tab_item_part(Clone)/button");
			string[] o = Play(run, "press sim_unit_icon(Clone)#2", Dialog + "noyes_no", "press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03",
				"press arrows/right", "press hero_skill_cell(Clone)/quest", "show", "press sim_hero_quest_cell(Clone)#2/opened", Dialog + "noyes_yes", "frames 100", "show",
				"press quest_cell(Clone)#2", "press quest_cell(Clone)#2", "press quest_cell(Clone)#2/detail/start", "press sortie_select_window(Clone)/start_button",
				Dialog + "noyes_yes", "press sortie_helper_button_cell(Clone)", "frames 100", "show");
			Assert.Contains("GameServer: game/OpenAwakeningQuest.do res=0", o[0]);
			Assert.Contains("frame/title/label = First mate's awakening", o[6]);
			Assert.Contains("sim_hero_quest_window(Clone)/need_level = Needs level 1", o[6]);
			Assert.Contains("sim_hero_quest_cell(Clone)/title = The First Mate's Trial", o[6]);
			Assert.Contains("sim_hero_quest_cell(Clone)/opened/label = Go", o[6]);
			Assert.Contains("quest_cell(Clone)/title = The First Mate's Trial", o[10]);
			Assert.Contains("GameServer: game/StartQuestBattle.do res=0", o[16]);
			Assert.Contains("scene: battle", o[18]);
		}
	}

	[Fact]
	public void CrewTalk_ACrewOnTheCaptainSpeaksOverHisHead_AndItsGoldIsGiven()
	{
		using (var run = new PlayerRun())
		{
			// The meeting is played first (it and the awakening come before any other talk); Mary goes aboard, the two others are dismissed
			// (a crew on no hero would start the crew tutorial at the next start).
			Play(run, new[] { "press sim_unit_icon(Clone)", "frames 60", "press tap", "frames 60", "press tap", "frames 60" }.Concat(Recruits).Concat(new[] {
				"press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "press hero_info_part(Clone)/attach/crew_slot", "press crew_icon(Clone)#2",
				"press crew/info/set", "press crew_setting(Clone)/dialog/window/ok", "press crew/sell/multi", "press crew_icon(Clone)#2", "press crew_icon(Clone)#3",
				"press crew/sell/sell", Dialog + "confirm", Dialog + "confirm" }).ToArray());
			// At the next start the captain's awakening comes before his crew's talk; its quest is left for later.
			Play(run, "press sim_unit_icon(Clone)", "frames 60", "press tap", "frames 60", "press tap", "frames 60", Dialog + "noyes_no");

			string[] o = Play(run, "press sim_unit_icon(Clone)", "frames 200", "show", "press sim_serif_balloon(Clone)", "frames 60", "show", Dialog + "confirm", "show");
			Assert.Contains("sim_serif_balloon(Clone)/label = Captain, the crew is ready. Here is a little something from the hold.", o[2]);
			Assert.Contains("GameServer: game/OpenUnitCommunication.do res=0", o[4]);
			Assert.Contains("Treasure", o[5]);
			Assert.Contains("gold=4600", o[7]);
		}
	}

	// The captain's skills: in a quest battle his lit button and the skill button fire his skill; his hero info lists
	// them, a tap shows a skill's name and text (the awakening one locked before his awakening), and a crew with a skill aboard
	// adds its bonus.
	[Fact]
	public void CaptainsSkills_InAQuestBattleHisButtonFiresHisSkill_HisInfoListsThemAndHisCrewsBonus()
	{
		using (var run = new PlayerRun())
		{
			// the battle: its heroes land, and a strong helper may win it, in their own time, so his button is tried every 15 frames
			const string Button = "BattleUIRoot/ship_selector/panel/grid/btl_hero_ship_button(Clone)";
			string[] o = Play(run, new[] { "press sim_main_ui/anc_bottom_right/root_map/button", "press map_symbol_icon_2d(Clone)/icon", "press quest_cell(Clone)",
				"press quest_cell(Clone)/detail/start", "press sortie_select_window(Clone)/start_button", Dialog + "noyes_yes", "press sortie_helper_button_cell(Clone)",
				"frames 100", "press buttons/skip/button", "frames 200", "press BattleUIRoot/start_btn" }
				.Concat(Enumerable.Repeat(new[] { "frames 15", "tree " + Button, "press " + Button, "show" }, 12).SelectMany(l => l))
				.Concat(new[] { "press BattleUIRoot/skill_play_btn", "show" }).ToArray());
			// his button lit once his skill is ready, his skill's info on its tap, its cut-in when fired (by the skill button, or by his
			// button tapped again while it aims)
			string battle = string.Join("", o);
			Assert.Contains("skill_eff [UISprite]", battle);
			Assert.Contains("BattleUIRoot/skill_info/bg/name = Captain's Rally", battle);
			Assert.Contains("BattleUIRoot/skill_info/bg/explanation = Rallies himself and wins back his strength.", battle);
			Assert.Contains("skill_cut_in(Clone)/anim/name = Captain's Rally", battle);

			// the next start: the crew Mary (Master Gunner, cannon rate +10%) put aboard, his hero info with his skills
			o = Play(run, Recruits.Concat(new[] { "press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03",
				"press hero_info_part(Clone)/attach/crew_slot", "press crew_icon(Clone)#2", "press crew/info/set", "press crew_setting(Clone)/dialog/window/ok",
				"press crew_setting(Clone)_full_window/close_button", "show", "press hero_skill_cell(Clone)/btn", "show", "press hero_skill_cell(Clone)#2/def", "show" }).ToArray());
			// his skills; the crew's HP and ATK count once, the crew bonus names the cannon bonus with its value, and his cannon rises
			Assert.Contains("attach/skills/scroll/grid/hero_skill_cell(Clone)/btn/name = Captain's Rally", o[12]);
			Assert.Contains("attach/skills/scroll/grid/hero_skill_cell(Clone)/def/name = Steady Hands", o[12]);
			Assert.Contains("param/hp/value = HP 100 (+50)\n", o[12]);
			Assert.Contains("param/atk/value = ATK 10 (+5)\n", o[12]);
			Assert.Contains("[006aff]Cannon up +10%[-][-]", o[12].Split('\n').First(l => l.Contains("attach/crew_skill/bonus/label")));
			Assert.Contains("param/skill/cannon = Cannon 10 (+", o[12]);
			Assert.Contains("attach/skills/mini/name = Captain's Rally", o[14]);
			Assert.Contains("attach/skills/mini/caption = Rallies himself and wins back his strength.", o[14]);
			Assert.Contains("attach/skills/mini/name = Steady Hands", o[16]);
			Assert.Contains("attach/skills/mini/caption = Learnt by clearing the awakening quest.", o[16]);
		}
	}

	[Fact]
	public void NoticeMail_IsDeleted_AndStaysGoneWhenTheBoxIsOpenedAgain()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Tab, "press sim_main_ui/anc_left/tab/grid/root_mailbox", "press present_cell(Clone)#3/open", "show", Dialog + "noyes_no",
				"press present_box_list(Clone)_full_window/close_button", "press sim_main_ui/anc_left/tab/grid/root_mailbox", "show");
			Assert.Contains("window_dialog_/frame/dialog_/position/buttons/noyes_no/label = Delete", o[3]);
			Assert.Contains("GameServer: game/DeletePresent.do res=0", o[4]);
			Assert.Contains("present_box_list(Clone)/count = 2 mails", o[7]);
			Assert.DoesNotContain("title = Notice", o[7]);
		}
	}
}
