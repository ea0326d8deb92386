using Xunit;

// The player's input after the boot: the back key reaches the game's StaticManager, which asks
// before quitting (Yes ends the run); a second start logs in as the same user, with no terms asked again.
public class PlayerInputTests
{
	[Fact]
	public void BackKeyOnHomeAsksToQuit_DenyKeepsTheGame_SecondStartIsTheSameUser()
	{
		using (var run = new PlayerRun())
		{
			string[] first = run.Play("back", "show", "press window_dialog_/frame/dialog_/position/buttons/noyes_no", "show");
			Assert.Contains("scene=sim", first[0]);
			Assert.Contains("Quit the game?", first[2]);
			Assert.DoesNotContain("Quit the game?", first[4]);
			Assert.Contains("scene: sim", first[4]);
			Assert.Equal(0, run.ExitCode);

			string user = UserIdOf(first[0]);
			string[] second = run.Play();
			Assert.DoesNotContain("PolicyDialog", second[0]);
			Assert.Equal(user, UserIdOf(second[0]));
		}
	}

	[Fact]
	public void TheQuitAnswerEndsTheRun()
	{
		using (var run = new PlayerRun())
		{
			string[] r = run.Play("back", "press window_dialog_/frame/dialog_/position/buttons/noyes_yes", "show");
			Assert.Equal(0, run.ExitCode);
			Assert.Equal(3, r.Length);	// the boot, back, the answer: "show" never ran
		}
	}

	static string UserIdOf(string boot)
	{
		int i = boot.LastIndexOf("user_id=");
		return boot.Substring(i, boot.IndexOf(' ', i) - i);
	}
}
