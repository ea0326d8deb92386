using Xunit;

// The map, the sortie and the quest battle, played from the home screen's map button as a player
// taps through them, each answered by the server stand-in.
public class QuestTests
{
	const string Map = "press sim_main_ui/anc_bottom_right/root_map/button", Hub = "press map_symbol_icon_2d(Clone)/icon",
		Cell = "press quest_cell(Clone)", Start = "press quest_cell(Clone)/detail/start", Yes = "press window_dialog_/frame/dialog_/position/buttons/noyes_yes";
	// to the battle: the quest's opening drama plays in the drama scene on the way, skipped
	static readonly string[] Sortie = { Map, Hub, Cell, Start, "press sortie_select_window(Clone)/start_button", Yes, "press sortie_helper_button_cell(Clone)",
		"frames 100", "show", "press buttons/skip/button", "frames 200" };

	// to a sea (the lines given), then its hub's quest sailed as Sortie sails (the battle's scene shown),
	// won, and the result closed back to the sea's map
	static string[] SailAndWin(params string[] toTheSea)
	{
		return Then(Then(toTheSea, Sortie[1..9]), "press BattleUIRoot/start_btn", "frames 1800", "press result_window/next", "press result_window/next",
			"press result_friend/cancel", "frames 200");
	}

	// quest 101 sailed (its stories skipped) and won, its ship's window closed, and the reef's treasure opened,
	// which opens quest 104
	static string[] ToThe104()
	{
		return Then(Sortie, "press BattleUIRoot/start_btn", "frames 1800", "press result_window/next", "press result_window/next", "press result_friend/cancel",
			"frames 100", "press buttons/skip/button", "frames 200", "press questclear_animation/wall", "frames 100", "press questclear_ship_window(Clone)/root/button", "frames 200",
			"press map_treasure_icon_2d(Clone)/treasure/button", "frames 200", "press window_dialog_/frame/dialog_/position/buttons/confirm", "frames 100",
			"press questclear_landmark_window(Clone)/root/button", "frames 100");
	}

	static string[] Then(string[] first, params string[] more)
	{
		var all = new string[first.Length + more.Length];
		first.CopyTo(all, 0);
		more.CopyTo(all, first.Length);
		return all;
	}

	[Fact]
	public void TheOpeningStoryReadToItsEndStartsTheBattleOnce()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Then(Sortie[..8], "press tap", "frames 200", "show"));
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(string.Join("", o), "StartQuestBattle.do res=0"));
			Assert.Contains("scene: battle", o[11]);
			Assert.Contains("stamina=15/20", o[11]);
		}
	}

	[Fact]
	public void TheMapShowsItsSeasAndTheHubsNewQuestAndGoesBackHome()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Map, "show", "press MapUIRoot/anc_bottom_right/area_button", "show", "press area_jump_cell(Clone)", Hub, "show",
				"press MapUIRoot/anc_bottom_right/sim_button", "show");
			Assert.Contains("scene: map", o[2]);
			Assert.Contains("area_title/label = Coral Sea", o[2]);
			Assert.Contains("map_symbol_icon_2d(Clone)/icon/badge/num = 1", o[2]);
			Assert.Contains("area_jump_cell(Clone)/title = Coral Sea", o[4]);
			Assert.Contains("quest_cell(Clone)/title = Pirates at the Reef", o[7]);
			Assert.Contains("quest_cell(Clone)/badge/text = NEW!", o[7]);
			Assert.Contains("scene: sim", o[9]);
		}
	}

	// quest 101's item button lists its reward items in their window, which its close button closes
	[Fact]
	public void TheQuestsItemButtonListsItsRewardsAndCloses()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Map, Hub, Cell, "press quest_cell(Clone)/detail/item_info", "show", "press window_quest_item_window(Clone)/frame/close", "show");
			Assert.Contains("window_quest_item_window(Clone)/frame/title/label = Rewards", o[5]);
			Assert.Contains("quest_item_cell(Clone)/name = Stamina potion", o[5]);
			Assert.Contains("quest_item_cell(Clone)/icon/item_icon(Clone)", o[5]);
			Assert.DoesNotContain("quest_item_window", o[7]);
			Assert.Contains("quest_cell(Clone)/title = Pirates at the Reef", o[7]);
		}
	}

	[Fact]
	public void TheEventButtonListsTheEventSeasAndTheFestivalMapHasItsOwnQuests()
	{
		using (var run = new PlayerRun())
		{
			// the window plays its first-time tutorial on opening; a drama that plays is skipped
			string[] o = run.Play(Map, "press MapUIRoot/anc_bottom_right/event_button", "frames 100", "press buttons/skip/button", "frames 100", "show",
				"press event_area_regular_cell(Clone)", "frames 100", Hub, "show", "press EventMapMapUIRoot/anc_bottom_right/map_button", "frames 100", "show");
			Assert.Contains("event_area_regular_cell(Clone)/title = Gull Rock Festival", o[6]);
			// the expedition waits for its own tutorial, as the game has it
			Assert.Contains("event_area_regular_cell(Clone)/title = The Long Voyage", o[6]);
			Assert.Contains("event_area_regular_cell(Clone)/lock = After the voyage briefing", o[6]);
			Assert.Contains("scene: event_map", o[10]);
			Assert.Contains("area_title/label = Gull Rock Festival", o[10]);
			Assert.Contains("quest_cell(Clone)/title = Festival Regatta", o[10]);
			Assert.Contains("quest_cell(Clone)/kind/text = Event", o[10]);
			Assert.Contains("scene: map", o[13]);
			Assert.Contains("area_title/label = Coral Sea", o[13]);
		}
	}

	[Fact]
	public void TheFestivalsQuestWonComesBackToTheFestivalMap()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--ingame-progress " + TutorialManager.INGAME_COMPLETE, Then(SailAndWin(Map, "press MapUIRoot/anc_bottom_right/event_button",
				"frames 100", "press event_area_regular_cell(Clone)", "frames 100"), "press questclear_animation/wall", "frames 100", "show"));
			Assert.Contains("GameServer: game/EndQuestBattle.do res=0", o[15]);
			Assert.Contains("scene: event_map", o[22]);
			Assert.Contains("area_title/label = Gull Rock Festival", o[22]);
			Assert.DoesNotContain("questclear_animation", o[22]);
			Assert.DoesNotContain(run.Errors, e => e != null && e.Contains("Exception"));
		}
	}

	[Fact]
	public void TheEventsWindowListsTheTravelSea_WhoseQuestSailsToItsBattleAndBackToTheTravelMap()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--ingame-progress " + TutorialManager.INGAME_COMPLETE, Then(SailAndWin(Map, "press MapUIRoot/anc_bottom_right/event_button",
				"frames 100", "show", "press event_area_special_cell(Clone)", "frames 100"), "show"));
			Assert.Contains("event_area_special_cell(Clone)/title = The Trade Winds", o[4]);
			Assert.Contains("scene: battle", o[14]);
			Assert.Contains("scene: travel_map", o[21]);
			Assert.Contains("area_title/label = The Trade Winds", o[21]);
			Assert.DoesNotContain(run.Errors, e => e != null && e.Contains("Exception"));
		}
	}

	// a ship whose hull is its only part (the galleon) sails with the fleet and is afloat in the battle
	[Fact]
	public void AGalleonFinishedAtHomeSailsWithItsHeroBesideTheFlagship()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Then(PlayerRun.Arrival, "press ship_04_mdl(Clone)", "press FleetSetUI/root/set_02/root_button03", "press position/buttons/confirm",
				"press ship_04_mdl(Clone)", "press FleetSetUI/root/set_01/root_button01", "press hero_part/icon/hero_icon(Clone)/button",
				"press sim_ship_info_new(Clone)_tab_menu/scroll/list/select_tab_item_part(Clone)/button", "back", Map, Hub, Cell, Start, "press ship_icon(Clone)#3/button", "show",
				"press sortie_select_window(Clone)/start_button", Yes, "press sortie_helper_button_cell(Clone)", "frames 100", "press buttons/skip/button", "frames 200",
				"press BattleUIRoot/start_btn", "frames 100", "show"));
			Assert.Contains("sortie_num = 2/3", o[18]);
			Assert.Contains("scene: battle", o[27]);
			Assert.Contains("btl_hero_ship_button(Clone)/name = First mate", o[27]);
			Assert.DoesNotContain(run.Errors, e => e != null && e.Contains("Exception"));
		}
	}

	[Fact]
	public void TheSortieTakesTheFleetAndAHelperAndSpendsTheQuestsStaminaAndARetryCostsGems()
	{
		using (var run = new PlayerRun())
		{
			// then the battle menu's retry: paid in gems, the battle starts again through the continue scene
			string[] o = run.Play(Then(Sortie, "show", "press BattleUIRoot/start_btn", "frames 30", "press BattleUIRoot/end_btn", "press battle_menu(Clone)/continue",
				"show", "press window_dialog_/frame/dialog_/position/buttons/confirm", "frames 200", "show"));
			Assert.Contains("GameServer: game/ReadyQuestBattle.do res=0", o[4]);
			Assert.Contains("scene: drama", o[9]);
			Assert.Contains("narration/label = Pirates have taken the reef.", o[9]);
			Assert.Contains("GameServer: game/StartQuestBattle.do res=0", o[11]);
			Assert.Contains("scene: battle", o[12]);
			Assert.Contains("friend/label = Helper", o[12]);
			Assert.Contains("stamina=15/20", o[12]);
			Assert.Contains("window_dialog_/frame/title/label = Fight on", o[17]);
			Assert.Contains("GameServer: game/NotifyBattleRecovery.do res=0", o[18]);
			Assert.Contains("scene: battle", o[20]);
			Assert.Contains("gem=95 stamina=15/20", o[20]);
		}
	}

	[Fact]
	public void ABattleGivenUpFromItsMenuIsReportedLost_ThenTheResultAndBackToTheMapUncleared()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(Then(Sortie, "press BattleUIRoot/start_btn", "back", "press battle_menu(Clone)/end", "show", "press result_window/next",
				"press result_window/next", "press result_friend/cancel", "frames 200", Hub, "show"));
			int i = Sortie.Length;
			Assert.Contains("GameServer: game/EndQuestBattle.do res=0", o[i + 3]);
			Assert.Contains("result_window/contents01/lose = Defeat", o[i + 4]);
			Assert.Contains("scene: map", o[i + 10]);
			Assert.Contains("quest_cell(Clone)/title = Pirates at the Reef", o[i + 10]);
			Assert.DoesNotContain("quest_cell(Clone)/clear", o[i + 10]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	[Fact]
	public void AWonQuestBattleClearsTheQuestOpensTheNextAndATooDearSortieIsRefusedThenTheTreasureOpensTheNextSea()
	{
		using (var run = new PlayerRun())
		{
			// the helpers' list shown before the first (a stranger) is taken
			string[] sortie = Then(Then(Sortie[..6], "show"), Sortie[6..]);
			string[] o = run.Play(Then(sortie, "press BattleUIRoot/start_btn", "frames 1800", "show", "press result_window/next", "show", "press result_window/next", "show",
				"press result_friend/request", "press window_dialog_/frame/dialog_/position/buttons/confirm", "frames 100", "show", "press buttons/skip/button", "frames 200", "show",
				"press questclear_animation/wall", "frames 100", "show", "press questclear_ship_window(Clone)/root/button", "frames 200", Hub, "show",
				"back", "press map_symbol_icon_2d(Clone)#2/icon", "show", Cell, Start, "show",
				"press window_dialog_stamina_recovery/frame/dialog_stamina_recovery/position_node/common_button/Button01_cancel", "show",
				// the route the quest opened leads to a treasure box, whose find opens the next sea
				"press map_treasure_icon_2d(Clone)/treasure/button", "frames 200", "show", "press window_dialog_/frame/dialog_/position/buttons/confirm", "frames 100",
				"show", "press questclear_landmark_window(Clone)/root/button", "frames 100",
				"press MapUIRoot/anc_bottom/area_open_button", "frames 100", "show", "press buttons/skip/button", "frames 300", "show",
				// home, and the pub's free draw: the points the helper brought
				"press MapUIRoot/anc_bottom_right/sim_button", "frames 200", "press sim_main_ui/anc_left/tab/tab_bg", "press sim_icon(Clone)#1", "frames 120",
				"press GachaUIRoot/tab/free", "show"));
			int i = sortie.Length;
			Assert.Contains("sortie_helper_button_cell(Clone)/kind = Helper", o[7]);
			Assert.Contains("sortie_helper_button_cell(Clone)/point =     5", o[7]);
			Assert.Contains("GameServer: game/EndQuestBattle.do res=0", o[i + 2]);
			// the result: the level page, then what was got, then the helper
			Assert.Contains("result_window/contents01/win = Victory", o[i + 3]);
			Assert.Contains("result_window/contents01/exp = 60", o[i + 3]);
			Assert.Matches(@"result_window/contents01/clear_time = Cleared in \d:\d\d\n", o[i + 3]);
			Assert.Contains("contents02/items/item_icon_result(Clone)/button/normal/num = ×1", o[i + 5]);
			Assert.Contains("contents02/crews/crew_icon(Clone)/root/name = Reef Diver", o[i + 5]);
			Assert.Matches(@"result_friend/name = [A-Za-z ]+ \d+", o[i + 7]);	// one of the stand-in's other players
			Assert.Contains("GameServer: game/RequestFriend.do res=0", o[i + 8]);
			Assert.Contains("narration/label = The reef is ours again.", o[i + 11]);
			Assert.Contains("scene: map", o[i + 14]);
			Assert.Contains("questclear_animation/items/reward_0 =    200", o[i + 14]);
			Assert.Contains("gold=3700 food=3100 gem=105 stamina=15/20", o[i + 14]);
			Assert.Contains("questclear_ship_window(Clone)/root/name = Gull Frigate", o[i + 17]);
			Assert.Contains("quest_cell(Clone)/clear = CLEAR", o[i + 21]);
			// the next quest waits at the island the route opened
			Assert.Contains("quest_cell(Clone)/title = The Pirate Captain", o[i + 24]);
			Assert.Contains("window_dialog_stamina_recovery/frame/title/label = Not enough stamina", o[i + 27]);
			Assert.DoesNotContain("StartQuestBattle", o[i + 27] + o[i + 28]);
			Assert.Contains("stamina=15/20", o[i + 29]);
			Assert.Contains("GameServer: game/OpenTreasureBox.do res=0", o[i + 31]);
			Assert.Contains("gold=4200", o[i + 32]);
			Assert.Contains("questclear_landmark_window(Clone)/root/name =    Inn", o[i + 35]);
			Assert.Contains("narration/label = Beyond the reef the storms begin.", o[i + 40]);
			Assert.Contains("GameServer: game/OpenArea.do res=0", o[i + 42]);
			Assert.Contains("area_title/label = Storm Reach", o[i + 43]);
			Assert.Contains("map_symbol_icon_2d(Clone)/icon/label = Storm Gate", o[i + 43]);
			Assert.Contains("1.gacha_free(Clone)/points = Held    305", o[i + 50]);	// 300 and the helper's 5
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	// quest 106's first clear opens the Lagoon, whose 100 gold an hour the gold ship brings home with its own 600:
	// ten minutes bring 116 (a gold either way, as the clocks' seconds fall), where the ship alone brings 100
	[Fact]
	public void TheLagoonOpenedBy106SendsItsGoldHomeWithTheGoldShip()
	{
		using (var run = new PlayerRun())
		{
			const string Wall = "press questclear_animation/wall", Gold = "press _sim_resourceship_gold_01_(Clone)", Collect = "press SimBuildingSetUI/root/normal/root_button03";
			string[] o = run.Play(Then(SailAndWin(Then(SailAndWin(ToThe104()), Wall, "frames 100", "press questclear_ship_window(Clone)/root/button", "frames 100")), Wall,
				"frames 300", "press window_dialog_/frame/dialog_/position/buttons/system", "frames 200", "press MapUIRoot/anc_bottom_right/sim_button", "frames 200",
				Gold, Collect, "show", "frames 18000", Gold, Collect, "show"));
			int n = o.Length;
			Assert.Contains("gold=5500 ", o[n - 5]);
			Assert.Matches("gold=561[5-7] ", o[n - 1]);
		}
	}

	// quest 212 (Storm Reach's second, after 201) cleared: the next visit to the map briefs the long voyage, once and
	// reported, and the Events window's voyage cell then opens the expedition map
	[Fact]
	public void Quest212ClearedBriefsTheLongVoyageOnceAndItsCellOpensTheExpeditionMap()
	{
		using (var run = new PlayerRun())
		{
			const string Wall = "press questclear_animation/wall", Home = "press MapUIRoot/anc_bottom_right/sim_button";
			// quest 101 won, the reef's treasure opens Storm Reach, whose hub plays its story (skipped) and whose window is closed
			string[] toStormReach = Then(Sortie, "press BattleUIRoot/start_btn", "frames 1800", "press result_window/next", "press result_window/next",
				"press result_friend/cancel", "frames 100", "press buttons/skip/button", "frames 200", Wall, "frames 100", "press questclear_ship_window(Clone)/root/button",
				"frames 200", "press map_treasure_icon_2d(Clone)/treasure/button", "frames 200", "press window_dialog_/frame/dialog_/position/buttons/confirm", "frames 100",
				"press questclear_landmark_window(Clone)/root/button", "frames 100", "press MapUIRoot/anc_bottom/area_open_button", "frames 100", "press buttons/skip/button",
				"frames 300", Hub, "press buttons/skip/button", "frames 100", "back");
			// quests 201 and 212 sailed and won, then home and back to the map twice, and the Events window's voyage
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << 24)), Then(SailAndWin(Then(SailAndWin(toStormReach), Wall,
				"frames 100")), Wall, "frames 100", Home, Map, "show", "press tap", Home, Map, "press MapUIRoot/anc_bottom_right/event_button", "show",
				"press event_area_regular_cell(Clone)#2", "show"));
			int n = o.Length;
			Assert.Contains("text_box/label = [282828]Expeditions go on through several battles.[-]", o[n - 8]);
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(string.Join("", o), "NotifyIngameTutorial.do res=0"));
			Assert.Contains("GameServer: game/NotifyIngameTutorial.do res=0", o[n - 7]);
			Assert.Contains("event_area_regular_cell(Clone)/title = The Long Voyage", o[n - 3]);
			Assert.DoesNotContain("lock = After the voyage briefing", o[n - 3]);
			Assert.DoesNotContain("drama", o[n - 3]);
			Assert.Contains("scene: expedition_map", o[n - 1]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	// the long voyage's hub opens its sortie window with no stamina check before it, as the quest list has: three
	// voyages given up spend the stamina, and the fourth's "Not enough stamina", cancelled, leaves the sortie window
	// open and asks for no helper
	[Fact]
	public void ALongVoyageShortOfStaminaCancelledStaysInTheSortieWindow()
	{
		using (var run = new PlayerRun())
		{
			const string Wall = "press questclear_animation/wall", Sail = "press sortie_select_window(Clone)/start_button";
			string[] toTheVoyage = Then(SailAndWin(Then(SailAndWin(Then(ToThe104(), "press MapUIRoot/anc_bottom/area_open_button", "frames 100", "press buttons/skip/button",
				"frames 300", Hub, "press buttons/skip/button", "frames 100", "back")), Wall, "frames 100")), Wall, "frames 100", "press MapUIRoot/anc_bottom_right/sim_button",
				Map, "press tap", "press MapUIRoot/anc_bottom_right/event_button", "press event_area_regular_cell(Clone)#2");
			string[] givenUp = { Hub, Sail, Yes, "press sortie_helper_button_cell(Clone)", "frames 100", "press BattleUIRoot/start_btn", "back", "press battle_menu(Clone)/end",
				"press result_window/next", "press result_window/next", "press result_friend/cancel", "frames 200" };
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << 24)), Then(Then(Then(Then(toTheVoyage, givenUp), givenUp), givenUp),
				Hub, Sail, Yes, "show", "press window_dialog_stamina_recovery/frame/dialog_stamina_recovery/position_node/common_button/Button01_cancel", "show"));
			int n = o.Length;
			Assert.Contains("window_dialog_stamina_recovery/frame/title/label = Not enough stamina", o[n - 3]);
			Assert.Contains("sortie_select_window(Clone)/start_button/label = Set sail", o[n - 1]);
			Assert.DoesNotContain("sortie_helper_window", o[n - 1]);
		}
	}

	// a battle's result asks for the lessons of what it got when its items page opens: the wanted poster the
	// player holds starts the poster lesson there, once; a tap ends it (reported) and the result goes on
	[Fact]
	public void TheResultsItemsPageStartsTheWantedPosterLessonOnce()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << (int)TutorialIngameDef.RTS_WantedPoster)),
				Then(Sortie, "press BattleUIRoot/start_btn", "frames 1800", "press result_window/next", "show", "press tap", "press result_window/next", "show"));
			int i = Sortie.Length;
			Assert.Contains("result_window/contents02/", o[i + 4]);
			Assert.Contains("text_box/label = [282828]You found a wanted poster!", o[i + 4]);
			Assert.Contains("GameServer: game/NotifyIngameTutorial.do res=0", o[i + 5]);
			Assert.Contains("result_friend/", o[i + 7]);
			Assert.DoesNotContain("wanted poster", o[i + 7]);
		}
	}

	// quest 104, opened by the reef's treasure, wins a ship still to build: its window starts the scout lessons,
	// on the map (its OK, then the home port's button), at home (the build list, the new ship, its build), and
	// at the pub (its icon, the scout), each reported once
	[Fact]
	public void Quest104sWonShipLeadsTheScoutLessons_FromTheMapToTheBuildAndThePubsScout()
	{
		using (var run = new PlayerRun())
		{
			const string Focus = "press tutorial_focus_circle/circle", Tap = "press tap";
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << (int)TutorialIngameDef.MAP_Scout | 1L << (int)TutorialIngameDef.SIM_Scout
				| 1L << (int)TutorialIngameDef.SIM_Scout2)), Then(ToThe104(), Hub, "show", Cell, Start, "press sortie_select_window(Clone)/start_button", Yes, "press sortie_helper_button_cell(Clone)", "frames 200", "press BattleUIRoot/start_btn",
				"frames 1800", "press result_window/next", "press result_window/next", "press result_friend/cancel", "frames 200", "press questclear_animation/wall", "frames 100", "show",
				Tap, Focus, Focus, "frames 200", "show", Tap, "frames 30", Focus, "frames 30", Focus, "frames 30", Focus, "frames 100", "show",
				Tap, "frames 30", Focus, "frames 30", Focus, "frames 100", "show"));
			int n = o.Length;
			Assert.Contains("quest_cell(Clone)/title = The Scout's Frigate", o[n - 37]);
			Assert.Contains("questclear_ship_window(Clone)/root/name = Cannon Ship", o[n - 22]);
			Assert.Contains("text_box/label = [282828]Wanted posters bring heroes to the scout.", o[n - 22]);
			Assert.Contains("scene: sim", o[n - 17]);
			Assert.Contains("text_box/label = [282828]Visit the scout.", o[n - 17]);
			Assert.Contains("GameServer: game/UpgradeUserShip.do res=0", o[n - 10]);
			Assert.Contains("text_box/label = [282828]Scout a hero with your poster.", o[n - 8]);
			Assert.Contains("scene: scout", o[n - 1]);
			Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(string.Join("", o), "NotifyIngameTutorial.do res=0").Count);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	// the reef's quests after 104, each opened by the one before: 106 cleared, its route to the Lagoon, which
	// produces, the resource dialog and the map's collecting lesson; 107 cleared, the next sortie's window
	// teaches the placing; 108's result the crew it drops; 110's battle its boss before the start; 110
	// cleared, the next visit to the map the PvP button, which opens the PvP sortie (its picture guide
	// closed); then home, the defence
	[Fact]
	public void TheReefsQuestsTo110LeadTheSortieCrewBossPvPAndDefenceLessons()
	{
		using (var run = new PlayerRun())
		{
			const string Focus = "press tutorial_focus_circle/circle", Tap = "press tap", Wall = "press questclear_animation/wall";
			string[] sail = { Hub, Cell, Start, "press sortie_select_window(Clone)/start_button", Yes, "press sortie_helper_button_cell(Clone)", "frames 200" };
			string[] win = { "press BattleUIRoot/start_btn", "frames 1800", "press result_window/next", "press result_window/next", "press result_friend/cancel", "frames 200",
				Wall, "frames 100" };
			var lines = new System.Collections.Generic.List<string>(ToThe104());
			lines.AddRange(Then(Then(sail, win), "press questclear_ship_window(Clone)/root/button", "frames 100"));
			// 106: its route to the Lagoon, which produces: the resource dialog, then the map's collecting lesson
			lines.AddRange(Then(Then(sail, win), "frames 200", "show", "press window_dialog_/frame/dialog_/position/buttons/system", "frames 200", "show", Tap, Focus,
				"frames 100"));
			lines.AddRange(Then(sail, win));
			// 108: the placing lesson on its sortie window, the crew lesson on its result
			lines.AddRange(new[] { Hub, Cell, Start, "show", Tap, "press sortie_select_window(Clone)/start_button", Yes, "press sortie_helper_button_cell(Clone)", "frames 200",
				"press BattleUIRoot/start_btn", "frames 1800", "press result_window/next", "show", Tap, "press result_window/next", "press result_friend/cancel", "frames 200", Wall,
				"frames 100" });
			// 110: the boss lesson before its start
			lines.AddRange(Then(Then(sail, "show", Tap), win));
			// home and back to the map, the PvP lesson; its sortie closed, home, the defence lesson
			lines.AddRange(new[] { "press MapUIRoot/anc_bottom_right/sim_button", "frames 200", Map, "frames 100", "show", Tap, Focus, "frames 100", "press tutorial_explanation/close_button", "show", "back", "frames 30",
				"press MapUIRoot/anc_bottom_right/sim_button", "frames 200", "show", Tap, Focus, "frames 100", Focus, "frames 100", "show" });
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << (int)TutorialIngameDef.MAP_SortieSelect3 | 1L << (int)TutorialIngameDef.RTS_CrewDrop
				| 1L << (int)TutorialIngameDef.RTS_BossArea01 | 1L << (int)TutorialIngameDef.MAP_PvP | 1L << (int)TutorialIngameDef.SIM_DefenseSetting
				| 1L << (int)TutorialIngameDef.MAP_EarnResource)), lines.ToArray());
			int n = o.Length;
			Assert.Contains("window_dialog_/frame/title/label = A port that pays", o[n - 79]);
			Assert.Contains("text_box/label = [282828]Quests can bring resources home.", o[n - 76]);
			Assert.Contains("text_box/label = [282828]Place your ships before the battle.", o[n - 54]);
			Assert.Contains("contents02/crews/crew_icon(Clone)/root/name = Reef Diver", o[n - 45]);
			Assert.Contains("text_box/label = [282828]Crew won in battle join your ships.", o[n - 45]);
			Assert.Contains("scene: battle", o[n - 31]);
			Assert.Contains("text_box/label = [282828]A boss guards this area.", o[n - 31]);
			Assert.Contains("text_box/label = [282828]Battle other captains in PvP.", o[n - 17]);
			Assert.Contains("GameServer: game/ReadyPvPBattle.do res=0", o[n - 15]);
			Assert.DoesNotContain("nothing active", o[n - 13]);
			Assert.Contains("sortie_select_window(Clone)/pvp_menu/", o[n - 12]);
			Assert.Contains("scene: sim", o[n - 7]);
			Assert.Contains("text_box/label = [282828]Set the fleet that defends your port.", o[n - 7]);
			Assert.Contains("sortie_select_window(Clone)/defense_setting_menu/", o[n - 1]);
			Assert.Equal(6, System.Text.RegularExpressions.Regex.Matches(string.Join("", o), "NotifyIngameTutorial.do res=0").Count);
		}
	}

	// Storm Reach's quests after 212: 204 wins the gold resource ship, still to build, whose window starts the
	// resource ship lessons: on the map (its OK), at home its build, then its upgrade; 207 cleared, the weekly
	// quests' lesson on the map
	[Fact]
	public void StormReachs204And207LeadTheResourceShipAndWeeklyQuestLessons()
	{
		using (var run = new PlayerRun())
		{
			const string Focus = "press tutorial_focus_circle/circle", Tap = "press tap", Wall = "press questclear_animation/wall";
			var lines = new System.Collections.Generic.List<string>(Then(ToThe104(), "press MapUIRoot/anc_bottom/area_open_button", "frames 100", "press buttons/skip/button",
				"frames 300", Hub, "press buttons/skip/button", "frames 100", "back"));
			lines.AddRange(Then(SailAndWin(), Wall, "frames 100"));
			lines.AddRange(Then(SailAndWin(), Wall, "frames 100"));
			// 204: its ship's window, the map's lesson, home: the build, the gold resource, its upgrade
			lines.AddRange(Then(SailAndWin(), Wall, "frames 100", "show", "press questclear_ship_window(Clone)/root/button", "frames 100", "show", Tap, "frames 30", Focus,
				"frames 100", "show", Tap, "frames 30", Focus, "frames 60", Focus, "frames 60", Focus, "frames 60", "show", Tap, "frames 30", Focus, "frames 60", Focus, "frames 60",
				"show", Tap, "frames 30", Focus, "frames 60", "show", Tap));
			// 207 from home's map button: its clear, the weekly quests' lesson
			lines.AddRange(Then(SailAndWin(Map, "frames 100"), Wall, "frames 100", "show", Tap));
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << (int)TutorialIngameDef.MAP_ResourceShip
				| 1L << (int)TutorialIngameDef.SIM_ResourceShip | 1L << (int)TutorialIngameDef.SIM_ResourceShip2 | 1L << (int)TutorialIngameDef.MAP_WeeklyQuest)), lines.ToArray());
			int n = o.Length;
			Assert.Contains("questclear_ship_window(Clone)/root/name = Gold Ship", o[n - 48]);
			Assert.Contains("text_box/label = [282828]You won a resource ship!", o[n - 48]);
			Assert.Contains("scene: sim", o[n - 43]);
			Assert.Contains("text_box/label = [282828]The resource ship gathers gold.", o[n - 43]);
			Assert.Contains("GameServer: game/UpgradeUserShip.do res=0", o[n - 36]);
			Assert.Contains("text_box/label = [282828]Choose the gold resource.", o[n - 34]);
			Assert.Contains("window_sim_ship_level_up_window_2(Clone)", o[n - 27]);
			Assert.Contains("GameServer: game/UpgradeUserShip.do res=0", o[n - 24]);
			Assert.Contains("text_box/label = [282828]Upgrade it to gather more.", o[n - 22]);
			Assert.Contains("text_box/label = [282828]Weekly quests change every week.", o[n - 2]);
			Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(string.Join("", o), "NotifyIngameTutorial.do res=0").Count);
		}
	}
}
