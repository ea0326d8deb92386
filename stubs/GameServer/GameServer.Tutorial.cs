// Stand-in for the game server: the tutorials' requests (the intro's phase, the in-game tutorials'
// bits, the player's name, the intro's draw).
using System.Linq;
using System.Text.Json;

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
		api["game/InputUserName.do"] = f =>
		{
			string name = f.TryGetValue("name", out name) ? name.Trim() : string.Empty;
			if (name.Length == 0) return Error(1, "the name is empty");
			user.Param.name = name;
			return Ok(("user_data", UserData()));
		};
		// the intro's draw at the pub: one hero of the master data, kept by the account (the client
		// shows it over the intro's own user data, so no user_data)
		api["game/GachaTutorial.do"] = f =>
		{
			var heroes = baseData.GetProperty("heroList").EnumerateArray().Where(h => h.GetProperty("is_mob").GetInt32() == 0).ToArray();
			JsonElement b = heroes[random.Next(heroes.Length)];
			var hero = new SvUserHeroData { user_hero_id = user.NewId(), hero_id = b.GetProperty("id").GetInt32(), personal_id = b.GetProperty("personal_id").GetInt32(),
				rarity = b.GetProperty("init_rarity").GetInt32(), level = 1, slot_num = 1, hp = b.GetProperty("init_hp").GetInt32(), atk = b.GetProperty("init_atk").GetInt32(),
				cannon_skill = b.GetProperty("init_cannon_skill").GetInt32(), cannon_interval = b.GetProperty("init_cannon_interval").GetInt32() };
			user.Heroes.Add(hero);
			return Ok(("heroes", new[] { hero }));
		};
	}
}
