// Stand-in for the game server: the home menus' requests (present box, item box, missions,
// crews, heroes, hero talk, options and the account transfer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public partial class GameServer
{
	public partial class User
	{
		public List<SvPresent> Presents = new List<SvPresent>();
		public int PresentsReceived;
		public bool MailOpenedToday;
		public DateTime MissionDay;
		public List<int> MissionsReceived = new List<int>(), AchievementsReceived = new List<int>();
		public string TransferHash;	// the hash of the transfer password, once one is registered

	}

	partial void NewUserMenus(User u)
	{
		// the leader not yet met (a talk on the island), the first mate met; presents: items (potions, the gold and food tickets, the Parrot
		// and the Monkey Lady), and heroes and crews to recruit
		u.Unlocks.Add(new SvUnlockData { item_category = ItemDef.HERO, item_id = 1, param_0 = "-1" });
		u.Unlocks.Add(new SvUnlockData { item_category = ItemDef.HERO, item_id = 2, param_0 = "0" });
		u.Presents.Add(Present(u, "Welcome aboard", "A gift for your first voyage.", new SvItemData { category = ItemDef.STAMINA_RECOVERY_POTION, id = 0, num = 2 }, new SvItemData { category = ItemDef.GOLD, num = 1000 },
			new SvItemData { category = ItemDef.HERO_WANTED_POSTER, id = 24, num = 1 }, new SvItemData { category = ItemDef.PVP_RECOVERY_POTION, id = 0, num = 2 }, new SvItemData { category = ItemDef.GOLD_RESOURCE_TICKET, id = 5000, num = 3 },
			new SvItemData { category = ItemDef.FOOD_RESOURCE_TICKET, id = 5000, num = 1 }, new SvItemData { category = ItemDef.PARROT, id = 1, num = 1 }, new SvItemData { category = ItemDef.MONKEY_LADY, id = 1, num = 1 }));
		u.Presents.Add(Present(u, "New recruits", "Two heroes and three crews join you.", new SvItemData { category = ItemDef.HERO, id = 1, num = 2 }, new SvItemData { category = ItemDef.CREW, id = 1, num = 3 }));
		u.Presents.Add(Present(u, "Notice", "The harbour opens at dawn.", null));
	}

	private static SvPresent Present(User u, string title, string body, params SvItemData[] rewards)
	{
		return new SvPresent { user_present_id = u.NewId(), is_new = 1, title = title, body = body, received_time = Now(), limit_time = -1,
			reward_list = rewards ?? new SvItemData[0] };
	}

	partial void AddMenuApi()
	{
		// Options: rename, invite code, transfer password, and the data transfer that swaps in a parked account.
		api["game/InputUserName.do"] = f =>
		{
			string name = f.TryGetValue("name", out string v) ? v.Trim() : string.Empty;
			if (name == string.Empty) return Error(1, "the name is empty");
			user.Param.name = name;
			return Ok(("user_data", UserData()));
		};
		Switches["enable_invite"] = 1;
		api["atom/AtomInvite.do"] = f => Ok(("invite_code", user.FriendCode.ToString()), ("invite_url", RootUrl + "web/invite?code=" + user.FriendCode));
		api["common/AccountTransferPasswordRegist.do"] = f =>
		{
			if (!f.TryGetValue("account_id", out string id) || id != user.AccountId) return Error(1, "not this account");
			user.TransferHash = f["password"];
			return Ok();
		};
		noLogin.Add("common/AccountTransfer.do");
		api["common/AccountTransfer.do"] = f =>
		{
			f.TryGetValue("account_id", out string id);
			f.TryGetValue("password", out string hash);
			User to = user != null && user.AccountId == id ? user : Parked().Find(a => a.AccountId == id);
			if (to == null || string.IsNullOrEmpty(to.TransferHash) || to.TransferHash != hash) return Error(1, "wrong account id or password");
			if (to != user)
			{
				Parked().Remove(to);
				if (user != null) Parked().Add(user);
				user = to;
				if (AccountsFile() != null) File.WriteAllText(AccountsFile(), JsonSerializer.Serialize(parked, json));
			}
			user.LoggedIn = false;
			return Ok(("account_id", user.AccountId), ("account_hash", hash));
		};

		// Heroes: favourite lock, sale (gold for the hero, free gacha points for its crews), leader.
		api["game/LockFavoriteHero.do"] = f =>
		{
			List<long> ids = FormIds(f, "user_hero_ids"), locks = FormIds(f, "locks");
			for (int i = 0; i < ids.Count && i < locks.Count; i++) if (user.Hero(ids[i]) != null) user.Hero(ids[i]).is_locked = (int)locks[i];
			return Ok();
		};
		api["game/SellUserHeroes.do"] = f =>
		{
			List<SvUserHeroData> heroes = FormIds(f, "user_hero_id").Select(user.Hero).ToList();
			if (heroes.Any(h => h == null || h.is_leader == 1 || h.is_locked == 1)) return Error(1, "a leader, a locked hero or no hero");
			int heroPrice = heroes.Sum(h => SellPrice(h.rarity, "hero_price"));
			List<SvUserCrewData> crews = user.Crews.Where(c => heroes.Any(h => h.user_hero_id == c.user_hero_id)).ToList();
			int crewPrice = crews.Sum(c => SellPrice(c.rarity, "crew_price"));
			user.Heroes.RemoveAll(heroes.Contains);
			user.Crews.RemoveAll(crews.Contains);
			Give(new SvItemData { category = ItemDef.GOLD, num = heroPrice });
			user.Param.free_gacha_point += crewPrice;
			return Ok(("total_hero_price", heroPrice), ("total_crew_price", crewPrice), ("user_data", UserData()));
		};
		api["game/SetLeader.do"] = f =>
		{
			SvUserHeroData leader = user.Hero(FormIds(f, "user_hero_id").FirstOrDefault());
			if (leader == null) return Error(1, "no such hero");
			foreach (SvUserHeroData h in user.Heroes) h.is_leader = h == leader ? 1 : 0;
			return Ok(("user_data", UserData()));
		};

		// Crews: put on a hero (a crew left out of the hero's list goes), release (food), upgrade (food), fire, sell (free gacha points).
		api["game/PutUserCrews.do"] = f =>
		{
			SvUserHeroData hero = user.Hero(FormIds(f, "user_hero_id").FirstOrDefault());
			List<long> ids = FormIds(f, "user_crew_id");
			if (hero == null || ids.Count > hero.slot_num || ids.Any(id => user.Crews.All(c => c.user_crew_id != id))) return Error(1, "no such hero or crew, or no free slot");
			user.Crews.RemoveAll(c => c.user_hero_id == hero.user_hero_id && !ids.Contains(c.user_crew_id));
			foreach (SvUserCrewData c in user.Crews) if (ids.Contains(c.user_crew_id)) c.user_hero_id = hero.user_hero_id;
			return Ok(("team", user.Team(hero)), ("user_data", UserData()));
		};
		api["game/ReleaseUserCrews.do"] = f => CrewChange(f, c => CrewCost(c, c.level, "req_food_fire", "fire_coefficient"), c => c.user_hero_id = 0);
		api["game/UpgradeUserCrew.do"] = f => CrewChange(f, c => CrewCost(c, c.level + 1, "req_food_lv", "level_up_coefficient"), c =>
		{
			c.level++;
			c.hp += c.base_hp;
			c.atk += c.base_atk;
		});
		api["game/FireUserCrews.do"] = f =>
		{
			List<long> ids = FormIds(f, "user_crew_id");
			user.Crews.RemoveAll(c => ids.Contains(c.user_crew_id));
			return Ok();
		};
		api["game/SellUserCrews.do"] = f =>
		{
			List<long> ids = FormIds(f, "user_crew_id");
			List<SvUserCrewData> crews = user.Crews.Where(c => ids.Contains(c.user_crew_id)).ToList();
			if (crews.Count == 0) return Error(1, "no such crew");
			int price = crews.Sum(c => SellPrice(c.rarity, "crew_price"));
			user.Crews.RemoveAll(crews.Contains);
			user.Param.free_gacha_point += price;
			return Ok(("total_price", price), ("user_data", UserData()));
		};

		// Hero talk: a meeting's drama is played (the hero is met), an awakening opens its first quest, a crew's talk marks the hero.
		api["game/OpenDramaEncount.do"] = f => HeroUnlock(f, "0", null);
		api["game/OpenAwakeningQuest.do"] = f =>
		{
			JsonElement hero = baseData.GetProperty("heroList").EnumerateArray().FirstOrDefault(h => h.GetProperty("id").GetInt32() == FormInt(f, "hero_id"));
			JsonElement personal = hero.ValueKind != JsonValueKind.Object ? hero
				: baseData.GetProperty("heroPersonalList").EnumerateArray().FirstOrDefault(p => p.GetProperty("id").GetInt32() == hero.GetProperty("personal_id").GetInt32());
			int quest = personal.ValueKind == JsonValueKind.Object ? personal.GetProperty("awaken_start_quest_id").GetInt32() : 0;
			if (quest == 0) return Error(1, "the hero has no awakening quest");
			if (user.Quests.All(q => q.quest_id != quest)) user.Quests.Add(new SvQuestAllData { quest_id = quest, is_new = 1 });
			return HeroUnlock(f, "1", ("quest_id", quest));
		};
		api["game/OpenUnitCommunication.do"] = f =>
		{
			SvUserHeroData hero = user.Hero(FormIds(f, "user_hero_id").FirstOrDefault());
			if (hero == null) return Error(1, "no such hero");
			// The talk's step is reached for its kind (hero level, HP, attack, crews' levels), and its reward is given.
			JsonElement talk = baseData.GetProperty("unitCommuList").EnumerateArray().FirstOrDefault(t => t.GetProperty("id").GetInt32() == FormInt(f, "unit_commu_id"));
			if (talk.ValueKind != JsonValueKind.Object) return Error(1, "no such talk");
			int step = talk.GetProperty("progress").GetInt32();
			switch (talk.GetProperty("commu_type").GetInt32())
			{
				case 1: hero.hero_level_achieve = step; break;
				case 2: hero.hero_hp_achieve = step; break;
				case 3: hero.hero_atk_achieve = step; break;
				case 4: hero.crew_level_achieve = step; break;
			}
			if (talk.GetProperty("item_category").GetInt32() != 0)
				Give(new SvItemData { category = talk.GetProperty("item_category").GetInt32(), id = talk.GetProperty("item_id").GetInt32(), num = talk.GetProperty("item_num").GetInt32() });
			return Ok(("hero", hero), ("user_data", UserData()));
		};

		// Present box: unreceived presents are listed; receiving one (or all that hold rewards) gives its rewards.
		api["game/GetUserPresent.do"] = f =>
		{
			Missions();
			user.MailOpenedToday = true;
			return Ok(("presents", Presents()));
		};
		api["game/OpenPresent.do"] = f =>
		{
			foreach (long id in FormIds(f, "user_present_id")) { var p = user.Presents.Find(x => x.user_present_id == id); if (p != null) p.is_new = 0; }
			return Ok();
		};
		api["game/ReceivePresent.do"] = f =>
		{
			long id = FormIds(f, "user_present_id").FirstOrDefault();
			foreach (SvPresent p in user.Presents.Where(x => x.is_received == 0 && (id == 0 ? x.reward_list.Length > 0 : x.user_present_id == id)).ToList())
			{
				foreach (SvItemData r in p.reward_list) Give(r);
				p.is_received = 1;
				user.PresentsReceived++;
			}
			return Ok(("presents", Presents()), ("is_delete", FormInt(f, "is_delete")), ("user_data", UserData()));
		};
		api["game/DeletePresent.do"] = f =>
		{
			var ids = FormIds(f, "user_present_id");
			user.Presents.RemoveAll(p => ids.Contains(p.user_present_id) || (ids.Contains(0) && p.reward_list.Length == 0));
			return Ok();
		};

		// Missions: two daily ones (log in, open the present box) and one achievement (receive a present).
		api["game/GetUserDailyMission.do"] = f => Ok(("missions", Missions()));
		api["game/ReceiveUserDailyMissionItem.do"] = f =>
		{
			SvDailyMission m = Missions().FirstOrDefault(x => x.mission_id == FormInt(f, "mission_id"));
			if (m == null || m.is_completed == 0 || m.is_received == 1) return Error(1, "the mission is not done or already received");
			foreach (SvItemData r in m.reward_list) Give(r);
			user.MissionsReceived.Add(m.mission_id);
			return Ok(("user_data", UserData()));
		};
		api["game/GetUserAchievement.do"] = f => Ok(("achievements", Achievements()));
		api["game/ReceiveUserAchievementItem.do"] = f =>
		{
			SvAchievement a = Achievements().FirstOrDefault(x => x.achievement_id == FormInt(f, "achievement_id"));
			if (a == null || a.is_receivable == 0) return Error(1, "the achievement is not reached or already received");
			foreach (SvItemData r in a.reward_list) Give(r);
			user.AchievementsReceived.Add(a.achievement_id);
			return Ok(("user_data", UserData()));
		};
	}

	/// <summary>Today's daily missions (the day starts at 05:00).</summary>
	private SvDailyMission[] Missions()
	{
		DateTime day = LocalNow().AddHours(-5).Date;
		if (user.MissionDay != day) { user.MissionDay = day; user.MailOpenedToday = false; user.MissionsReceived.Clear(); }
		return new[] { Mission(1, "Daily login", "Log in today.", 1, new SvItemData { category = ItemDef.GOLD, num = 500 }),
			Mission(2, "Read the mail", "Open the present box.", user.MailOpenedToday ? 1 : 0, new SvItemData { category = ItemDef.STAMINA_RECOVERY_POTION, num = 1 }) };
	}

	private SvDailyMission Mission(int id, string title, string text, int val, SvItemData reward)
	{
		return new SvDailyMission { mission_id = id, title_text = title, explain_text = text, val = Math.Min(val, 1), max_val = 1, is_completed = val >= 1 ? 1 : 0,
			is_received = user.MissionsReceived.Contains(id) ? 1 : 0, reward_list = new[] { reward } };
	}

	private SvAchievement[] Achievements()
	{
		bool got = user.AchievementsReceived.Contains(1);
		return new[] { new SvAchievement { achievement_id = 1, title_text = "Mail carrier", explain_text = "Receive a present.", val = user.PresentsReceived, next_val = 1,
			progress = got ? 1 : 0, progress_max = 1, is_receivable = !got && user.PresentsReceived >= 1 ? 1 : 0, reward_list = new[] { new SvItemData { category = ItemDef.CP, num = 10 } } } };
	}

	/// <summary>The accounts this server keeps besides its user, which a data transfer swaps in (gameserver_accounts.json
	/// beside the user's file); at first one ready account, "2000000001" with the transfer password "captain2".</summary>
	private List<User> parked;

	private List<User> Parked()
	{
		if (parked != null) return parked;
		if (AccountsFile() != null && File.Exists(AccountsFile())) return parked = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(AccountsFile()), json);
		User other = NewUser("2000000001");
		other.Param.name = "Second Captain";
		other.TransferHash = LoginUtil.CreateHash("captain2");
		other.KiyakuConsent = 1;
		other.IntroProgress = (int)TutorialIntroDef.End;	// a player past the intro tutorial
		return parked = new List<User> { other };
	}

	private string AccountsFile()
	{
		return userFile == null ? null : Path.Combine(Path.GetDirectoryName(userFile), "gameserver_accounts.json");
	}

	/// <summary>Gives a reward: resources up to their maximum, new heroes and crews (of the master data's hero or crew id), items counted.</summary>
	private void Give(SvItemData r)
	{
		switch (r.category)
		{
			case ItemDef.GOLD: user.Param.gold = Math.Min(user.Param.gold + r.num, user.Param.gold_max); break;
			case ItemDef.FOOD: user.Param.food = Math.Min(user.Param.food + r.num, user.Param.food_max); break;
			case ItemDef.CP: user.CpFree += r.num; break;
			case ItemDef.HERO:
				for (int i = 0; i < r.num; i++) AddHero(r.id);
				break;
			case ItemDef.CREW:
				JsonElement c = baseData.GetProperty("crewList").EnumerateArray().First(x => x.GetProperty("id").GetInt32() == r.id);
				for (int i = 0; i < r.num; i++) user.Crews.Add(NewCrew(c, CrewNames[user.Crews.Count % CrewNames.Length]));
				break;
			default: user.Item(r.category, r.id).num += r.num; break;
		}
	}

	private static readonly string[] CrewNames = { "Jack", "Anne", "Mary", "Ned", "Calico" };

	/// <summary>A new crew of a master data row (crewList) at level 1, with the row's HP, attack and skill.</summary>
	SvUserCrewData NewCrew(JsonElement c, string name)
	{
		int hp = c.GetProperty("init_hp").GetInt32(), atk = c.GetProperty("init_atk").GetInt32();
		return new SvUserCrewData { user_crew_id = user.NewId(), crew_id = c.GetProperty("id").GetInt32(), name = name, level = 1, rarity = 1, visual_id = 1,
			base_hp = hp, hp = hp, base_atk = atk, atk = atk, skill1_id = c.GetProperty("skill1_id").GetInt32() };
	}

	/// <summary>Sets the state of the hero's unlock record (-1 not met, 0 met, 1 awakening opened).</summary>
	private Dictionary<string, object> HeroUnlock(Dictionary<string, string> f, string state, (string, object)? field)
	{
		SvUnlockData unlock = user.Unlocks.Find(u => u.item_category == ItemDef.HERO && u.item_id == FormInt(f, "hero_id"));
		if (unlock == null) user.Unlocks.Add(unlock = new SvUnlockData { item_category = ItemDef.HERO, item_id = FormInt(f, "hero_id") });
		unlock.param_0 = state;
		return field == null ? Ok(("user_data", UserData())) : Ok(field.Value, ("user_data", UserData()));
	}

	/// <summary>Pays a crew's cost in food and applies the change; the reply carries the crew and the user.</summary>
	private Dictionary<string, object> CrewChange(Dictionary<string, string> f, Func<SvUserCrewData, int> cost, Action<SvUserCrewData> change)
	{
		SvUserCrewData crew = user.Crews.Find(c => c.user_crew_id == FormIds(f, "user_crew_id").FirstOrDefault());
		if (crew == null || cost(crew) < 0) return Error(1, "no such crew, or at its last level");
		if (user.Param.food < cost(crew)) return Error(1, "not enough food");
		user.Param.food -= cost(crew);
		change(crew);
		return Ok(("crew", crew), ("user_data", UserData()));
	}

	/// <summary>The food a crew's level costs (crew growth and rarity tables of the master data); -1 past the last level.</summary>
	private int CrewCost(SvUserCrewData crew, int level, string field, string coefficient)
	{
		foreach (var g in baseData.GetProperty("crewGrowthTypeList").EnumerateArray())
			foreach (var l in g.GetProperty("level").EnumerateArray())
				if (l.GetProperty("level_id").GetInt32() == level)
					foreach (var r in baseData.GetProperty("crewRarityTypeList")[0].GetProperty("rarity").EnumerateArray())
						if (r.GetProperty("rarity_id").GetInt32() == crew.rarity) return (int)(l.GetProperty(field).GetInt32() * r.GetProperty(coefficient).GetSingle());
		return -1;
	}

	/// <summary>What a hero or a crew of a rarity sells for (unitSellingList of the master data).</summary>
	private int SellPrice(int rarity, string field)
	{
		foreach (var r in baseData.GetProperty("unitSellingList").EnumerateArray())
			if (r.GetProperty("id").GetInt32() == rarity) return r.GetProperty(field).GetInt32();
		return 0;
	}

	private SvPresent[] Presents()
	{
		return user.Presents.Where(p => p.is_received == 0).ToArray();
	}
}
