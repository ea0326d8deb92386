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
		// past the home port's part (SIM_1 = 10) the intro's two quests are cleared, with what they win;
		// at its end (End = 15) what the home port's part did on the phone is kept, as the tutorial JSON
		// dumper writes it (tutorial_end_formation_data.csv): the flagship at level 2, the won frigate built at 60, -60
		api["game/NotifyTutorialPhase.do"] = f =>
		{
			int phase = int.Parse(f["phase"]);
			if (user.InIntroQuests && phase > (int)TutorialIntroDef.SIM_1)
				foreach (int id in new[] { 101, 102 })
				{
					SvQuestAllData q = user.Quests.Find(x => x.quest_id == id);
					if (q == null) user.Quests.Add(q = new SvQuestAllData { quest_id = id, is_accepted = 1 });
					if (q.is_cleared == 0) Clear(q, Quest(id));
				}
			if (user.IntroProgress < (int)TutorialIntroDef.End && phase >= (int)TutorialIntroDef.End)
			{
				user.Ships.Find(s => s.ship_id == 1).level = 2;
				SvShipAllData frigate = user.Ships.Find(s => s.ship_id == 3 && s.level == 0);
				frigate.level = 1;
				frigate.pos_x = 60;
				frigate.pos_y = -60;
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
