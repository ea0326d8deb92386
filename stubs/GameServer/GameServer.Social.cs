// Stand-in for the game server: friends, visiting another player's base, PvP (ranking, logs,
// defence formation, battles) and the chat server (served here under chat/, rooms and messages in
// memory). The other players are kept with the one user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public partial class GameServer
{
	const int FriendRequested = 1, FriendReceived = FriendWindow.FriendStatus.RecievedApproval, FriendAccepted = FriendWindow.FriendStatus.Friend;
	const int ChatChannels = 5, ChatRoomExists = ResCode.CHAT_GROUPROOM_CREATE_ALREADY_EXIST, ChatKeep = 60;
	const int GoldStore = 2, FoodStore = 3;	// shipObjectList

	/// <summary>Another player: what others see of them, their friend code, their fleet and PvP points.</summary>
	public class Player
	{
		public SvFriendProfileData Profile;
		public int FriendCode, RankPoint, Gold, Food;
		public List<SvShipAllData> Ships = new List<SvShipAllData>();
	}

	public partial class User
	{
		public List<Player> Others = new List<Player>();
		public int RankPoint = 1000, PvPReadyCount, PvPOpponent;
		public long PvPBattleId, PvPRevengeLog, LastAttack;
		public Dictionary<long, int> DefenceSortie = new Dictionary<long, int>();	// ship key -> sortie index of the defence fleet
		public List<SvPvPBattleAttackLog> AttackLogs = new List<SvPvPBattleAttackLog>();
		public List<SvPvPBattleDefenceLog> DefenceLogs = new List<SvPvPBattleDefenceLog>();
		public Player Other(int user_id) { return Others.Find(o => o.Profile.user_id == user_id); }
		public SvFriendProfileData Friend(int user_id) { return Friends.Find(f => f.user_id == user_id); }
	}

	// The chat server's state: not kept with the user (a restart empties the rooms).
	readonly Dictionary<int, string> chatRooms = new Dictionary<int, string>();
	readonly List<(int chan, SSvChatMessage msg)> chatMessages = new List<(int, SSvChatMessage)>();
	string chatKey;
	int chatChannel = -1;

	static readonly string[] Greetings = { "Fair winds, captains!", "Anyone up for a raid?", "Looking for friends, send me a request." };
	static readonly string[] PlayerNames = { "Anne", "Barbarossa", "Calico Jack", "Drake", "Edward", "Grace", "Henry", "Ivy" };

	/// <summary>Three other players to find, fight and visit; one of them has asked to be a friend, one has raided the base: the raid
	/// took what the stores of the user's ships held and cost the user points.</summary>
	partial void NewUserSocial(User u)
	{
		for (int i = 0; i < 3; i++) NewPlayer(u);
		AddDummyFriend(u, "received", u.Others[0]);
		Player raider = u.Others[1];
		List<SvShipAllData> fleet = u.Ships.Select(u.ShipToSend).ToList();
		Stores(fleet, u.Param.gold, u.Param.food);
		var log = new SvPvPBattleDefenceLog { defence_log_id = u.NewId(), name = raider.Profile.name, user_id = raider.Profile.user_id,
			level = raider.Profile.level, rank_point = raider.RankPoint, is_succeed = 0, gold = fleet.Sum(s => s.plunder_gold), food = fleet.Sum(s => s.plunder_food),
			star = random.Next(1, 4), rank_point_changed = -10, is_new = 1, battle_date = Now() - random.Next(60, 3600) * 1000L, party = raider.Ships.ToArray() };
		u.DefenceLogs.Add(log);
		u.Param.gold -= log.gold;
		u.Param.food -= log.food;
		u.RankPoint += log.rank_point_changed;
	}

	/// <summary>Another player; their friend codes are 100000001, 100000002, ... in turn, to be found by the search. Their fleet is the
	/// master data's by their level: the flagship and a ship more every 8 levels, each ship with a gold and a food store and a hero
	/// of a rarity their level reaches (a rarity more every 5 levels), at their level.</summary>
	Player NewPlayer(User u)
	{
		string name = PlayerNames[random.Next(PlayerNames.Length)] + " " + random.Next(10, 99);
		int level = random.Next(1, 20);
		List<JsonElement> heroes = baseData.GetProperty("heroList").EnumerateArray()
			.Where(h => h.GetProperty("is_mob").GetInt32() == 0 && h.GetProperty("init_rarity").GetInt32() <= 1 + level / 5).ToList();
		var p = new Player { FriendCode = 100000001 + u.Others.Count, RankPoint = random.Next(900, 1100), Gold = random.Next(500, 3000), Food = random.Next(500, 3000) };
		for (int i = 0; i < 1 + level / 8; i++)
		{
			var ship = new SvShipAllData { key = u.NewId(), sortie_index = 100 + i, level = 1, ship_id = i + 1 };
			ship.objdata = new[] { GoldStore, FoodStore }.Select((store, index) => new SvShipObjectOne { user_ship_id = ship.key, user_ship_obj_id = u.NewId(),
				index = index, level = 1, obj_id = store, hp = ShipObjLevel(store, 1).GetProperty("hp").GetInt32() }).ToArray();
			JsonElement h = heroes[random.Next(heroes.Count)];
			var hero = new SvUserHeroData { user_hero_id = u.NewId(), user_ship_id = ship.key, hero_id = h.GetProperty("id").GetInt32(), personal_id = h.GetProperty("personal_id").GetInt32(),
				rarity = h.GetProperty("init_rarity").GetInt32(), slot_num = 1, cannon_skill = h.GetProperty("init_cannon_skill").GetInt32(),
				cannon_interval = h.GetProperty("init_cannon_interval").GetInt32(), is_leader = i == 0 ? 1 : 0 };
			hero.level = Math.Min(level, MasterRarity(hero.rarity).GetProperty("levelcap").GetInt32());
			SetStats(hero);
			ship.soldiers = new[] { new SvSoldierTeamObj { hero = hero, crew_list = new SvUserCrewData[0] } };
			p.Ships.Add(ship);
		}
		SvUserHeroData leader = p.Ships[0].soldiers[0].hero;
		p.Profile = new SvFriendProfileData { user_id = random.Next(1000000, 2000000), name = name, level = level, hero_id = leader.hero_id,
			hero_rarity = leader.rarity, hero_level = leader.level, hero_hp = leader.hp, hero_atk = leader.atk, hero_cannon_skill = leader.cannon_skill,
			hero_cannon_interval = leader.cannon_interval, last_play_time = Now() - random.Next(60, 86400) * 1000L };
		u.Others.Add(p);
		return p;
	}

	/// <summary>Gold and food as the ships' stores hold them (a store takes its ship level's gold_max or food_max, as the game
	/// shows a store's capacity), the ships in turn: what a win may take from each ship.</summary>
	void Stores(List<SvShipAllData> ships, int gold, int food)
	{
		foreach (SvShipAllData s in ships)
		{
			JsonElement lv = ShipLevel(s, s.level);
			s.plunder_gold = s.objdata.Any(o => o.obj_id == GoldStore) ? Math.Min(gold, lv.GetProperty("gold_max").GetInt32()) : 0;
			s.plunder_food = s.objdata.Any(o => o.obj_id == FoodStore) ? Math.Min(food, lv.GetProperty("food_max").GetInt32()) : 0;
			gold -= s.plunder_gold;
			food -= s.plunder_food;
		}
	}

	/// <summary>The debug friend request (dbg/DbgDummyFriend.do, command "received" or "friend"): a new
	/// other player who has asked to be the user's friend (or already is one).</summary>
	public Dictionary<string, object> AddDummyFriend(string command)
	{
		if (command != "received" && command != "friend") return Error(1, "unknown command " + command);
		AddDummyFriend(user, command, NewPlayer(user));
		return Ok();
	}

	void AddDummyFriend(User u, string command, Player p)
	{
		u.Friends.Add(Profile(p, command == "friend" ? FriendAccepted : FriendReceived));
	}

	SvFriendProfileData Profile(Player p, int status)
	{
		var f = System.Text.Json.JsonSerializer.Deserialize<SvFriendProfileData>(System.Text.Json.JsonSerializer.Serialize(p.Profile, json), json);
		f.status = status;
		f.is_new = status == 0 ? 0 : 1;
		return f;
	}

	partial void AddSocialApi()
	{
		//==================== friends ====================
		api["game/SearchFriend.do"] = f =>
		{
			Player p = user.Others.Find(o => o.FriendCode == FormInt(f, "friend_code"));
			if (p == null) return Ok(("friend", new SvFriendProfileData()));	// the client shows "not found"
			SvFriendProfileData known = user.Friend(p.Profile.user_id);
			return Ok(("friend", Profile(p, known != null ? known.status : 0)));
		};
		api["game/RequestFriend.do"] = f =>
		{
			Player p = user.Other(FormInt(f, "user_id"));
			if (p == null) return Error(1, "No such player.");
			SvFriendProfileData known = user.Friend(p.Profile.user_id);
			if (known != null && known.status != FriendAccepted) return Error(ResCode.FRIEND_ALREADY_REGISTED, "A friend request between you and " + p.Profile.name + " is pending.");
			if (known != null) return Error(1, p.Profile.name + " is already on your friend list.");
			user.Friends.Add(Profile(p, FriendRequested));
			return Ok();
		};
		api["game/AcceptFriendRequest.do"] = f =>
		{
			SvFriendProfileData r = user.Friend(FormInt(f, "user_id"));
			if (r == null || r.status != FriendReceived) return Error(1, "There is no such friend request.");
			if (user.Friends.Count(x => x.status == FriendAccepted) >= user.FriendMax) return Error(1, "Your friend list is full.");
			r.status = FriendAccepted;
			r.is_new = 1;
			return Ok();
		};
		api["game/DenyFriendRequest.do"] = f => RemoveFriend(FormInt(f, "user_id"), FriendReceived, "There is no such friend request.");
		api["game/ReleaseFriend.do"] = f => RemoveFriend(FormInt(f, "user_id"), FriendAccepted, "This player is not your friend.");
		api["game/ReadFriend.do"] = f =>
		{
			int target = FormInt(f, "target");	// 1 friends, 2 requests, 3 both
			foreach (SvFriendProfileData x in user.Friends)
				if ((x.status == FriendAccepted && (target & FriendWindow.ReadTarget.FriendOnly) != 0) || (x.status == FriendReceived && (target & FriendWindow.ReadTarget.ApprovalOnly) != 0)) x.is_new = 0;
			return Ok();
		};
		api["game/GetProfile.do"] = f =>
		{
			Player p = user.Other(FormInt(f, "user_id"));
			if (p == null) return Error(1, "No such player.");
			SvFriendProfileData profile = Profile(p, user.Friend(p.Profile.user_id)?.status ?? 0);
			profile.rank = Rank(p.Profile.user_id);
			return Ok(("user", profile));
		};
		// The other's base as user_data; the client puts the name and level in from the friend list.
		api["game/GetUserDataOthers.do"] = f =>
		{
			Player p = user.Other(FormInt(f, "user_id"));
			if (p == null) return Error(1, "No such player.");
			var data = new UserData { ships = p.Ships.ToArray(), soldiers = p.Ships.SelectMany(s => s.soldiers).ToArray(), shipObjs = new SvShipObjectOne[0],
				param = new SvUserParam { name = p.Profile.name, level = p.Profile.level }, areas = new int[0], products = new SvProductAllData[0],
				unlocks = new SvUnlockData[0], landmarks = new SvLandmarkAllData[0], items = new SvItemData[0], friends = new SvFriendProfileData[0],
				cp = new SvUserCP(), campaign = new SvCampaignData[0] };
			return Ok(("user_id", p.Profile.user_id), ("server_time", Now()), ("user_data", data));
		};

		//==================== PvP ====================
		api["game/GetUserPvPRanking.do"] = f =>
		{
			List<SvRankingPlayer> all = Ranking();
			int top = FormInt(f, "top_num") > 0 ? FormInt(f, "top_num") : all.Count;	// 0: the whole list
			int me = all.FindIndex(r => r.user_id == user.UserId);
			long week = Now() - (long)LocalNow().TimeOfDay.TotalMilliseconds;
			return Ok(("ranking_id", 1), ("start_time", week), ("end_time", week + 7 * 86400000L), ("start_reward_time", week + 7 * 86400000L),
				("end_reward_time", week + 8 * 86400000L), ("top_players", all.Take(top).ToArray()),
				("near_players", all.Skip(Math.Max(0, me - 2)).Take(5).ToArray()),
				("reward_list", new[] { new SvRankingReward { start_rank = 1, end_rank = 1, items = new[] { new SvItemData { category = ItemDef.CP, id = 0, num = 100 } } },
					new SvRankingReward { start_rank = 2, end_rank = 10, items = new[] { new SvItemData { category = ItemDef.CP, id = 0, num = 30 } } } }));
		};
		api["game/GetPvPLog.do"] = f => Ok(("logs_attack", user.AttackLogs.AsEnumerable().Reverse().ToArray()), ("logs_defence", user.DefenceLogs.AsEnumerable().Reverse().ToArray()));
		api["game/OpenPvPLog.do"] = f =>
		{
			foreach (SvPvPBattleDefenceLog l in user.DefenceLogs) l.is_new = 0;	// the form repeats defence_log_ids: all new ones
			return Ok();
		};
		api["game/GetDefenseUserShip.do"] = f => Ok(("ships", DefenceShips().ToArray()), ("soldiers", user.Heroes.Select(user.Team).ToArray()));
		api["game/SetUserFormation.do"] = SetFleet;
		api["game/ConsumePvPCost.do"] = f =>
		{
			if (user.Param.pvp_cost < 1) return Error(1, "Not enough battle points.");
			user.Param.pvp_cost--;
			return Ok(("user_data", UserData()));
		};
		// An opponent from the other players (the attacker of a log for a revenge); searching again costs gold.
		api["game/ReadyPvPBattle.do"] = f =>
		{
			int count = FormInt(f, "ready_count");
			long revenge = FormIds(f, "revenge_log_id").FirstOrDefault();
			Player p;
			if (revenge != 0)
			{
				SvPvPBattleDefenceLog log = user.DefenceLogs.Find(l => l.defence_log_id == revenge);
				if (log == null || log.revenge_type != 0) return Error(1, "This battle can no longer be avenged.");
				p = user.Other(log.user_id);
			}
			else
			{
				if (count > 0)
				{
					if (user.Param.gold < NextOpponentGold(user.PvPReadyCount)) return Error(1, "Not enough gold.");
					user.Param.gold -= NextOpponentGold(user.PvPReadyCount);
				}
				List<Player> choice = user.Others.Where(o => o.Profile.user_id != user.PvPOpponent || user.Others.Count == 1).ToList();
				p = choice[random.Next(choice.Count)];
			}
			if (p == null) return Error(1, "No such player.");
			user.PvPReadyCount = count;
			user.PvPOpponent = p.Profile.user_id;
			user.PvPRevengeLog = revenge;
			return Ok(("opponent_data", Opponent(p)), ("points", new SvPvPPointData { win_my_rank_point = WinPoints(p), lose_my_rank_point = LosePoints(p),
				win_my_deco_point = 10, lose_my_deco_point = 2 }), ("leader", new SvPvPLeaderData { hero_id = p.Profile.hero_id, hero_level = p.Profile.hero_level,
				hero_rarity = p.Profile.hero_rarity }), ("next_ready_req_gold", NextOpponentGold(count)), ("user_data", UserData()));
		};
		api["game/StartPvPBattle.do"] = f =>
		{
			Player p = user.Other(user.PvPOpponent);
			if (p == null) return Error(1, "No opponent has been found.");
			if (FormIds(f, "user_ship_id").Any(k => user.Ship(k) == null)) return Error(1, "No such ship.");
			user.PvPBattleId = user.NewId();
			return Ok(("pvp_battle_id", user.PvPBattleId), ("opponent_data", Opponent(p)));
		};
		// The points move by the outcome; a win takes the gold and food the battle reports, at most what the opponent has.
		api["game/EndPvPBattle.do"] = f =>
		{
			Player p = user.Other(user.PvPOpponent);
			if (p == null || FormIds(f, "pvp_battle_id").FirstOrDefault() != user.PvPBattleId || user.PvPBattleId == 0) return Error(1, "This battle is over.");
			bool win = FormInt(f, "is_success") == 1;
			int gold = win ? Math.Min(FormInt(f, "gold"), p.Gold) : 0, food = win ? Math.Min(FormInt(f, "food"), p.Food) : 0;
			int change = win ? WinPoints(p) : -LosePoints(p);
			var result = new SvPvPResultData { my_rank_before = Rank(user.UserId), my_rank_point_before = user.RankPoint, my_deco_point_before = user.Param.deco_point,
				opponent_rank_point_before = p.RankPoint };
			user.RankPoint = Math.Max(0, user.RankPoint + change);
			p.RankPoint = Math.Max(0, p.RankPoint - change);
			p.Gold -= gold;
			p.Food -= food;
			user.Param.deco_point += win ? 10 : 2;
			user.Param.gold = Math.Min(user.Param.gold + gold, user.Param.gold_max);
			user.Param.food = Math.Min(user.Param.food + food, user.Param.food_max);
			result.my_rank = Rank(user.UserId);
			result.my_rank_point = user.RankPoint;
			result.my_deco_point = user.Param.deco_point;
			result.opponent_rank_point = p.RankPoint;
			result.opponent_rank = Rank(p.Profile.user_id);
			SvPvPBattleDefenceLog revenged = user.DefenceLogs.Find(l => l.defence_log_id == user.PvPRevengeLog);
			if (revenged != null) revenged.revenge_type = 1;
			user.AttackLogs.Add(new SvPvPBattleAttackLog { attack_log_id = user.NewId(), name = p.Profile.name, user_id = p.Profile.user_id, level = p.Profile.level,
				rank_point = p.RankPoint, is_succeed = win ? 1 : 0, gold = gold, food = food, star = Math.Min(3, FormInt(f, "point")), rank_point_changed = change,
				battle_date = Now(), party = p.Ships.ToArray() });
			user.PvPBattleId = 0;
			user.PvPRevengeLog = 0;
			user.LastAttack = Now();
			return Ok(("items", new SvItemData[0]), ("result", result), ("levelup", new SvLevelupData { level = user.Param.level, friend_max = user.FriendMax,
				stamina_max = user.Param.stamina_max, friend_max_before = user.FriendMax, stamina_max_before = user.Param.stamina_max }), ("user_data", UserData()));
		};

		//==================== chat server ====================
		// Entering the chat: a key for ChatStart; the first time, another player greets the world.
		api["chat/ChatEntry.do"] = f =>
		{
			if (chatMessages.Count == 0 && user.Others.Count > 0)
			{
				Player p = user.Others[random.Next(user.Others.Count)];
				chatMessages.Add((-1, new SSvChatMessage { uid = 1, cat = ChatCategoryName.ALL, user_id = p.Profile.user_id, user = p.Profile.name,
					msg = Greetings[random.Next(Greetings.Length)] }));
			}
			return Ok(("key", chatKey = Guid.NewGuid().ToString("N")), ("room_list", new[] { ChatCategoryName.CHANNEL, ChatCategoryName.ALL }));
		};
		api["chat/ChatStart.do"] = f =>
		{
			string key;
			if (!f.TryGetValue("key", out key) || key != chatKey) return Error(1, "The chat key is not valid.");
			return Ok(("room", new[] { new SSvChatRoom { cat = ChatCategoryName.SYSTEM, name = "System" }, new SSvChatRoom { cat = ChatCategoryName.CHANNEL, name = "Channel", say = 1 },
				new SSvChatRoom { cat = ChatCategoryName.ALL, name = "World", say = 1 } }), ("black_list", new int[0]));
		};
		api["chat/ChatGroupRoomList.do"] = f => Ok(("group_room_array", ChatRooms()));
		api["chat/ChatGroupRoomCreate.do"] = f =>
		{
			int chan = FormInt(f, "channel");
			if (chan < 0 || chan >= ChatChannels) return Error(1, "No such channel.");
			if (chatRooms.ContainsKey(chan)) return Error(ChatRoomExists, "The room exists already.");
			string title;
			chatRooms[chan] = f.TryGetValue("title", out title) && title != string.Empty ? title : "Channel " + (chan + 1);
			chatChannel = chan;
			return Ok(("group_room_array", ChatRooms()));
		};
		api["chat/ChatGroupRoomJoin.do"] = f =>
		{
			int chan = FormInt(f, "channel");
			if (!chatRooms.ContainsKey(chan)) return Error(1, "No such room.");
			chatChannel = chan;
			return Ok();
		};
		// A message (if any) is kept in its room; the answer is what the user can read: the world and their channel,
		// and when to ask again (seconds; the client asks at once after sending).
		api["chat/Chat.do"] = f =>
		{
			string cat, msg;
			f.TryGetValue("category", out cat);
			if (f.TryGetValue("message", out msg) && msg != string.Empty)
			{
				if (cat != ChatCategoryName.CHANNEL && cat != ChatCategoryName.ALL) return Error(1, "You cannot speak in this room.");
				if (cat == ChatCategoryName.CHANNEL && FormInt(f, "channel") != chatChannel) return Error(1, "You are not in this room.");
				chatMessages.Add((cat == ChatCategoryName.CHANNEL ? chatChannel : -1,
					new SSvChatMessage { uid = chatMessages.Count + 1, cat = cat, user_id = user.UserId, user = user.Param.name, msg = msg }));
			}
			var seen = chatMessages.Where(m => m.msg.cat == ChatCategoryName.ALL || m.chan == chatChannel).Select(m => m.msg).ToList();
			return Ok(("chat", seen.Skip(Math.Max(0, seen.Count - ChatKeep)).ToArray()), ("interval", 30));
		};

		Switches["enable_pvp"] = 1;
		Switches["enable_ranking"] = 1;
		Switches["enable_chat"] = 1;
	}

	/// <summary>SetUserFormation: the sortie order and the heroes aboard (hero 0: none) of the attack fleet or (is_defense)
	/// of the defence fleet; nothing changes when a ship or hero is unknown.</summary>
	Dictionary<string, object> SetFleet(Dictionary<string, string> f)
	{
		bool defence = FormInt(f, "is_defense") == 1;
		List<long> ships = FormIds(f, "user_ship_id"), heroes = FormIds(f, "user_hero_id"), index = FormIds(f, "sortie_index");
		if (ships.Count != heroes.Count || ships.Count != index.Count) return Error(1, "The formation's lists differ in length.");
		if (ships.Any(k => user.Ship(k) == null) || heroes.Any(h => h != 0 && user.Hero(h) == null)) return Error(1, "No such ship or hero.");
		if (defence) DefenceShips();
		for (int i = 0; i < ships.Count; i++)
		{
			foreach (SvUserHeroData old in user.Heroes.Where(h => (defence ? h.defense_user_ship_id : h.user_ship_id) == ships[i]))
				if (defence) old.defense_user_ship_id = 0; else old.user_ship_id = 0;
			if (heroes[i] != 0) { if (defence) user.Hero(heroes[i]).defense_user_ship_id = ships[i]; else user.Hero(heroes[i]).user_ship_id = ships[i]; }
			if (defence) user.DefenceSortie[ships[i]] = (int)index[i];
			else user.Ship(ships[i]).sortie_index = (int)index[i];
		}
		return Ok(("user_data", UserData()));
	}

	Dictionary<string, object> RemoveFriend(int user_id, int status, string msg)
	{
		SvFriendProfileData r = user.Friend(user_id);
		if (r == null || r.status != status) return Error(1, msg);
		user.Friends.Remove(r);
		return Ok();
	}

	SSvChatGroupRoom[] ChatRooms()
	{
		return Enumerable.Range(0, ChatChannels).Select(c => new SSvChatGroupRoom { chan = c, title = chatRooms.TryGetValue(c, out string t) ? t : string.Empty,
			user_num = c == chatChannel ? 1 : 0 }).ToArray();
	}

	/// <summary>The user and the other players by their PvP points, best first.</summary>
	List<SvRankingPlayer> Ranking()
	{
		SvUserHeroData leader = user.Heroes.Find(h => h.is_leader == 1) ?? new SvUserHeroData();
		var all = user.Others.Select(o => new SvRankingPlayer { user_id = o.Profile.user_id, name = o.Profile.name, level = o.Profile.level, point = o.RankPoint,
			last_attack_time = o.Profile.last_play_time, hero_id = o.Profile.hero_id, hero_rarity = o.Profile.hero_rarity, hero_level = o.Profile.hero_level }).ToList();
		all.Add(new SvRankingPlayer { user_id = user.UserId, name = user.Param.name, level = user.Param.level, point = user.RankPoint, last_attack_time = user.LastAttack, hero_id = leader.hero_id,
			hero_rarity = leader.rarity, hero_level = leader.level });
		all = all.OrderByDescending(r => r.point).ToList();
		for (int i = 0; i < all.Count; i++) all[i].rank = i + 1;
		return all;
	}

	int Rank(int user_id)
	{
		return Ranking().Find(r => r.user_id == user_id).rank;
	}

	// A win over a stronger player brings more; a loss to a weaker one costs more.
	int WinPoints(Player p) { return Math.Clamp(20 + (p.RankPoint - user.RankPoint) / 20, 5, 40); }
	int LosePoints(Player p) { return Math.Clamp(10 - (p.RankPoint - user.RankPoint) / 20, 2, 20); }
	static int NextOpponentGold(int ready_count) { return 50 * (ready_count + 1); }

	SvPvPBattleData Opponent(Player p)
	{
		Stores(p.Ships, p.Gold, p.Food);
		return new SvPvPBattleData { param = new SvOpponentParam { user_id = p.Profile.user_id, user_name = p.Profile.name, level = p.Profile.level, gold = p.Gold, food = p.Food },
			ships = p.Ships.ToArray() };
	}

	/// <summary>The user's ships as the defence fleet has them: its sortie order and the heroes put on board for defence
	/// (until one is set, the attack fleet's, kept from then on).</summary>
	List<SvShipAllData> DefenceShips()
	{
		if (user.DefenceSortie.Count == 0)
		{
			foreach (SvShipAllData s in user.Ships) user.DefenceSortie[s.key] = s.sortie_index;
			foreach (SvUserHeroData h in user.Heroes) h.defense_user_ship_id = h.user_ship_id;
		}
		return user.Ships.Select(s => new SvShipAllData { key = s.key, level = s.level, ship_id = s.ship_id, is_building = s.is_building, pos_x = s.pos_x, pos_y = s.pos_y,
			sortie_index = user.DefenceSortie.GetValueOrDefault(s.key, -1), objdata = user.ShipObjs.Where(o => o.user_ship_id == s.key).ToArray(),
			soldiers = user.Heroes.Where(h => h.defense_user_ship_id == s.key).Select(user.Team).ToArray() }).ToList();
	}
}
