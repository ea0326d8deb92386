// Stand-in for the game server: the map, the quests, the sortie and the quest battle (open an area,
// open a treasure box, ready/start/end a quest or expedition battle, the sortie formation, the
// expedition reset). The helpers lent to a sortie are the stand-in's other players (GameServer.Social.cs),
// who also answer a friend request sent after the battle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public partial class GameServer
{
	public partial class User
	{
		public long QuestBattleId;	// the battle started and not yet ended
		public int QuestBattleQuest, QuestBattleHelper, QuestBattleContinues;
	}

	/// <summary>The helpers offered to a sortie: the other players, those not yet friends or asked first.</summary>
	SvFriendProfileData[] Helpers()
	{
		return user.Others.Select(p => Profile(p, user.Friend(p.Profile.user_id)?.status ?? 0)).OrderBy(h => h.status == 0 ? 0 : 1).ToArray();
	}

	/// <summary>A new account: the first quest of the first area, the event area, the expedition and the travel sea, new;
	/// the travel sea's campaign (AREA_TRAVEL_OPEN, its map series in param1) runs to the quests' end.</summary>
	partial void NewUserQuest(User u)
	{
		u.Areas.AddRange(new[] { 100, 200, 300 });
		u.Campaign.Add(new SvCampaignData { campaign_id = 1, type = (int)CampaignTypeDef.AREA_TRAVEL_OPEN, param1 = GameDef.MAP_SERIES_TRAVEL, start = 0, end = 4102444800000 });
		// the formation: the flagship alone; the other ships wait in the pool
		foreach (SvShipAllData ship in u.Ships.Skip(1)) ship.sortie_index = -1;
		foreach (int id in new[] { 101, 1001, 2001, 3001 }) u.Quests.Add(new SvQuestAllData { quest_id = id, is_new = 1 });
	}

	partial void AddQuestApi()
	{
		api["game/ReadyQuestBattle.do"] = f => ReadyBattle(f, false);
		api["game/ReadyExpeditionBattle.do"] = f => ReadyBattle(f, true);
		api["game/StartQuestBattle.do"] = f => StartBattle(f, false);
		api["game/StartExpeditionBattle.do"] = f => StartBattle(f, true);
		api["game/EndQuestBattle.do"] = f => EndBattle(f);
		api["game/EndExpeditionBattle.do"] = f => EndBattle(f);
		api["game/SetUserFormation.do"] = SetFleet;	// GameServer.Social.cs: the attack and the defence fleet
		api["game/NotifyBattleRecovery.do"] = f =>
		{
			long id;
			if (!long.TryParse(f.GetValueOrDefault("quest_battle_id"), out id) || id != user.QuestBattleId || id == 0) return Error(1, "no such battle");
			if (!user.SpendCp(Quest(user.QuestBattleQuest).GetProperty("req_cp_continue").GetInt32())) return Error(1, "not enough gems");
			user.QuestBattleContinues++;
			return Ok(("continue_num", user.QuestBattleContinues), ("recovery_num", user.QuestBattleContinues), ("user_data", UserData()));
		};
		api["game/OpenArea.do"] = f =>
		{
			int area = FormInt(f, "area_id");
			if (!MapList().Contains(area)) return Error(1, "no area " + area);
			if (!user.Areas.Contains(area)) user.Areas.Add(area);
			foreach (JsonElement q in Quests().Where(q => q.GetProperty("area_id").GetInt32() == area && q.GetProperty("activate_condition").GetInt32() == 0))
				OpenQuest(q.GetProperty("id").GetInt32());
			return Ok(("user_data", UserData()));
		};
		api["game/OpenTreasureBox.do"] = f =>
		{
			SvQuestAllData q = user.Quests.Find(x => x.quest_id == FormInt(f, "quest_id"));
			if (q == null || q.is_cleared == 1) return Error(1, "the treasure box is not there");
			return Ok(("result", Clear(q, Quest(q.quest_id))), ("user_data", UserData()));
		};
		api["game/ResetUserExpedition.do"] = f =>
		{
			if (user.ExpeditionResets <= 0) return Error(1, "no expedition reset left today");
			user.ExpeditionResets--;
			foreach (SvQuestAllData q in user.Quests.Where(q => Quests().Any(b => b.GetProperty("id").GetInt32() == q.quest_id && b.GetProperty("type").GetInt32() == GameDef.QUEST_EXPEDITION))) q.is_cleared = 0;
			return Ok(("user_data", UserData()));
		};
	}

	IEnumerable<JsonElement> Quests() { return baseData.GetProperty("questList").EnumerateArray(); }
	JsonElement Quest(int id) { return Quests().First(q => q.GetProperty("id").GetInt32() == id); }
	List<int> MapList() { return baseData.GetProperty("mapList").EnumerateArray().Select(m => m.GetProperty("area_id").GetInt32()).ToList(); }

	void OpenQuest(int id)
	{
		if (!user.Quests.Any(q => q.quest_id == id)) user.Quests.Add(new SvQuestAllData { quest_id = id, is_new = 1 });
	}

	/// <summary>The weekly quests (activate_condition 6) of the user's open areas are the user's on the days their activate_parameter's
	/// bits name (bit 0 Monday … bit 6 Sunday) in the game's day (UTC+9, as the client's TimeUtil.GetDateTime has it), and not on the others.</summary>
	void WeeklyQuests()
	{
		int today = 1 << ((int)LocalNow().DayOfWeek + 6) % 7;
		foreach (JsonElement q in Quests().Where(q => q.GetProperty("activate_condition").GetInt32() == 6 && user.Areas.Contains(q.GetProperty("area_id").GetInt32())))
		{
			int id = q.GetProperty("id").GetInt32();
			if ((q.GetProperty("activate_parameter").GetInt32() & today) != 0) OpenQuest(id);
			else user.Quests.RemoveAll(x => x.quest_id == id);
		}
	}

	/// <summary>The quest's enemy fleet, as the client reads it: ships with their heroes; the first carries the quest's item drop.</summary>
	SvShipAllData[] EnemyShips(JsonElement quest)
	{
		var ships = new List<SvShipAllData>();
		int i = 0, drops = quest.GetProperty("reward_list").GetArrayLength();
		// the intro's first battle has the fleet of its stored data (Resources/TutorialData/RTS1_START): a second ship, the cannon's target
		foreach (JsonElement e in quest.GetProperty(user.InIntroQuests && quest.TryGetProperty("intro_enemy_ships", out _) ? "intro_enemy_ships" : "enemy_ships").EnumerateArray())
		{
			var ship = new SvShipAllData { key = 1000 + i, ship_id = e.GetProperty("ship_id").GetInt32(), level = 1, sortie_index = 100 + i++, objdata = new SvShipObjectOne[0], is_drop = drops-- > 0 ? 1 : 0 };
			int hero = e.GetProperty("hero_id").GetInt32();
			ship.soldiers = hero == 0 ? new SvSoldierTeamObj[0] : new[] { new SvSoldierTeamObj { crew_list = new SvUserCrewData[0],
				hero = new SvUserHeroData { user_hero_id = 2000 + i, user_ship_id = ship.key, hero_id = hero, level = 1, rarity = 1, hp = e.GetProperty("hero_hp").GetInt32(), atk = e.TryGetProperty("hero_atk", out JsonElement atk) ? atk.GetInt32() : 5 } } };
			ships.Add(ship);
		}
		return ships.ToArray();
	}

	Dictionary<string, object> ReadyBattle(Dictionary<string, string> f, bool expedition)
	{
		SvQuestAllData q = user.Quests.Find(x => x.quest_id == FormInt(f, "quest_id"));
		if (q == null) return Error(1, "the quest is not open");
		JsonElement quest = Quest(q.quest_id);
		var reply = Ok(("enemy_ships", EnemyShips(quest)), ("enemy_pos_x", 170f), ("enemy_pos_y", 0f), ("enemy_dir", 0f), ("helper_list", Helpers()));
		if (expedition) reply["save_data"] = new SvExpeditionSaveData { my_ships = new SvExpeditionSaveShip[0], my_heroes = new SvExpeditionSaveHero[0],
			enemy_ships = new SvExpeditionSaveShip[0], enemy_heroes = new SvExpeditionSaveHero[0] };
		return reply;
	}

	/// <summary>Spends the quest's stamina (none before the intro's home port part: the intro's quests are free,
	/// as its stored user data, Resources/TutorialData, has them) and gives the battle its id, the enemies and the helper's hero.</summary>
	Dictionary<string, object> StartBattle(Dictionary<string, string> f, bool expedition)
	{
		SvQuestAllData q = user.Quests.Find(x => x.quest_id == FormInt(f, "quest_id"));
		if (q == null) return Error(1, "the quest is not open");
		JsonElement quest = Quest(q.quest_id);
		int cost = user.InIntroQuests ? 0 : quest.GetProperty("stamina_cost").GetInt32();
		if (user.Param.stamina < cost) return Error(1, "not enough stamina");
		user.Param.stamina -= cost;
		q.is_new = 0;
		user.QuestBattleId = user.NewId();
		user.QuestBattleContinues = 0;
		user.QuestBattleQuest = q.quest_id;
		user.QuestBattleHelper = FormInt(f, "friend_id");
		SvFriendProfileData helper = Helpers().FirstOrDefault(h => h.user_id == user.QuestBattleHelper);
		if (helper != null) user.Param.free_gacha_point += (int)MasterDefine(helper.status == FriendAccepted ? "FP_GET_FRIEND" : "FP_GET_HELPER");	// the points its cell shows
		var friend = helper == null ? new SvSoldierTeamObj { hero = new SvUserHeroData(), crew_list = new SvUserCrewData[0] } : new SvSoldierTeamObj { crew_list = new SvUserCrewData[0],
			hero = new SvUserHeroData { user_hero_id = -helper.user_id, hero_id = helper.hero_id, level = helper.hero_level, rarity = helper.hero_rarity, hp = helper.hero_hp, atk = helper.hero_atk } };
		JsonElement guest;	// the intro's first battle: a guest hero at the player's side, whose skill its lesson fires (RTS1_START)
		if (helper == null && user.InIntroQuests && quest.TryGetProperty("intro_guest_hero_id", out guest))
		{
			JsonElement h = MasterHero(guest.GetInt32());
			friend.hero = new SvUserHeroData { hero_id = guest.GetInt32(), level = 1, rarity = 1, hp = h.GetProperty("init_hp").GetInt32(), atk = h.GetProperty("init_atk").GetInt32() };
		}
		return Ok(("quest_battle_id", user.QuestBattleId), ("enemy_ships", EnemyShips(quest)), ("enemy_pos_x", 170f), ("enemy_pos_y", 0f), ("enemy_dir", 0f),
			("friend_hero", friend), ("victory_conditions", new[] { new SvVictoryCondition { cond_tgt = -1 } }), ("sp_ship_num", quest.TryGetProperty("sp_ship_num", out JsonElement sp) ? sp.GetInt32() : 0), ("user_data", UserData()));
	}

	/// <summary>A won battle clears the quest: its rewards, the heroes' experience (none in the intro, whose stored data has the
	/// leader and the user at level 1 without experience), the next quests open.</summary>
	Dictionary<string, object> EndBattle(Dictionary<string, string> f)
	{
		long id;
		if (!long.TryParse(f.GetValueOrDefault("quest_battle_id"), out id) || id != user.QuestBattleId || id == 0) return Error(1, "no such battle");
		user.QuestBattleId = 0;
		SvQuestAllData q = user.Quests.Find(x => x.quest_id == user.QuestBattleQuest);
		var result = new SvQuestResultData { win_ship_list = new int[0], reward_list = new SvItemData[0], crew_list = new long[0] };
		var levelup = new SvLevelupData { level = user.Param.level, friend_max = user.FriendMax, stamina_max = user.Param.stamina_max,
			friend_max_before = user.FriendMax, stamina_max_before = user.Param.stamina_max };
		if (FormInt(f, "is_success") == 1 && q != null)
		{
			q.best_point = Math.Max(q.best_point, FormInt(f, "point"));
			result = Clear(q, Quest(q.quest_id));
			if (!user.InIntroQuests)
			{
				foreach (SvUserHeroData h in user.Heroes.Where(h => h.user_ship_id != 0)) { h.exp += 50; LevelByExp(h); SetStats(h); }
				LevelUp(levelup);
			}
		}
		return Ok(("result", result), ("levelup", levelup), ("user_data", UserData()));
	}

	/// <summary>The quest cleared: its gold, food, gems, ships and items, and the quests it opens. In the intro (to its home port's
	/// part) its two quests win what its stored data (Resources/TutorialData: RTS1_END, RTS2_END) has: 500 gold and 500 food
	/// each, and the second the frigate still to build (ship 3 at level 0), which the home port's part builds; a ship won after the intro
	/// also arrives still to build (level 0), for the player to build at home.</summary>
	SvQuestResultData Clear(SvQuestAllData q, JsonElement quest)
	{
		bool first = q.is_cleared == 0, intro = user.InIntroQuests;
		q.is_cleared = 1;
		q.is_new = 0;
		var p = user.Param;
		var result = intro ? new SvQuestResultData { win_gold = 500, win_food = 500, win_ship_list = new int[0], reward_list = new SvItemData[0], crew_list = new long[0] }
			: new SvQuestResultData { win_gold = quest.GetProperty("win_gold").GetInt32(), win_food = quest.GetProperty("win_food").GetInt32(),
			win_cp = first ? quest.GetProperty("win_gem").GetInt32() : 0, win_landmark = first ? quest.GetProperty("win_landmark").GetInt32() : 0,
			win_ship_list = new int[0], reward_list = JsonSerializer.Deserialize<SvItemData[]>(quest.GetProperty("reward_list").GetRawText(), json), crew_list = new long[0] };
		p.gold = Math.Min(p.gold + result.win_gold, p.gold_max);
		p.food = Math.Min(p.food + result.win_food, p.food_max);
		user.CpFree += result.win_cp;
		foreach (SvItemData item in result.reward_list) GiveItem(item);
		if (result.win_landmark != 0 && !user.Landmarks.Any(l => l.landmark_id == result.win_landmark))	// a won landmark is built at home
			user.Landmarks.Add(new SvLandmarkAllData { user_landmark_id = user.NewId(), landmark_id = result.win_landmark, level = 1, type = LandmarkInt(result.win_landmark, "type") });
		int ship = intro ? (q.quest_id == 102 ? 3 : 0) : quest.GetProperty("win_ship").GetInt32();
		if (first && ship != 0)
		{
			result.win_ship_list = new[] { ship };
			user.Ships.Add(new SvShipAllData { key = user.NewId(), ship_id = ship, level = 0, sortie_index = -1 });
		}
		JsonElement crew_id;
		if (first && !intro && quest.TryGetProperty("crew_drop", out crew_id))	// a crew who joins at the first clear (crewList)
		{
			SvUserCrewData crew = NewCrew(baseData.GetProperty("crewList").EnumerateArray().First(x => x.GetProperty("id").GetInt32() == crew_id.GetInt32()), "Reef Diver");
			user.Crews.Add(crew);
			result.crew_list = new[] { crew.user_crew_id };
		}
		foreach (JsonElement next in Quests().Where(n => n.GetProperty("activate_condition").GetInt32() == 1 && n.GetProperty("activate_parameter").GetInt32() == q.quest_id))
			OpenQuest(next.GetProperty("id").GetInt32());
		if (first) foreach (SvProductAllData store in user.Products) Produce(user, store, Now(), false);	// a hub the quest opens may produce (GameServer.Home.cs)
		JsonElement awaken;
		if (first && quest.TryGetProperty("awaken_hero_personal_id", out awaken) && awaken.GetInt32() != 0)	// an awakening quest awakens its hero, whom the result names
		{
			result.awakening_personal_id = awaken.GetInt32();
			foreach (JsonElement hero in baseData.GetProperty("heroList").EnumerateArray().Where(h => h.GetProperty("personal_id").GetInt32() == awaken.GetInt32()))
			{
				int id = hero.GetProperty("id").GetInt32();
				foreach (SvUserHeroData h in user.Heroes.Where(h => h.hero_id == id)) h.awakening_type = (int)HeroAwakeningTypeDef.Awakening;
				SvUnlockData unlock = user.Unlocks.Find(u => u.item_category == ItemDef.HERO && u.item_id == id);
				if (unlock != null) unlock.param_0 = ((int)HeroAwakeningTypeDef.Awakening).ToString();
			}
		}
		return result;
	}

	/// <summary>The user's experience against userLevelList; a new level raises stamina and friends.</summary>
	void LevelUp(SvLevelupData levelup)
	{
		user.Param.exp += 60;
		foreach (JsonElement l in baseData.GetProperty("userLevelList").EnumerateArray())
		{
			if (l.GetProperty("level_id").GetInt32() != user.Param.level + 1 || user.Param.exp < l.GetProperty("req_exp").GetInt32()) continue;
			user.Param.level++;
			user.Param.stamina_max = l.GetProperty("stamina_max").GetInt32();
			user.Param.stamina = Math.Max(user.Param.stamina, user.Param.stamina_max);
			user.FriendMax = l.GetProperty("friend_max").GetInt32();
		}
		levelup.level = user.Param.level;
		levelup.stamina_max = user.Param.stamina_max;
		levelup.friend_max = user.FriendMax;
	}
}
