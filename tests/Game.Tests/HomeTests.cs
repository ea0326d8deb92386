using Xunit;

// The home base ("sim") from the program's start by the player's input (README, "The player's
// input"): the home screen and its arrival pop-ups.
public class HomeTests
{
	// the taps that close the arrival pop-ups of a first start (login bonus, today's notice)
	static readonly string[] Arrival = { "frames 100", "press login_bonus_got_window(Clone)/button",
		"press window_login_bonus_window(Clone)/frame/close", "press window_info_window(Clone)/frame/close" };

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
			string[] o = run.Play("frames 100", "show", Arrival[1], Arrival[2], "show", Arrival[3], "show");
			Assert.Contains("login_bonus_got_window(Clone)/got_text = Gold×500", o[2]);
			Assert.Contains("gold=3500", o[2]);
			Assert.Contains("window: SystemRoot/ui_root/ui_dialog/anc_center/window_info_window(Clone)", o[5]);
			Assert.DoesNotContain("window:", o[7]);

			string[] again = run.Play("frames 100", "show");
			Assert.DoesNotContain("login_bonus", again[2]);
			Assert.Contains("window_info_window(Clone)", again[2]);
			Assert.Contains("gold=3500", again[2]);
		}
	}
}
