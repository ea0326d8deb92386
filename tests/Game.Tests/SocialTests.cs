using Xunit;

// Friends, a friend's base, chat and PvP from the program's start by the player's input (README,
// "The player's input"); the server stand-in's other players are the friends and opponents.
public class SocialTests
{
	// the taps that close the arrival pop-ups of a first start (login bonus, today's notice)
	static readonly string[] Arrival = { "frames 200", "press login_bonus_got_window(Clone)/button",
		"press window_login_bonus_window(Clone)/frame/close", "press window_info_window(Clone)/frame/close" };
	const string Friends = "press sim_main_ui/anc_left/tab/grid/root_friend", Tab = "press common_tab_list(Clone)/tabs3/tab",
		Cell = "common_tab_list(Clone)/scroll/grid/friend_list_cell(Clone)/";

	static string[] Play(PlayerRun run, params string[] lines)
	{
		var all = new System.Collections.Generic.List<string>(Arrival) { "press sim_main_ui/anc_left/tab/tab_bg" };
		all.AddRange(lines);
		string[] o = run.Play(all.ToArray());
		Assert.DoesNotContain("Exception", o[0]);
		return o[(Arrival.Length + 1)..];
	}

	[Fact]
	public void FriendRequestAccepted_IsListed_AnUnknownCodeIsNotFound()
	{
		using (var run = new PlayerRun())
		{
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
			string[] o = Play(run, "press sim_main_ui/anc_bottom_left/root_chat/button", "press chat_log_window(Clone)/send", "frames 950", "show",
				"type chat_log_window(Clone)/input Ahoy, anyone here?", "press chat_log_window(Clone)/send", "frames 100", "show", "press " + Log, "show");
			Assert.Contains(Log + " = [u][", o[4]);
			Assert.DoesNotContain("[Captain]", o[4]);
			Assert.Contains(Log + " = [u][Captain][/u] Ahoy, anyone here?", o[8]);
			string other = o[4].Substring(o[4].IndexOf(Log + " = [u][") + Log.Length + 7).Split(']')[0];
			Assert.Contains("chat_friend_window(Clone)/name = " + other, o[10]);
		}
	}
}
