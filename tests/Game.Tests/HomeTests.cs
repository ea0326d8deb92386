using static PlayerRun;
using Xunit;

// The home base ("sim") from the program's start by the player's input (README, "The player's
// input"): the home screen and its arrival pop-ups.
public class HomeTests
{
	// the taps that close the arrival pop-ups of a first start (login bonus, today's notice)

	[Fact]
	public void HomeScreenLoads_WithItsMenuTheFleetAndThePlayerBar()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play("show", "press sim_main_ui/anc_left/tab/tab_bg", "tree sim_main_ui/anc_left/tab/grid");
			Assert.DoesNotContain("Exception", o[0]);
			Assert.Contains("sim_main_ui/anc_bottom_right/root_map/label = Map", o[1]);
			Assert.Contains("common_pl_parameter(Clone)/anc_top_left/root_prof/name = Captain", o[1]);
			Assert.Contains("root_shop [UISprite, BoxCollider, UIEventListener, ShopButton]", o[3]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	[Fact]
	public void FirstStartOfTheDay_GivesTheLoginBonus_ThenTheNotice_TheSecondStartOnlyTheNotice()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Arrival[0], "show", Arrival[1], Arrival[2], "show", Arrival[3], "show");
			Assert.Contains("login_bonus_got_window(Clone)/got_text = Gold×500", o[2]);
			Assert.Contains("gold=3500", o[2]);
			Assert.Contains("window: SystemRoot/ui_root/ui_dialog/anc_center/window_info_window(Clone)", o[5]);
			Assert.DoesNotContain("window:", o[7]);

			string[] again = run.Play(Arrival[0], "show");
			Assert.DoesNotContain("login_bonus", again[2]);
			Assert.Contains("window_info_window(Clone)", again[2]);
			Assert.Contains("gold=3500", again[2]);
		}
	}

	[Fact]
	public void ResourceShipsBringTheirStore_ThenFillAgainWithTime()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Arrival[0], Arrival[1], Arrival[2], Arrival[3],
				"press _sim_resourceship_gold_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "show",
				"press _sim_resourceship_food_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "show",
				"frames 9100", "press _sim_resourceship_gold_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "show");
			Assert.Contains("gold=4500 food=3000", o[7]);	// 3000, the login bonus 500, the store 1000
			Assert.Contains("gold=4500 food=4000", o[10]);
			Assert.Contains("gold=4550 food=4000", o[14]);	// five minutes at 600 an hour
		}
	}

	[Fact]
	public void BuildingUpgradesWithItsTimer_ShortOfGoldTheGemOfferIsDenied()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Arrival[0], Arrival[1], Arrival[2], Arrival[3],
				"press _sim_tavern_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button02", "press sim_landmark_upgrade_info_window(Clone)/upgrade_button", "show",
				"frames 1900", "press _sim_tavern_02_(Clone)", "show",
				"press _sim_resourceship_gold_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button02", "press sim_landmark_upgrade_info_window(Clone)/upgrade_button", "show",
				"back", "show");
			// its minute's timer, read within a second of its start (the second it falls in shifts with the boot's frames)
			Assert.Matches("uiHPBar02_build\\(Clone\\)/now = (1:0|59s)", o[8]);
			Assert.Contains("gold=2500", o[8]);
			Assert.Contains("SimBuildingSetUI/root/param/level_value = 2", o[11]);
			Assert.Contains("You need 2,500 more gold. Pay the rest in gems?", o[15]);
			Assert.DoesNotContain("window:", o[17]);
			Assert.Contains("gold=2500 food=3000 gem=100", o[17]);
		}
	}

	// A ship is tapped, then dragged on the water; leaving home sends its place, which the next start keeps, and a drop on
	// the island or off the fleet's water is refused.
	[Fact]
	public void AMovedShip_KeepsItsPlaceAtTheNextStart_ADropOnTheIslandOrOffTheWaterLeavesItThere()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Arrival[0], Arrival[1], Arrival[2], Arrival[3], "press SimShipScript(Clone)#1", "drag SimShipScript(Clone)#1 0 40", "show",
				"drag SimShipScript(Clone)#1 -30 -20", "press sim_main_ui/anc_bottom_right/root_map/button");
			Assert.Contains("SimShipScript(Clone)#1: from 0 0 to 0 0", o[6]);
			Assert.Contains("The ship cannot be placed here.", o[7]);
			Assert.Contains("SimShipScript(Clone)#1: from 0 0 to -30 -20", o[8]);
			Assert.Contains("GameServer: game/MoveUserShip.do res=0", o[9]);

			o = run.Play(Arrival[0], Arrival[3], "press SimShipScript(Clone)#1", "drag SimShipScript(Clone)#1 0 400", "show");
			Assert.Contains("SimShipScript(Clone)#1: from -30 -20 to -30 -20", o[4]);
			Assert.Contains("The ship cannot be placed here.", o[5]);
		}
	}

	[Fact]
	public void StaminaRecovers_ByAPotion_ThenByGems()
	{
		using (var run = new PlayerRun())
		{
			const string bar = "press common_pl_parameter(Clone)/anc_top_left/root_resource_stamina/button", buttons = "press dialog_stamina_recovery/position_node/common_button/";
			string[] o = run.Play(Arrival[0], Arrival[1], Arrival[2], Arrival[3], bar, "show", buttons + "Button03_potion", "show", bar, buttons + "Button02_cp", "show");
			Assert.Contains("Button03_potion/label = Use a potion", o[6]);
			Assert.Contains("Button02_cp/label = Use gems\\n    10", o[6]);
			Assert.Contains("gem=100 stamina=40/20", o[8]);	// the potion fills the gauge once more
			Assert.Contains("gem=90 stamina=60/20", o[11]);	// so do 10 gems
		}
	}

	[Fact]
	public void GemShopOpensFromTheBarAndTheSideTab_WithTheServersLineup()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Arrival[0], Arrival[1], Arrival[2], Arrival[3], "press common_pl_parameter(Clone)/anc_top_left/root_resource_gem/button", "tree shop_window(Clone)",
				"press shop_window(Clone)_full_window/close_button", "frames 30", "show",
				"press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_shop", "show");
			Assert.Contains("grid [UIGrid]", o[6]);
			Assert.Contains("shop_item_cell", o[6]);
			Assert.DoesNotContain("window:", o[9]);
			Assert.Contains("shop_window(Clone)_full_window/bg_root/shop_window(Clone)", o[12]);
		}
	}

	[Fact]
	public void ShipsAreBuiltUpgradedAndFinishedWithGems_AHeroBoardsABrig_ItsCannonIsUpgraded()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Arrival[0], Arrival[1], Arrival[2], Arrival[3],
				"press sim_main_ui/anc_bottom_right/root_build/button", "press select_tab_item_part(Clone)/button", "press FleetSetUI/root/set_01/root_button02", "show",
				"press ship_02_mdl(Clone)", "press FleetSetUI/root/set_01/root_button02", "press sim_ship_level_up_window_2(Clone)/upgrade_button", "press ship_02_mdl(Clone)", "show",
				"press ship_04_mdl(Clone)", "press FleetSetUI/root/set_02/root_button03", "press position/buttons/confirm", "show",
				"press ship_02_mdl(Clone)", "press FleetSetUI/root/set_01/root_button01", "press hero_part/icon/hero_icon(Clone)/button",
				"press sim_ship_info_new(Clone)_tab_menu/scroll/list/select_tab_item_part(Clone)/button", "show", "tree ship_02_mdl(Clone)",
				"press shipobj/panel/grid/obj_icon(Clone)/button", "press sim_obj_info_window(Clone)/upgrade_button", "show");
			Assert.Contains("landmark_levelup_anim(Clone)/text = Built!", o[8]);	// the frigate, for 500 gold
			Assert.Contains("gold=3000", o[8]);
			Assert.Contains("FleetSetUI/root/param/level_value = 2", o[13]);	// the brig, for 1,500
			Assert.Contains("gold=1500", o[13]);
			Assert.Matches("gem=4[0-9] ", o[17]);	// what is left of the galleon's ten minutes, at 10 seconds a gem
			Assert.Contains("hero_part/name = First mate", o[22]);
			Assert.Contains("The hero is aboard.", o[22]);
			Assert.Contains("_heropos_agt_ []", o[23]);
			Assert.Contains("    hero_", o[23]);	// the mate stands on the brig's deck
			Assert.Contains("obj_icon(Clone)/button/level/label = Lv.2/3", o[26]);	// the brig's cannon, for 300
			Assert.Contains("gold=1200", o[26]);
		}
	}

	// Every ship carries the deck cannon (part 1): in a quest battle it fires by itself once START is pressed, the
	// flagship's and the enemy's (a shell each, their hits of 1), and a ship's cannon part shows its attack, range and
	// interval, the attack higher after its upgrade.
	[Fact]
	public void TheDeckCannonFiresByItselfInABattle_ItsPartShowsAttackRangeAndInterval_TheUpgradeRaisesTheAttack()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play("press sim_main_ui/anc_bottom_right/root_map/button", "press map_symbol_icon_2d(Clone)/icon", "press quest_cell(Clone)",
				"press quest_cell(Clone)/detail/start", "press sortie_select_window(Clone)/start_button", "press window_dialog_/frame/dialog_/position/buttons/noyes_yes",
				"press sortie_helper_button_cell(Clone)", "frames 100", "press buttons/skip/button", "frames 200", "press BattleUIRoot/start_btn", "frames 45", "tree battle/fly",
				"frames 30", "show", "frames 30", "show", "frames 30", "show", "frames 30", "show");
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(o[13], "FlyObject\\(Clone\\) \\[FlyObject\\]").Count);
			Assert.Contains("battle/sprites/damage_label(Clone)/label = 1\n", string.Join("", o[15..]));

			const string Cell = "sim_obj_info_window(Clone)/cell/";
			o = run.Play(Arrival[0], Arrival[3], "press ship_02_mdl(Clone)", "press FleetSetUI/root/set_01/root_button01", "frames 30",
				"press shipobj/panel/grid/obj_icon(Clone)/button", "show", "press sim_obj_info_window(Clone)/upgrade_button",
				"press shipobj/panel/grid/obj_icon(Clone)/button", "show");
			Assert.Contains(Cell + "status_1/title = Attack\n", o[7]);
			Assert.Contains(Cell + "status_1/before = Low\n", o[7]);
			Assert.Contains(Cell + "status_2/title = Range\n", o[7]);
			Assert.Contains(Cell + "status_2/after = 300\n", o[7]);
			Assert.Contains(Cell + "status_3/title = Interval\n", o[7]);
			Assert.Contains(Cell + "status_3/after = 2 s\n", o[7]);
			Assert.Contains("GameServer: game/UpgradeUserShipObj.do res=0", o[8]);
			Assert.Contains(Cell + "status_1/before = High\n", o[10]);	// attack 15 at Lv.2
			Assert.Contains("sim_obj_info_window(Clone)/now_level = Lv.2", o[10]);
		}
	}

	// The galleon, finished, needs a design drawing for its level 3: a tap on it plays the drawing tutorial once, its
	// upgrade is refused without the drawing; the treasure box of the reef gives one, and the item box's Drawings tab
	// leads to the upgrade, which takes the drawing and the gold.
	[Fact]
	public void TheGalleonsNextLevelNeedsADrawing_TheTutorialPlaysOnce_TheUpgradeIsRefusedWithoutIt_TheDrawingTabsUpgradePaysIt()
	{
		using (var run = new PlayerRun())
		{
			const string Window = "sim_ship_level_up_window_2(Clone)/";
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << 22 | 1L << 24 | 1L << (int)TutorialIngameDef.SIM_ShipDesignDrawing)),
				Arrival[0], Arrival[1], Arrival[2], Arrival[3],
				"press ship_04_mdl(Clone)", "press FleetSetUI/root/set_02/root_button03", "press position/buttons/confirm", "press ship_04_mdl(Clone)", "show", "tree tutorial_focus_circle",
				"press tap", "press FleetSetUI/root/set_01/root_button02", "show", "press " + Window + "upgrade_button", "show", "press ship_04_mdl(Clone)", "show",
				// quest 101 won, then the reef's treasure box
				"press sim_main_ui/anc_bottom_right/root_map/button", "press map_symbol_icon_2d(Clone)/icon", "press quest_cell(Clone)",
				"press quest_cell(Clone)/detail/start", "press sortie_select_window(Clone)/start_button", "press window_dialog_/frame/dialog_/position/buttons/noyes_yes",
				"press sortie_helper_button_cell(Clone)", "frames 100", "press buttons/skip/button", "frames 200", "press BattleUIRoot/start_btn", "frames 1800",
				"press result_window/next", "press result_window/next", "press result_friend/cancel", "frames 200", "press buttons/skip/button", "frames 200",
				"press questclear_animation/wall", "frames 100", "press questclear_ship_window(Clone)/root/button", "frames 200",
				"press map_treasure_icon_2d(Clone)/treasure/button", "frames 200", "show", "press window_dialog_/frame/dialog_/position/buttons/confirm", "frames 100",
				"press questclear_landmark_window(Clone)/root/button", "frames 100", "press MapUIRoot/anc_bottom_right/sim_button",
				// the gold ship's store makes up the 4,500 gold
				"press _sim_resourceship_gold_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03",
				"press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_item_box", "press item_box_list(Clone)/tabs3/tab3", "show",
				"press item_box_cell(Clone)/buttons/use", "show", "press " + Window + "upgrade_button", "show",
				"press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_item_box", "press item_box_list(Clone)/tabs3/tab3", "show");
			Assert.Contains("text_box/label = [282828]Design drawings unlock new ships.[-]", o[9]);
			Assert.Contains("FleetSetUI/root/set_01/root_button02/drawing/cost = [FF0000]0/1[-]", o[9]);
			Assert.Contains("tutorial_focus_circle [", o[10]);
			Assert.Contains("GameServer: game/NotifyIngameTutorial.do res=0", o[11]);
			Assert.Contains(Window + "upgrade_button/gold = 4,500 gold", o[13]);
			Assert.Contains(Window + "upgrade_button/drawing/cost =    0/1", o[13]);
			Assert.Contains(Window + "marine/label = Where to get", o[13]);
			Assert.Contains(Window + "marine/area/title = Coral Sea", o[13]);
			Assert.Contains("Not enough design drawings.", o[15]);
			Assert.DoesNotContain("UpgradeUserShip.do", o[14]);
			Assert.Contains("gold=3500", o[15]);
			Assert.Contains("FleetSetUI/root/set_01/root_button02/drawing/cost = [FF0000]0/1[-]", o[17]);
			Assert.DoesNotContain("text_box/label", o[17]);	// the tutorial plays once

			Assert.Contains("Galleon Drawingx1", o[42]);
			Assert.Contains("item_box_cell(Clone)/name = Galleon Drawing", o[53]);
			Assert.Contains("item_box_cell(Clone)/num = Owned: 1/1", o[53]);
			Assert.Contains("item_box_cell(Clone)/buttons/use/label = Upgrade", o[53]);
			Assert.Contains(Window + "upgrade_button/drawing/cost =    1/1", o[55]);
			Assert.Contains("GameServer: game/UpgradeUserShip.do res=0", o[56]);
			Assert.Contains("gold=700", o[57]);	// 5,200 less 4,500
			Assert.Contains("item_box_list(Clone)/tabs3/tab3 = on", o[61]);
			Assert.DoesNotContain("Galleon Drawing", o[61]);	// the drawing is spent
		}
	}

	[Fact]
	public void MailBadgeShowsWhilePresentsAreUnread_TheEmptiedBoxClearsIt()
	{
		using (var run = new PlayerRun())
		{
			const string Dialog = "press window_dialog_/frame/dialog_/position/buttons/";
			// the home's own mail button (beside the tab's) opens the box; all is received, the notice deleted
			string[] o = run.Play(Arrival[0], Arrival[1], Arrival[2], Arrival[3], "show", "press sim_main_ui/anc_top_right/root_mail/button",
				"press present_box_list(Clone)/all_receive", Dialog + "noyes_yes", "press present_cell(Clone)/open", Dialog + "noyes_no",
				"press present_box_list(Clone)_full_window/close_button", "show");
			Assert.Contains("sim_main_ui/anc_top_right/root_mail/badge/label = NEW", o[5]);
			Assert.Contains("sim_main_ui/anc_left/tab/grid/root_mailbox/badge/label = NEW", o[5]);
			Assert.DoesNotContain("root_mail/badge", o[12]);
			Assert.DoesNotContain("root_mailbox/badge", o[12]);
			Assert.Contains("sim_main_ui/anc_bottom_right/root_mission/badge/label = NEW", o[12]);	// the daily login's reward still waits
		}
	}

	[Fact]
	public void SortieStaminaComesBackWithTime_ThePlayerBarShowsTheTimeToFull()
	{
		using (var run = new PlayerRun())
		{
			// a won sortie of 5 stamina (QuestTests), back on the map, five minutes there, then home
			string[] o = run.Play("press sim_main_ui/anc_bottom_right/root_map/button", "press map_symbol_icon_2d(Clone)/icon", "press quest_cell(Clone)",
				"press quest_cell(Clone)/detail/start", "press sortie_select_window(Clone)/start_button", "press window_dialog_/frame/dialog_/position/buttons/noyes_yes",
				"press sortie_helper_button_cell(Clone)", "frames 100", "press buttons/skip/button", "frames 200", "press BattleUIRoot/start_btn", "frames 1800",
				"press result_window/next", "press result_window/next", "press result_friend/request", "press window_dialog_/frame/dialog_/position/buttons/confirm",
				"frames 100", "press buttons/skip/button", "frames 200", "press questclear_animation/wall", "frames 100", "press questclear_ship_window(Clone)/root/button",
				"frames 200", "show", "frames 9000", "press MapUIRoot/anc_bottom_right/sim_button", "show");
			Assert.Contains("root_resource_stamina/txt = 15", o[24]);
			Assert.Matches("root_resource_stamina/sub/remain = 2[34]:[0-5][0-9]", o[24]);	// 5 points at 5 minutes, begun a minute or two ago
			Assert.Contains("scene: sim", o[27]);
			Assert.Contains("root_resource_stamina/txt = 16", o[27]);
			Assert.Matches("root_resource_stamina/sub/remain = 1[89]:[0-5][0-9]", o[27]);
			Assert.Contains("stamina=16/20", o[27]);
		}
	}
}
