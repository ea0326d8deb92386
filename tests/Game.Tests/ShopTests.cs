using System.Linq;
using Xunit;

// The pub (gacha), the scout shop, the medal shop and training, from the home screen by the player's
// input; the server stand-in draws from its own lineup, sells its board and trains.
public class ShopTests
{
	// the arrival pop-ups of a first start closed, the side tab open
	static readonly string[] Home = { "frames 200", "press login_bonus_got_window(Clone)/button",
		"press window_login_bonus_window(Clone)/frame/close", "frames 30", "press window_info_window(Clone)/frame/close",
		"press sim_main_ui/anc_left/tab/tab_bg" };

	// what each of the lines printed (after the way home)
	static string[] Play(PlayerRun run, params string[] lines)
	{
		return run.Play(Home.Concat(lines).ToArray()).Skip(1 + Home.Length).ToArray();
	}

	const string Yes = "press window_dialog_/frame/dialog_/position/buttons/yesno_yes";

	[Fact]
	public void Pub_FreeDrawGivesItems_TooFewPointsIsRefused_TheLineupHoldsEachRatedRarity_TooFewGemsOffersTheShop_PremiumDrawShowsTheNewHeroInTheRoster()
	{
		using (var run = new PlayerRun())
		{
			// the pub building's icon (the tavern, the first building) opens the pub
			string[] o = Play(run, "press sim_icon(Clone)#1", "frames 120", "press GachaUIRoot/tab/free",
				"press GachaUIRoot/pages/free/table/1.gacha_free(Clone)/btn_1", Yes, "frames 40", "press normal_gacha/root/tap", "frames 30", "show",
				"press normal_gacha/root/ok", "frames 30", "press GachaUIRoot/pages/free/table/1.gacha_free(Clone)/btn_1", "show",
				"press window_dialog_/frame/dialog_/position/buttons/confirm", "press GachaUIRoot/tab/premium", "press GachaUIRoot/pages/premium/table/1.gacha_rare(Clone)/lineup",
				"show", "press window_gacha_hero_preview_window(Clone)/frame/close", "press GachaUIRoot/pages/premium/table/1.gacha_rare(Clone)/btn_10", "show", "press yesno_yes", "frames 10", "show",
				"press shop_window(Clone)_full_window/close_button", "frames 30", "press GachaUIRoot/pages/premium/table/1.gacha_rare(Clone)/btn_1", Yes, "press GachaUIRoot/direction/node/skip", "frames 100", "show",
				"press hero_get_direction", "frames 20", "press HeroInfoWindow_full_window/close_button", "frames 10", "press bar_top/close_button", "frames 120",
				"press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "frames 30", "show");
			Assert.Contains("scene: gacha", o[8]);
			Assert.Contains("normal_gacha/root/set/box_1/1/item_icon(Clone)", o[8]);
			Assert.Contains("1.gacha_free(Clone)/points = Held    100", o[8]);
			Assert.Contains("You do not have enough scout points.", o[12]);
			// the premium lineup: a hero of each rarity the window gives a rate, the 5-star one featured in his own cell
			Assert.Contains("rate/star_5 = 3.00%", o[16]);
			Assert.Contains("rate/star_4 = 17.00%", o[16]);
			Assert.Contains("rate/star_3 = 80.00%", o[16]);
			Assert.Contains("cells/gacha_pickup_hero_cell(Clone)/status/name = Bran", o[16]);
			Assert.Equal(2, o[16].Split("icons/grid/hero_icon(Clone)/button/level").Length - 1);
			Assert.Contains("You need 170 more gems. Go to the shop?", o[19]);
			Assert.Contains("window: SystemRoot/ui_root/ui_dialog/anc_center/shop_window(Clone)_full_window", o[22]);
			Assert.Matches("hero_get_direction/root/name = (Bran|Oskar|Vela)", o[29]);
			Assert.Contains("gem=70", o[29]);
			// back home, the inn's roster counts the drawn hero with the new account's two, and heads its list by rarity:
			// its level cap is that of a rarity with a rate (3 stars: 40, 4: 50, 5: 60)
			Assert.Contains("hero_list_part(Clone)/list/count = Heroes 3/50", o[39]);
			Assert.Matches("hero_info_part\\(Clone\\)/level = Lv.1/(40|50|60)", o[39]);
			Assert.DoesNotContain("Exception", string.Join("", o.Take(35)) + string.Join("", o.Skip(36)));	// [35]: back home
			Assert.DoesNotContain("Exception", string.Join("\n", run.Errors));
		}
	}

	[Fact]
	public void Pub_TheLineupsHeroOpensTheHeroWindow_WhichCloses()
	{
		using (var run = new PlayerRun())
		{
			const string Hero = "window_chat_hero_window(Clone)/frame/";
			string[] o = Play(run, "press sim_icon(Clone)#1", "frames 120", "press GachaUIRoot/tab/premium", "press GachaUIRoot/pages/premium/table/1.gacha_rare(Clone)/lineup",
				"press window_gacha_hero_preview_window(Clone)/frame/gacha_hero_preview_window(Clone)/table/icons/grid/hero_icon(Clone)/button", "show",
				"press " + Hero + "close", "show");
			// the lineup's first icon: Oskar, 3 stars (Bran, the featured 5-star hero, has a cell of his own)
			Assert.Contains(Hero + "title/label = Fighter Oskar", o[5]);
			Assert.Contains(Hero + "chat_hero_window(Clone)/status/name = Oskar", o[5]);
			Assert.Contains(Hero + "chat_hero_window(Clone)/status/hp = HP 160", o[5]);
			Assert.DoesNotContain("window_chat_hero_window", o[7]);
			Assert.Contains("window: SystemRoot/ui_root/ui_dialog/anc_center/window_gacha_hero_preview_window(Clone)", o[7]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	[Fact]
	public void ScoutShop_BuysAHeroForGold_AHeroForWantedPosters_AndAnItemForTheItemBox()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, "press sim_main_ui/anc_left/tab/grid/root_scout/btn", "show", "press scout_cell(Clone)#1",
				"press window_simple_hero_info(Clone)/frame/simple_hero_info(Clone)/confirm", "show", "frames 60", "press hero_get_direction",
				"press scout_cell(Clone)#5", "press window_simple_hero_info(Clone)/frame/simple_hero_info(Clone)/confirm", "show",
				"frames 60", "press hero_get_direction", "press scout_cell(Clone)#2", "press window_item_info_window(Clone)/frame/item_info_window(Clone)/confirm",
				"frames 30", "show", "press bar_top/close_button", "frames 120", "press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_item_box", "show");
			Assert.Contains("scene: scout", o[1]);
			Assert.Contains("scout_cell(Clone)/bg/price =     3/3", o[1]);
			Assert.Contains("gold=2700", o[4]);
			Assert.Matches("hero_get_direction/root/name = (Mira|Bran|Oskar|Vela)", o[4]);
			Assert.Contains("hero_get_direction/root/name = Oskar", o[9]);
			// a stamina potion for 200 gold, then in the item box at home (the new account's two with it)
			Assert.Contains("gold=2500", o[15]);
			Assert.Contains("item_box_cell(Clone)/name = Stamina potion", o[20]);
			Assert.Contains("item_box_cell(Clone)/num = Owned: 3", o[20]);
			Assert.DoesNotContain("Exception", string.Join("", o.Take(17)) + string.Join("", o.Skip(18)));	// [17]: back home
		}
	}

	[Fact]
	public void ScoutShop_AHeroForMoreGoldThanHeld_TheRestPaidInGems()
	{
		using (var run = new PlayerRun())
		{
			// the tavern (1000 gold) and the dojo (2000) upgraded leave 500 gold for the 800 of the board's first hero
			string[] o = Play(run, "press _sim_tavern_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button02", "press sim_landmark_upgrade_info_window(Clone)/upgrade_button",
				"press _sim_dojo_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button02", "press sim_landmark_upgrade_info_window(Clone)/upgrade_button",
				"press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_scout/btn", "press scout_cell(Clone)#1",
				"press window_simple_hero_info(Clone)/frame/simple_hero_info(Clone)/confirm", "show", "press position/buttons/confirm", "frames 60", "show");
			Assert.Contains("You need 300 more gold. Pay the rest in gems?", o[10]);
			Assert.Contains("buttons/confirm/label =     4", o[10]);	// 80 gold a gem
			Assert.Contains("GameServer: game/ScoutUserHero.do res=0", o[11]);
			Assert.Matches("hero_get_direction/root/name = (Mira|Bran|Oskar|Vela)", o[13]);
			Assert.Contains("gold=0 food=3000 gem=96", o[13]);
		}
	}

	[Fact]
	public void MedalShop_FromThePvPHub_BuysAPotionForMedals_TooFewMedalsIsRefused()
	{
		using (var run = new PlayerRun())
		{
			const string Buy = "press window_item_info_window(Clone)/frame/item_info_window(Clone)/confirm";
			string[] o = Play(run, "press sim_main_ui/anc_bottom_right/root_pvp/pvp_button", "frames 120", "press pvp_menu/root_item_point/button", "frames 120", "show",
				"press scout_cell(Clone)#3", Buy, "show", "press scout_cell(Clone)#1", Buy, "frames 30", "show",
				"press bar_top/close_button", "frames 120", "press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_item_box", "show");
			Assert.Contains("scene: scout", o[4]);
			Assert.Contains("ScoutUIRoot/points/num = 300", o[4]);
			Assert.Contains("scout_cell(Clone)/bg/price =     [FF4040]500[-]", o[4]);
			Assert.Contains("= Not enough medals.", o[7]);
			Assert.Contains("ScoutUIRoot/points/num = 300", o[7]);
			Assert.Contains("ScoutUIRoot/points/num = 200", o[11]);
			Assert.Contains("= Bought.", o[11]);
			Assert.Contains("item_box_cell(Clone)/name = Stamina potion", o[16]);
			Assert.Contains("item_box_cell(Clone)/num = Owned: 3", o[16]);
			Assert.DoesNotContain("Exception", string.Join("", o.Take(13)) + string.Join("", o.Skip(14)));	// [13]: back home
		}
	}

	[Fact]
	public void Training_RaisesTheHerosLevelForFood_TheLeaderOnItsShipIsNoMaterial_FiveMaterialsAllLand()
	{
		using (var run = new PlayerRun())
		{
			// the present's recruits join; the first mate (cap 20) trains with five materials: the monkeys, the Monkey Lady and a recruit
			const string Monkey = "press dummy_cell#1/item_icon(Clone)/button";
			string[] o = Play(run, "press sim_main_ui/anc_left/tab/grid/root_mailbox", "press present_box_list(Clone)/all_receive", Yes.Replace("yesno", "noyes"),
				"press present_box_list(Clone)_full_window/close_button", "press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_compose/btn",
				"press compose_main/training", "frames 30", "press dummy_cell#4/hero_icon(Clone)/button", "press dummy_cell#3/hero_icon(Clone)/button", "show",
				Monkey, Monkey, Monkey, "press dummy_cell#2/item_icon(Clone)/button", "press dummy_cell#5/hero_icon(Clone)/button", "show",
				"press compose_select/upgrade", "frames 300", "show");
			Assert.Contains("compose_select/base/name = First mate", o[10]);
			Assert.Contains("button/state = On a ship", o[10]);
			Assert.Contains("compose_select/upgrade/cost =     0", o[10]);
			Assert.Contains("compose_select/upgrade/cost =     570", o[16]);
			// the last icon lands within the result's start: the plate levels up (to the cap, great or not) and the recruit is gone
			Assert.Contains("compose_select/base/training/now = Lv.20", o[19]);
			Assert.Contains("compose_select/result/desc_1 = Level +19", o[19]);
			Assert.Contains("list/count = Heroes 3/50", o[19]);
			Assert.Contains("food=2430", o[19]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	[Fact]
	public void Evolution_AHeroTrainedToItsCapEvolves_OneBelowItsCapCannotBeChosen()
	{
		using (var run = new PlayerRun())
		{
			// the present's two recruits join; the first mate (rarity 1, cap 20) trains with two monkeys, then evolves with a recruit
			// (the welcome present's Monkey Lady and Parrot head the training and evolution lists)
			const string Evolve = "press compose_main/evolve";
			string[] o = Play(run, "press sim_main_ui/anc_left/tab/grid/root_mailbox", "press present_box_list(Clone)/all_receive", Yes.Replace("yesno", "noyes"),
				"press present_box_list(Clone)_full_window/close_button", "press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_compose/btn",
				Evolve, "frames 30", "press dummy_cell#4/hero_icon(Clone)/button", "show", "back", "press compose_main/training", "frames 30", "press dummy_cell#4/hero_icon(Clone)/button",
				"press dummy_cell#1/item_icon(Clone)/button", "press dummy_cell#1/item_icon(Clone)/button", "press compose_select/upgrade", "frames 200",
				"press compose_select/result/ok", "back", Evolve, "frames 30", "press dummy_cell#2/hero_icon(Clone)/button", "press dummy_cell#4/hero_icon(Clone)/button", "show",
				"press compose_select/upgrade", Yes, "frames 200", "show", "press compose_select/result/ok", "back", "back", "press compose_top_bar/close_button",
				"frames 120", "press _sim_inn_01_(Clone)", "press SimBuildingSetUI/root/normal/root_button03", "show");
			Assert.Contains("button/state = Levels to go: 19", o[9]);
			Assert.DoesNotContain("compose_select/base/name", o[9]);
			Assert.Contains("compose_select/base/name = First mate", o[24]);
			Assert.Contains("compose_select/base/evolve/next = Lv.30", o[24]);
			Assert.Contains("compose_select/upgrade/cost =     300", o[24]);
			Assert.DoesNotContain("GameServer: game/Evolve.do", string.Join("", o.Take(26)));
			Assert.Contains("GameServer: game/Evolve.do res=0", o[26]);
			Assert.Contains("compose_select/result/desc_2 = Rarity +1", o[28]);
			Assert.Contains("compose_select/base/evolve/now = Lv.30", o[28]);
			Assert.Contains("food=2470", o[28]);	// 230 for the training, 300 for the evolution
			Assert.Contains("hero_info_part(Clone)/param/exp/value = Next 100", o[36]);	// the roster's first: Lv.21's row less his old cap's
			Assert.DoesNotContain("Exception", string.Join("", o));

			// a new account's materials take no hero further: the first mate as a player brings him on (trained and evolved once
			// more: rarity 3, his cap Lv.40) is set in the server stand-in's user; his third evolution takes the Navigator (rarity 3,
			// for the wanted posters)
			string file = System.IO.Path.Combine(run.DataDir, "gameserver_user.json");
			var user = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(file));
			var mate = user["Heroes"].AsArray().First(h => (int)h["hero_id"] == 2);
			mate["rarity"] = 3;
			mate["evolve_count"] = 2;
			mate["level"] = 40;
			mate["exp"] = 3900;
			System.IO.File.WriteAllText(file, user.ToJsonString());
			o = Play(run, "press sim_main_ui/anc_left/tab/grid/root_scout/btn", "press scout_cell(Clone)#5", "press window_simple_hero_info(Clone)/frame/simple_hero_info(Clone)/confirm",
				"frames 60", "press hero_get_direction", "press bar_top/close_button", "press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_compose/btn",
				Evolve, "frames 30", "press dummy_cell#2/hero_icon(Clone)/button", "press dummy_cell#2/hero_icon(Clone)/button", "press compose_select/upgrade", Yes, Yes, "frames 200", "show");
			Assert.Contains("GameServer: game/Evolve.do res=0", o[14]);
			Assert.Contains("compose_select/result/desc_2 = Rarity +1", o[16]);
			Assert.Contains("compose_select/base/evolve/now = Lv.50", o[16]);
			Assert.Contains("compose_select/base/param/hp/value = Max HP 586", o[16]);	// 451 at Lv.40, x1.3 for the third evolution
			Assert.DoesNotContain("Exception", string.Join("", o));

			// two quests won (the debug page's QUEST SKIP) give the captain aboard 100 experience: Lv.2
			const string Skip = "press quest_cell(Clone)/detail/start";
			o = run.PlayWith("--add DebugManager --add DebugLogView", Home.Take(5).Concat(new[] { "press sim_main_ui/anc_bottom_right/root_map/button", "frames 60", "gui Debug",
				"gui MAP", "gui QUEST SKIP", "press map_symbol_icon_2d(Clone)/icon", "press quest_cell(Clone)", Skip, "frames 100", "press map_symbol_icon_2d(Clone)/icon",
				"press quest_cell(Clone)", Skip, "frames 100", "press MapUIRoot/anc_bottom_right/sim_button", "frames 200", "press _sim_inn_01_(Clone)",
				"press SimBuildingSetUI/root/normal/root_button03", "press arrows/right", "show" }).ToArray());
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(string.Join("", o), "GameServer: game/EndQuestBattle.do res=0").Count);
			Assert.Contains("hero_info_part(Clone)/name = Captain", o[o.Length - 1]);
			Assert.Contains("hero_info_part(Clone)/level = Lv.2/20", o[o.Length - 1]);
			Assert.Contains("hero_info_part(Clone)/param/exp/value = Next 100", o[o.Length - 1]);
			Assert.DoesNotContain("Exception", string.Join("", o));

			// the recruit at his cap, the mate (4 stars, Lv.40) below his: a base chosen and dropped, the full list comes back
			// ordered as it opened, the recruit at its head
			user = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(file));
			user["Heroes"].AsArray().First(h => (int)h["hero_id"] == 1 && (int)h["is_leader"] == 0)["level"] = 20;
			System.IO.File.WriteAllText(file, user.ToJsonString());
			o = Play(run, "press sim_main_ui/anc_left/tab/grid/root_compose/btn", Evolve, "frames 30", "show", "press dummy_cell#2/hero_icon(Clone)/button",
				"press compose_select/base/icon/hero_icon(Clone)/button", "show");
			string[] levels = new[] { o[3], o[6] }.Select(x => string.Join(" ", System.Text.RegularExpressions.Regex.Matches(x, "dummy_cell/hero_icon\\(Clone\\)/button/level = Lv\\.(\\d+)").Select(m => m.Groups[1].Value))).ToArray();
			Assert.StartsWith("20 ", levels[0]);
			Assert.Equal(levels[0], levels[1]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	// the count the item box shows under an item's name
	static int Owned(string shown, string name)
	{
		string rest = shown.Substring(shown.IndexOf("item_box_cell(Clone)/name = " + name + "\n"));
		return int.Parse(rest.Substring(rest.IndexOf("num = Owned: ") + 13).Split('\n')[0]);
	}

	// The welcome present's items, from the mailbox to the item box
	static readonly string[] Welcome = { "press sim_main_ui/anc_left/tab/grid/root_mailbox", "press present_cell(Clone)/open",
		"press window_dialog_/frame/dialog_/position/buttons/confirm", "press present_box_list(Clone)_full_window/close_button" };

	[Fact]
	public void ResourceTickets_FromTheWelcomePresent_AddTheirGold_PastTheCapAsk_AtTheCapAreRefused_AFoodTicketAddsItsFood()
	{
		using (var run = new PlayerRun())
		{
			const string Gold = "press item_box_cell(Clone)#4/buttons/use", Dialog = "press window_dialog_/frame/dialog_/position/buttons/";
			string[] o = Play(run, Welcome.Concat(new[] { "press sim_main_ui/anc_left/tab/grid/root_item_box", "show",
				Gold, "show", Gold, "show", Dialog + "yesno_no", "show", Gold, Dialog + "yesno_yes", "show", Gold, "show",
				"press item_box_cell(Clone)#5/buttons/use", "show" }).ToArray());
			foreach (string name in new[] { "PvP potion", "Gold ticket 5,000", "Food ticket 5,000", "Parrot", "Monkey Lady" })
				Assert.Contains("item_box_cell(Clone)/name = " + name + "\n", o[5]);
			Assert.Contains("gold=4500", o[5]);
			// 5,000 gold added, then past the cap the dialog asks: No keeps the ticket, Yes fills the gold to the cap
			Assert.Contains("gold=9500", o[7]);
			Assert.Equal(2, Owned(o[7], "Gold ticket 5,000"));
			Assert.Contains("dialog_/scroll/text = [282828]Some of it will be lost at the maximum. Use it?[-]", o[9]);
			Assert.Contains("gold=9500", o[11]);
			Assert.Equal(2, Owned(o[11], "Gold ticket 5,000"));
			Assert.Contains("gold=10000", o[14]);
			Assert.Equal(1, Owned(o[14], "Gold ticket 5,000"));
			// at the cap: the warning, and the ticket kept
			Assert.Contains("instant_message(Clone)/table/grid/text(Clone) = That resource is already full.", o[16]);
			Assert.Equal(1, Owned(o[16], "Gold ticket 5,000"));
			Assert.Contains("gold=10000 food=8000", o[18]);
			Assert.DoesNotContain("Food ticket", o[18]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	[Fact]
	public void PvPPotion_FullPointsAreRefused_ThePvPCostDialogsPotionButtonAndTheItemBoxRestoreThem()
	{
		using (var run = new PlayerRun())
		{
			// a PvP battle started and given up costs a point; five leave none
			string[] battle = { "press sim_main_ui/anc_bottom_right/root_pvp/pvp_button", "press sortie_select_window(Clone)/start_button",
				"press window_dialog_/frame/dialog_/position/buttons/noyes_yes" };
			string[] giveUp = { "frames 100", "press BattleUIRoot/start_btn", "frames 30", "back", "press battle_menu(Clone)/end", "press result_window/next", "frames 200" };
			const string Potion = "press item_box_cell(Clone)#3/buttons/use";
			string[] lines = Welcome.Concat(new[] { "press sim_main_ui/anc_left/tab/grid/root_item_box", Potion, "show", "press item_box_list(Clone)_full_window/close_button" })
				.Concat(Enumerable.Repeat(battle.Concat(giveUp), 5).SelectMany(x => x)).Concat(new[] { "show" }).Concat(battle)
				.Concat(new[] { "show", "press Button03_potion", "show" }).Concat(giveUp)
				.Concat(new[] { "press sim_main_ui/anc_left/tab/tab_bg", "press sim_main_ui/anc_left/tab/grid/root_item_box", Potion, "show" }).ToArray();
			string[] o = Play(run, lines);
			Assert.Contains("instant_message(Clone)/table/grid/text(Clone) = The PvP points are already full.", o[6]);
			Assert.Contains("pvp_button/cost =    5/5", o[6]);
			Assert.Contains("pvp_button/cost =    0/5", o[58]);
			Assert.Contains("window_dialog_stamina_recovery/frame/title/label = Not enough PvP points", o[62]);
			Assert.Contains("Button03_potion/label = Use a potion\\n    2", o[62]);
			// the potion fills the points, and the battle takes one of them
			Assert.Contains("GameServer: game/UseItem.do res=0", o[63]);
			Assert.Contains("GameServer: game/ConsumePvPCost.do res=0", o[63]);
			Assert.Contains("scene: battle", o[64]);
			Assert.Contains("GameServer: game/UseItem.do res=0", o[74]);
			Assert.Contains("pvp_button/cost =    9/5", o[75]);
			Assert.DoesNotContain("PvP potion", o[75]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	[Fact]
	public void MonkeyLady_TrainsAndOpensACrewSlot_TheParrotEvolvesAHeroAtItsCapInPlaceOfAHero()
	{
		using (var run = new PlayerRun())
		{
			// the first mate (rarity 1, cap 20) trains with the Monkey Lady and a monkey, then evolves with the Parrot
			string[] o = Play(run, Welcome.Concat(new[] { "press sim_main_ui/anc_left/tab/grid/root_compose/btn", "press compose_main/training", "frames 30",
				"press dummy_cell#4/hero_icon(Clone)/button", "press dummy_cell#2/item_icon(Clone)/button", "press dummy_cell#1/item_icon(Clone)/button", "show",
				"press compose_select/upgrade", "frames 300", "show", "press compose_select/result/ok", "back", "press compose_main/evolve", "frames 30",
				"press dummy_cell#2/hero_icon(Clone)/button", "press dummy_cell#1/item_icon(Clone)/button", "show",
				"press compose_select/upgrade", "press window_dialog_/frame/dialog_/position/buttons/yesno_yes", "frames 200", "show" }).ToArray());
			Assert.Contains("compose_select/base/name = First mate", o[10]);
			Assert.Contains("compose_select/upgrade/cost =     230", o[10]);
			Assert.Contains("GameServer: game/Combine.do res=0", o[11]);
			Assert.Contains("compose_select/result/desc_1 = Level +19", o[13]);
			Assert.Contains("compose_select/result/desc_2 = Crew slots +1", o[13]);
			// the Parrot alone is the evolution's material
			Assert.Contains("compose_select/base/evolve/next = Lv.30", o[20]);
			Assert.Contains("compose_select/upgrade/cost =     300", o[20]);
			Assert.Contains("GameServer: game/Evolve.do res=0", o[22]);
			Assert.Contains("compose_select/result/desc_2 = Rarity +1", o[24]);
			Assert.Contains("compose_select/base/evolve/now = Lv.30", o[24]);
			Assert.Contains("list/count = Heroes 2/50", o[24]);
			Assert.DoesNotContain("dummy_cell/item_icon(Clone)", o[24]);	// the Parrot is gone
			Assert.Contains("food=2470", o[24]);	// 230 for the training, 300 for the evolution
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}
}
