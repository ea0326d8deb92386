// Stand-in for the game server: the tutorials' requests (the intro's phase, the in-game tutorials'
// bits; the player's name is the menus' rename, the intro's draw the shop's).
public partial class GameServer
{
	/// <summary>ingame_progress of a new account: bit n set = in-game tutorial n done (0: none done).</summary>
	public long NewUserIngameProgress = 0;

	partial void NewUserTutorial(User u)
	{
		u.IngameProgress = NewUserIngameProgress;
	}

	partial void AddTutorialApi()
	{
		// the phase the intro goes on from (the client sends the one after the phase it finished);
		// past the home port's part (SIM_1 = 10) the intro's two quests are cleared, with what they win
		api["game/NotifyTutorialPhase.do"] = f =>
		{
			int phase = int.Parse(f["phase"]);
			if (user.IntroProgress <= 10 && phase > 10)
				foreach (int id in new[] { 101, 102 })
				{
					SvQuestAllData q = user.Quests.Find(x => x.quest_id == id);
					if (q == null) user.Quests.Add(q = new SvQuestAllData { quest_id = id, is_accepted = 1 });
					if (q.is_cleared == 0) Clear(q, Quest(id));
				}
			user.IntroProgress = phase;
			return Ok();
		};
		// bit n of ingame_progress: in-game tutorial n is done
		api["game/NotifyIngameTutorial.do"] = f =>
		{
			user.IngameProgress |= 1L << int.Parse(f["ingame_id"]);
			return Ok();
		};
	}
}
