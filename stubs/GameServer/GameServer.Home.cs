// Stand-in for the game server: the home base's requests (resources, buildings, ships, stamina).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public partial class GameServer
{
	/// <summary>The server's clock (ms since 1970): the wall clock, or the game's own clock when the host sets one.</summary>
	public static Func<long> Clock = () => DateTimeOffset.Now.ToUnixTimeMilliseconds();

	public partial class User
	{
		public long StaminaTime, PvpTime;	// when the point under way began to recover (server ms)

		/// <summary>
		/// The parameters as of the server clock: stamina and PvP cost come back a point every recovery_sec up
		/// to their max (above it, as a potion leaves them, they wait); their max_time is when they are full.
		/// </summary>
		SvUserParam Settle(SvUserParam p)
		{
			long now = Now();
			p.stamina_max_time = Regain(ref p.stamina, p.stamina_max, p.stamina_recovery_sec, ref StaminaTime, now);
			p.pvp_cost_max_time = Regain(ref p.pvp_cost, p.pvp_cost_max, p.pvp_cost_recovery_sec, ref PvpTime, now);
			return p;
		}

		static long Regain(ref int value, int max, int sec, ref long since, long now)
		{
			long step = sec * 1000L;
			if (value >= max || step <= 0 || since > now) since = now;	// full, or a clock behind the last start's (a new run)
			if (value >= max || step <= 0) return now;
			long n = Math.Min((now - since) / step, max - value);
			value += (int)n;
			since = value >= max ? now : since + n * step;
			return since + (max - value) * step;
		}
	}

	/// <summary>The home's "new" badges (GameDef.BADGE_*): the mail while a present is unread, the missions while a reward waits,
	/// the PvP log while a defence is unread.</summary>
	int BadgeFlags()
	{
		int flags = user.Presents.Any(p => p.is_new == 1 && p.is_received == 0) ? GameDef.BADGE_MAIL_BOX : 0;
		if (Missions().Any(m => m.is_completed == 1 && m.is_received == 0)) flags |= GameDef.BADGE_DAILY_MISSION;
		if (Achievements().Any(a => a.is_receivable == 1)) flags |= GameDef.BADGE_ACHIEVEMENT;
		if (user.DefenceLogs.Any(l => l.is_new == 1)) flags |= GameDef.BADGE_PVP_LOG;
		return flags;
	}

	/// <summary>The home port's buildings: the tavern, the gold and food ships (their stores full or empty), the inn and the dojo, each at level 1.</summary>
	void AddHomePort(User u, bool full)
	{
		foreach (int id in new[] { 1, 2, 3, 4, 5 })
			u.Landmarks.Add(new SvLandmarkAllData { user_landmark_id = u.NewId(), landmark_id = id, level = 1, type = LandmarkInt(id, "type") });
		foreach (int type in new[] { 1, 2 })
		{
			var p = new SvProductAllData { user_product_id = u.NewId(), type = type };
			u.Products.Add(p);
			Produce(u, p, Now(), full);
		}
	}

	/// <summary>A new account's buildings, the ships' stores full.</summary>
	partial void NewUserHome(User u)
	{
		AddHomePort(u, true);
		// the ships come once the tavern's quest is cleared; its lessons on collecting (MAP_ and SIM_EarnResource), which wait
		// for that clear, are done or not as the account's in-game progress says (NewUserTutorial sets it)
		u.Quests.Add(new SvQuestAllData { quest_id = 202, is_accepted = 1, is_cleared = 1 });
		long now = Now();
		// a brig to upgrade, a frigate still to build (level 0; an account that plays the intro's quests has the one
		// the second wins, as the intro's stored data), a galleon half way to level 2
		u.Ships.Add(new SvShipAllData { key = u.NewId(), ship_id = 2, level = 1, pos_x = 0, pos_y = -60 });
		u.ShipObjs.Add(new SvShipObjectOne { user_ship_id = u.LastId, user_ship_obj_id = u.NewId(), index = 0, level = 1, obj_id = 1, hp = 100, atk = 10 });	// the brig's cannon
		if (!u.InIntroQuests) u.Ships.Add(new SvShipAllData { key = u.NewId(), ship_id = 3, level = 0 });
		u.Ships.Add(new SvShipAllData { key = u.NewId(), ship_id = 4, level = 1, pos_x = -60, pos_y = -60, is_building = 1,
			last_build_start_time = now, last_build_end_time = now + 600000 });
		u.Item(ItemDef.STAMINA_RECOVERY_POTION, 0).num = 2;	// stamina potions
		u.Heroes.Add(new SvUserHeroData { user_hero_id = u.NewId(), rarity = 1, level = 1, slot_num = 1, hero_id = 2, personal_id = 2, hp = 100, atk = 10,
			cannon_skill = 10, cannon_interval = 10 });	// a mate ashore, to put on a ship
	}

	partial void AddHomeApi()
	{
		api["game/CollectResources.do"] = f =>
		{
			long now = Now();
			string[] ids = f["user_product_ids"].Split('_', StringSplitOptions.RemoveEmptyEntries), values = f["values"].Split('_');
			for (int i = 0; i < ids.Length; i++)
			{
				SvProductAllData p = user.Products.Find(x => x.user_product_id == long.Parse(ids[i]));
				if (p == null) return Error(1, "no product " + ids[i]);
				// what the store holds now: full at max_time, emptying at per_hour before it
				int held = (int)Math.Min(p.max, p.max - (p.max_time - now) / 3600000.0 * p.per_hour);
				int take = Math.Max(0, Math.Min(held, int.Parse(values[i])));
				if (p.type == 1) user.Param.gold = Math.Min(user.Param.gold + take, user.Param.gold_max);
				if (p.type == 2) user.Param.food = Math.Min(user.Param.food + take, user.Param.food_max);
				p.max_time = now + (long)(Math.Min(p.max, p.max - held + take) * 3600000.0 / p.per_hour);
			}
			return Ok(("user_data", UserData()));
		};
		api["game/UpgradeUserLandmark.do"] = f =>
		{
			SvLandmarkAllData l = UserLandmark(f);
			if (l == null || l.is_building == 1) return Error(1, "the building cannot be upgraded now");
			JsonElement next = LandmarkLevel(l.landmark_id, l.level + 1);
			if (next.ValueKind == JsonValueKind.Undefined) return Error(1, "the building is at its top level");
			if (!Pay(next.GetProperty("gold").GetInt32(), 0)) return Error(1, "too little gold and gems");
			long now = Now();
			l.is_building = 1;
			l.last_build_start_time = now;
			l.last_build_end_time = now + next.GetProperty("time").GetInt32() * 1000L;
			return Ok(("user_data", UserData()));
		};
		// The client raises the level itself once the upgrade is over: the reply does not carry it again.
		api["game/GetUserLandmark.do"] = f =>
		{
			SvLandmarkAllData l = UserLandmark(f);
			if (l == null) return Error(1, "no such building");
			if (l.is_building == 1 && l.last_build_end_time <= Now()) LevelUp(l);
			return Ok(("landmarks", new[] { l }), ("user_data", new UserData { products = user.Products.ToArray() }));
		};
		api["game/ImmediateBuildUserLandmark.do"] = f =>
		{
			SvLandmarkAllData l = UserLandmark(f);
			if (l == null || l.is_building == 0) return Error(1, "the building is not upgrading");
			// the client prices the time left by its own second count: a gem less is still taken
			int cost = GemsForTime(l.last_build_end_time - Now()), use = int.Parse(f["use_cp"]);
			if (use < cost - 1 || !user.SpendCp(use)) return Error(1, "too few gems");
			LevelUp(l);
			return Ok(("user_data", new UserData { cp = user.Cp(), products = user.Products.ToArray() }));
		};
		api["game/CancelUserLandmark.do"] = f =>
		{
			SvLandmarkAllData l = UserLandmark(f);
			if (l == null || l.is_building == 0) return Error(1, "the building is not upgrading");
			l.is_building = 0;
			user.Param.gold = Math.Min(user.Param.gold + LandmarkLevel(l.landmark_id, l.level + 1).GetProperty("gold").GetInt32() / 2, user.Param.gold_max);
			return Ok(("user_data", UserData()));
		};
		// Ships: an upgrade (a level-0 ship's build too) is done at once; a ship still building finishes with gems or is stopped.
		api["game/UpgradeUserShip.do"] = f =>
		{
			SvShipAllData ship = UserShip(f);
			JsonElement next = ShipLevel(ship, ship.level + 1);
			if (ship.is_building == 1 || next.ValueKind == JsonValueKind.Undefined) return Error(1, "the ship cannot be upgraded now");
			SvItemData drawings = user.Item(ItemDef.SHIP_DESIGN_DRAWING, ship.ship_id);	// the ship's design drawings
			int need = next.GetProperty("req_drawings").GetInt32();
			if (drawings.num < need || !Pay(next.GetProperty("gold").GetInt32(), 0)) return Error(1, "too little gold, gems or drawings");
			drawings.num -= need;
			ship.level++;
			Place(ship, f["pos_x"], f["pos_y"]);
			return Ok(("ships", new[] { user.ShipToSend(ship) }), ("user_data", new UserData { param = user.Param, cp = user.Cp() }));
		};
		api["game/ImmediateBuildUserShip.do"] = f =>
		{
			SvShipAllData ship = UserShip(f);
			if (ship.is_building == 0) return Error(1, "the ship is not building");
			int cost = GemsForTime(ship.last_build_end_time - Now()), use = int.Parse(f["use_cp"]);
			if (use < cost - 1 || !user.SpendCp(use)) return Error(1, "too few gems");
			ship.level++;
			ship.is_building = 0;
			Place(ship, f["pos_x"], f["pos_y"]);
			return Ok(("ships", new[] { user.ShipToSend(ship) }), ("user_data", new UserData { cp = user.Cp() }));
		};
		api["game/CancelUserShip.do"] = f =>
		{
			SvShipAllData ship = UserShip(f);
			if (ship.is_building == 0) return Error(1, "the ship is not building");
			ship.is_building = 0;
			ship.last_build_end_time = 0;
			user.Param.gold = Math.Min(user.Param.gold + ShipLevel(ship, ship.level + 1).GetProperty("gold").GetInt32() / 2, user.Param.gold_max);
			return Ok(("user_data", new UserData { param = user.Param }));
		};
		api["game/MoveUserShip.do"] = f =>
		{
			string[] ids = f["user_ship_ids"].Split('_'), xs = f["pos_x"].Split('_'), ys = f["pos_y"].Split('_');
			for (int i = 0; i < ids.Length; i++)
			{
				SvShipAllData ship = user.Ship(long.Parse(ids[i]));
				if (ship == null) return Error(1, "no ship " + ids[i]);
				Place(ship, xs[i], ys[i]);
			}
			return Ok();
		};
		api["game/GetUserShip.do"] = f =>
		{
			long key = long.Parse(f["user_ship_id"]);
			return Ok(("ships", user.Ships.Where(x => key == 0 || x.key == key).Select(user.ShipToSend).ToArray()));
		};
		api["game/UpgradeUserShipObj.do"] = f =>
		{
			SvShipObjectOne obj = user.ShipObjs.Find(x => x.user_ship_obj_id == long.Parse(f["user_ship_obj_id"]));
			JsonElement next = obj == null ? default : ShipObjLevel(obj.obj_id, obj.level + 1);
			if (next.ValueKind == JsonValueKind.Undefined) return Error(1, "the part cannot be upgraded");
			if (!Pay(next.GetProperty("gold").GetInt32(), 0)) return Error(1, "too little gold and gems");
			obj.level++;
			obj.hp = next.GetProperty("hp").GetInt32();
			obj.atk = next.GetProperty("atk").GetInt32();
			return Ok(("user_data", new UserData { param = user.Param, cp = user.Cp() }));
		};
		// A hero boards a ship; the hero who was on it goes ashore.
		api["game/PutUserHero.do"] = f =>
		{
			SvShipAllData ship = UserShip(f);
			SvUserHeroData hero = user.Hero(long.Parse(f["user_hero_id"]));
			if (hero == null) return Error(1, "no such hero");
			foreach (SvUserHeroData h in user.Heroes.Where(x => x.user_ship_id == ship.key)) h.user_ship_id = 0;
			hero.user_ship_id = ship.key;
			return Ok(("user_data", UserData()));
		};
		// Stamina: the potion (item 8, PvP cost 9) and the gem product (category 19) refill the gauge, over its top if need be;
		// a gold or food ticket (item 1000, 2000) adds its id's worth up to the cap.
		api["game/UseItem.do"] = f =>
		{
			int category = int.Parse(f["category"]), id = int.Parse(f["id"]);
			SvItemData item = user.Item(category, id);
			if ((category != ItemDef.STAMINA_RECOVERY_POTION && category != ItemDef.PVP_RECOVERY_POTION && category != ItemDef.GOLD_RESOURCE_TICKET && category != ItemDef.FOOD_RESOURCE_TICKET) || item.num <= 0)
				return Error(1, "the item cannot be used");
			item.num--;
			if (category == ItemDef.GOLD_RESOURCE_TICKET) user.Param.gold = Math.Min(user.Param.gold + id, user.Param.gold_max);
			else if (category == ItemDef.FOOD_RESOURCE_TICKET) user.Param.food = Math.Min(user.Param.food + id, user.Param.food_max);
			else Recover(category == ItemDef.PVP_RECOVERY_POTION);
			return Ok(("user_data", UserData()));
		};
		api["game/PurchaseProduct.do"] = f =>
		{
			JsonElement product = baseData.GetProperty("shopProductList").EnumerateArray().FirstOrDefault(x => x.GetProperty("product_id").GetInt32() == int.Parse(f["product_id"]));
			if (product.ValueKind == JsonValueKind.Undefined || product.GetProperty("item").GetProperty("category").GetInt32() != ItemDef.STAMINA_RECOVERY) return Error(1, "no such product");
			if (!user.SpendCp(product.GetProperty("req_gem").GetInt32())) return Error(1, "too few gems");
			Recover(product.GetProperty("item").GetProperty("id").GetInt32() == 1);
			return Ok(("user_data", UserData()));
		};
	}

	SvShipAllData UserShip(Dictionary<string, string> f)
	{
		return user.Ship(long.Parse(f["user_ship_id"]));
	}

	static void Place(SvShipAllData ship, string x, string y)
	{
		ship.pos_x = float.Parse(x);
		ship.pos_y = float.Parse(y);
	}

	JsonElement ShipLevel(SvShipAllData ship, int level)
	{
		JsonElement s = baseData.GetProperty("shipList").EnumerateArray().First(x => x.GetProperty("id").GetInt32() == ship.ship_id);
		return s.GetProperty("level").EnumerateArray().FirstOrDefault(x => x.GetProperty("level_id").GetInt32() == level);
	}

	JsonElement ShipObjLevel(int obj_id, int level)
	{
		JsonElement o = baseData.GetProperty("shipObjectList").EnumerateArray().FirstOrDefault(x => x.GetProperty("id").GetInt32() == obj_id);
		return o.ValueKind == JsonValueKind.Undefined ? o : o.GetProperty("level").EnumerateArray().FirstOrDefault(x => x.GetProperty("level_id").GetInt32() == level);
	}

	void Recover(bool pvp)
	{
		if (pvp) user.Param.pvp_cost += user.Param.pvp_cost_max;
		else user.Param.stamina += user.Param.stamina_max;
	}

	SvLandmarkAllData UserLandmark(Dictionary<string, string> f)
	{
		return user.Landmarks.Find(x => x.user_landmark_id == long.Parse(f["user_landmark_id"]));
	}

	/// <summary>A field of a building's master record.</summary>
	int LandmarkInt(int landmark_id, string field)
	{
		return baseData.GetProperty("landmarkList").EnumerateArray().First(x => x.GetProperty("id").GetInt32() == landmark_id).GetProperty(field).GetInt32();
	}

	/// <summary>A level of a building's master record (Undefined past the top).</summary>
	JsonElement LandmarkLevel(int landmark_id, int level)
	{
		JsonElement lm = baseData.GetProperty("landmarkList").EnumerateArray().First(x => x.GetProperty("id").GetInt32() == landmark_id);
		return lm.GetProperty("level").EnumerateArray().FirstOrDefault(x => x.GetProperty("level_id").GetInt32() == level);
	}

	/// <summary>An upgrade is over: the level rises, and a resource ship's store with it.</summary>
	void LevelUp(SvLandmarkAllData l)
	{
		l.level++;
		l.is_building = 0;
		foreach (SvProductAllData p in user.Products) Produce(user, p, Now(), false);
	}

	/// <summary>
	/// A store's size and rate follow its ship's level (type 5 gold, 6 food): it holds the level's
	/// "additional" and fills 600 an hour a level, and what the hubs the user holds produce on top. full: the store starts full.
	/// </summary>
	void Produce(User u, SvProductAllData p, long now, bool full)
	{
		SvLandmarkAllData ship = u.Landmarks.Find(x => x.type == p.type + 4);
		int held = full ? int.MaxValue : (int)Math.Min(p.max, p.max - (p.max_time - now) / 3600000.0 * p.per_hour);
		p.max = LandmarkLevel(ship.landmark_id, ship.level).GetProperty("additional").GetInt32();
		p.per_hour = 600 * ship.level + HubsProduce(u, p.type);
		p.max_time = now + (long)((p.max - Math.Min(held, p.max)) * 3600000.0 / p.per_hour);
	}

	/// <summary>
	/// What the hubs the user holds produce an hour (mapHubList's product_gold for type 1, product_food for 2), as the map
	/// holds them: each open area's first hub and the hubs a cleared quest of its area opened (cultivate_id1-3).
	/// </summary>
	int HubsProduce(User u, int type)
	{
		var held = u.Quests.Where(q => q.is_cleared == 1).Select(q => Quest(q.quest_id)).SelectMany(q => new[] { 1, 2, 3 }
			.Select(i => (q.GetProperty("area_id").GetInt32(), q.GetProperty("cultivate_id" + i).GetInt32()))).Concat(u.Areas.Select(a => (a, 1))).ToList();
		return baseData.GetProperty("mapHubList").EnumerateArray().Where(h => held.Contains((h.GetProperty("area_id").GetInt32(), h.GetProperty("hub_id").GetInt32())))
			.Sum(h => h.GetProperty(type == 1 ? "product_gold" : "product_food").GetInt32());
	}

	/// <summary>Pays gold and food; what is short is paid in gems at the exchange rates. False: nothing paid.</summary>
	bool Pay(int gold, int food)
	{
		int gems = Exchange(0, gold - user.Param.gold) + Exchange(1, food - user.Param.food);
		if (gems > user.CpFree + user.CpBuy) return false;
		user.SpendCp(gems);
		user.Param.gold = Math.Max(0, user.Param.gold - gold);
		user.Param.food = Math.Max(0, user.Param.food - food);
		return true;
	}

	/// <summary>The gems for an amount at the rate of cpExchangeList[index] (gold, food, time), rounded up.</summary>
	int Exchange(int index, double amount)
	{
		if (amount <= 0) return 0;
		int rate = baseData.GetProperty("cpExchangeList")[index].GetProperty("rate").GetInt32();
		return (int)Math.Ceiling(amount / rate);
	}

	int GemsForTime(long ms)
	{
		return Exchange(2, Math.Ceiling(ms / 1000.0));
	}
}
