/*
 * Drives the game through PlayerRun with scripted input lines, one printed output per line, and
 * checks friends, a friend's base, chat and PvP from what those outputs show. Each test passes its
 * own lines to Play, which puts the arrival steps and the side tab tap ahead of them, checks the
 * start-up output and trims the prefix. After that trim, o[i] is what the test's line i-1 printed,
 * and o[0] is the side tab's. The tests share one PlayerRun per test and nothing between tests.
 */
using static PlayerRun;
using Xunit;

// Friends, a friend's base, chat and PvP from the program's start by the player's input (README,
// "The player's input"); the server stand-in's other players are the friends and opponents.
public class SocialTests
{
	// the taps that close the arrival pop-ups of a first start (login bonus, today's notice)
	const string Friends = "press sim_main_ui/anc_left/tab/grid/root_friend", Tab = "press common_tab_list(Clone)/tabs3/tab",
		Cell = "common_tab_list(Clone)/scroll/grid/friend_list_cell(Clone)/";

	static string[] Play(PlayerRun run, params string[] lines)
	{
		// The side tab is opened after the arrival lines, because the friend and chat buttons the
		// tests press sit on it.
		var all = new System.Collections.Generic.List<string>(Arrival) { "press sim_main_ui/anc_left/tab/tab_bg" };
		all.AddRange(lines);
		string[] o = run.Play(all.ToArray());
		// The run's first output comes before any input line, so this checks start-up alone.
		Assert.DoesNotContain("Exception", o[0]);
		// The full output holds one start-up entry plus Arrival.Length + 1 prefix entries;
		// dropping Arrival.Length + 1 keeps the tab tap's output at o[0]. With 10 test lines,
		// o[10] is the tenth line's output.
		return o[(Arrival.Length + 1)..];
	}

	[Fact]
	public void FriendRequestAccepted_IsListed_AnUnknownCodeIsNotFound()
	{
		using (var run = new PlayerRun())
		{
			// Tab 2 lists the pending requests; pressing button_0 of its first cell accepts, then
			// tab 1 shows the new friend, and tab 3 searches a code no player has.
			string[] o = Play(run, Friends, Tab + "2", "show", "press " + Cell + "button_0", Tab + "1", "show",
				Tab + "3", "type friend_search(Clone)/input 100000009", "press friend_search(Clone)/search", "show");
			Assert.Contains(Cell + "button_0/label = Accept", o[3]);
			Assert.Contains("tabs3/tab1/label = Friends(1/20)", o[6]);
			Assert.Contains(Cell + "button_0/label = Remove", o[6]);
			Assert.Contains("friend_search(Clone)/not_found = No player has this friend code.", o[10]);
		}
	}

	[Fact]
	public void VisitAFriendsBase_AndBackHome()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, Friends, Tab + "2", "show", "press " + Cell + "button_2", "frames 60", "show",
				"press friend_sim_main_ui/home_button", "frames 60", "show");
			// The friend's name is cut from the first cell's name line in the tab 2 listing,
			// running up to the end of that line, and is then looked for in the friend's base.
			string name = o[3].Substring(o[3].IndexOf(Cell + "name = ") + (Cell + "name = ").Length).Split('\n')[0];
			Assert.Contains("scene: sim_friend", o[6]);
			Assert.Contains("friend_sim_main_ui/name = " + name, o[6]);
			Assert.Contains("scene: sim", o[9]);
			Assert.Contains("user: Captain", o[9]);
		}
	}

	[Fact]
	public void ChatMessageSent_IsReadBackInTheRoom_AnotherPlayersMessageOpensTheirProfile_NothingTypedSendsNothing()
	{
		using (var run = new PlayerRun())
		{
			const string Log = "chat_log_window(Clone)/log_list/grid/chat_log_cell(Clone)/label";
			// The first send has nothing typed, so the 950 frames only bring in other players'
			// messages; the second send carries the typed text.
			string[] o = Play(run, "press sim_main_ui/anc_bottom_left/root_chat/button", "press chat_log_window(Clone)/send", "frames 950", "show",
				"type chat_log_window(Clone)/input Ahoy, anyone here?", "press chat_log_window(Clone)/send", "frames 100", "show", "press " + Log, "show");
			Assert.Contains(Log + " = [u][", o[4]);
			Assert.DoesNotContain("[Captain]", o[4]);
			Assert.Contains(Log + " = [u][Captain][/u] Ahoy, anyone here?", o[8]);
			// " = [u][" is 7 characters, so the name starts right after it and ends at the next
			// "]". That name must then head the profile opened by pressing the log line.
			string other = o[4].Substring(o[4].IndexOf(Log + " = [u][") + Log.Length + 7).Split(']')[0];
			Assert.Contains("chat_friend_window(Clone)/name = " + other, o[10]);
		}
	}

	/// <summary>
	/// Yes presses the noyes confirm; it is the dialog that follows Sail in these tests.
	/// </summary>
	const string PvP = "press sim_main_ui/anc_bottom_right/root_pvp/pvp_button", Sail = "press sortie_select_window(Clone)/start_button",
		Yes = "press window_dialog_/frame/dialog_/position/buttons/noyes_yes", Sortie = "sortie_select_window(Clone)/";

	[Fact]
	public void PvPHub_LogRevengeOpensTheSortie_TheDefenceFleetRefusesAShipWithNoAdmiralThenIsKept_TheRankingListsThePlayer()
	{
		using (var run = new PlayerRun())
		{
			// The defence fleet takes ship 2 with no admiral and Sail is refused; hero 3 is then
			// added, and Sail with Yes saves the formation.
			string[] o = Play(run, PvP, "press pvp_menu/root_log/button", "press log_cell(Clone)", "show", "press log_cell(Clone)/buttons/revenge", "show",
				"press pvp_menu/root_defense_setting/button", "press ship_icon(Clone)#2/button", Sail, "show", "press hero_icon(Clone)#3/button", Sail, Yes,
				PvP, "press pvp_menu/root_defense_setting/button", "show", "press defense_setting_menu/root_ranking/root_button", "show",
				"press ranking_tab_list(Clone)/tab_3/toggle_2", "show");
			Assert.Contains("log_cell(Clone)/buttons/revenge/label = Revenge", o[4]);
			Assert.Contains("GameServer: game/ReadyPvPBattle.do res=0", o[5]);
			Assert.Contains(Sortie + "start_button/label = Set sail", o[6]);
			Assert.Contains("instant_message(Clone)/table/grid/text(Clone) = A ship has no admiral aboard.", o[10]);
			Assert.DoesNotContain("SetUserFormation", o[9] + o[10]);
			Assert.Contains("GameServer: game/SetUserFormation.do res=0", o[13]);
			// the defence fleet keeps its two ships; the attack fleet is the flagship alone
			Assert.Contains(Sortie + "sortie_num = 2/7", o[16]);
			Assert.Contains(Sortie + "start_button/label = Set the defence", o[16]);
			Assert.Contains(Sortie + "sortie_num = 1/7", o[6]);
			Assert.Contains("ranking_tab_list(Clone)/player/ranking_cell(Clone)/name = Captain", o[18]);
			Assert.Contains("ranking_tab_list(Clone)/player/ranking_cell(Clone)/player/point = 990pt", o[18]);	// the starting raid cost 10
			// Splitting on the rank prefix gives one more piece than there are matches, so
			// subtracting 1 counts exactly 4 ranked cells.
			Assert.Equal(4, o[18].Split("list_0/scroll/grid/ranking_cell(Clone)/rank = ").Length - 1);
			Assert.Contains("ranking_reward_cell(Clone)/item_1 = Gems×100", o[20]);	// the rewards tab: item 3, the gems
		}
	}

	[Fact]
	public void DefenceFleetAutoSelect_AsksInWords()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, PvP, "press pvp_menu/root_defense_setting/button", "press " + Sortie + "auto_select", "show");
			Assert.Contains("window_dialog_/frame/title/label = Auto select", o[4]);
			Assert.Contains("window_dialog_/frame/dialog_/scroll/text = [282828]Choose the ships and their admirals automatically?[-]", o[4]);
		}
	}

	[Fact]
	public void PvPBattle_FoughtToItsResult_MovesThePointsAtStake_AndGoesBackHome()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, PvP, Sail, Yes, "frames 200", "show", "press BattleUIRoot/start_btn", "frames 3000", "show",
				"press result_window/next", "frames 200", "show");
			// "rank_info/" is 10 characters and "_point = " is 9, so the value starts side.Length
			// + 19 after the match; it runs to the line's end. For "win" that offset is 22.
			string Stake(string side) => o[5].Substring(o[5].IndexOf("rank_info/" + side + "_point = ") + side.Length + 19).Split('\n')[0];
			Assert.Contains("scene: battle", o[5]);
			Assert.Contains("GameServer: game/StartPvPBattle.do res=0", o[6]);
			Assert.Contains("GameServer: game/EndPvPBattle.do res=0", o[7]);
			Assert.Matches(@"result_window/pvp/(win = Victory|lose = Defeat)", o[8]);
			// the points move by what the battle put at stake, up for a win, down for a defeat
			int win = int.Parse(Stake("win")), lose = int.Parse(Stake("lose"));
			// The score starts at 990: a win of 12 at stake shows "1002(+12)", and a defeat of 8
			// shows "982(-8)".
			Assert.True(o[8].Contains("pvp/rank_point = " + (990 + win) + "(+" + win + ")") || o[8].Contains("pvp/rank_point = " + (990 - lose) + "(-" + lose + ")"));
			Assert.Contains("scene: sim", o[11]);
			// The one battle takes one of the five PvP points.
			Assert.Contains("root_pvp/pvp_button/cost =    4/5", o[11]);
		}
	}

	// The opponent's ships carry their gold and food (the battle screen counts them); a win sinks the stores and takes what they held
	// (the brig sails with the mate, which a strong opponent still beats); a defeat takes nothing.
	[Fact]
	public void PvPWin_TakesTheOpponentsStores()
	{
		using (var run = new PlayerRun())
		{
			string[] o = Play(run, PvP, "press ship_icon(Clone)#2/button", "press hero_icon(Clone)#3/button", Sail, Yes, "frames 200", "show",
				"press BattleUIRoot/start_btn", "frames 3000", "show");
			// The number after key runs up to a newline or a space, and thousands separators are
			// allowed, so "1,200" reads as 1200.
			int Figure(string s, string key) => int.Parse(s.Substring(s.IndexOf(key) + key.Length).Split('\n', ' ')[0], System.Globalization.NumberStyles.AllowThousands);
			// o[7] is the battle screen before the fight; o[10] is the result after 3000 frames.
			int gold = Figure(o[7], "gold="), food = Figure(o[7], "food="), stored = Figure(o[7], "resource_gold/num = "), stored_food = Figure(o[7], "resource_food/num = ");
			Assert.True(stored > 0 && stored_food > 0);
			bool won = o[10].Contains("result_window/pvp/win = Victory");
			Assert.Equal(won ? gold + stored : gold, Figure(o[10], "gold="));
			Assert.Equal(won ? food + stored_food : food, Figure(o[10], "food="));
			if (won) Assert.Contains("resource_gold/num = 0", o[10]);
		}
	}
}
