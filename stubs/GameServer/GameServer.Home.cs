// Stand-in for the game server: the home base's requests (resources, buildings, ships, stamina).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public partial class GameServer
{
	/// <summary>The server's clock (ms since 1970): the wall clock, or the game's own clock when the host sets one.</summary>
	public static Func<long> Clock = () => DateTimeOffset.Now.ToUnixTimeMilliseconds();

	/// <summary>A new account's buildings: the tavern and the gold and food ships, each at level 1, the ships full.</summary>
	partial void NewUserHome(User u)
	{
		foreach (int id in new[] { 1, 2, 3 })
			u.Landmarks.Add(new SvLandmarkAllData { user_landmark_id = u.NewId(), landmark_id = id, level = 1, type = LandmarkInt(id, "type") });
		foreach (int type in new[] { 1, 2 })
			u.Products.Add(new SvProductAllData { user_product_id = u.NewId(), type = type });
		// the ships come once the tavern's quest is cleared, and with it its lessons on collecting (MAP_ and SIM_EarnResource)
		u.Quests.Add(new SvQuestAllData { quest_id = 202, is_accepted = 1, is_cleared = 1 });
		u.IngameProgress |= (1L << 17) | (1L << 33);
		long now = Now();
		foreach (SvProductAllData p in u.Products) Produce(u, p, now, true);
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
			return Ok(("landmarks", new[] { l }));
		};
		api["game/ImmediateBuildUserLandmark.do"] = f =>
		{
			SvLandmarkAllData l = UserLandmark(f);
			if (l == null || l.is_building == 0) return Error(1, "the building is not upgrading");
			// the client prices the time left by its own second count: a gem less is still taken
			int cost = GemsForTime(l.last_build_end_time - Now()), use = int.Parse(f["use_cp"]);
			if (use < cost - 1 || !user.SpendCp(use)) return Error(1, "too few gems");
			LevelUp(l);
			return Ok(("user_data", new UserData { cp = user.Cp() }));
		};
		api["game/CancelUserLandmark.do"] = f =>
		{
			SvLandmarkAllData l = UserLandmark(f);
			if (l == null || l.is_building == 0) return Error(1, "the building is not upgrading");
			l.is_building = 0;
			user.Param.gold = Math.Min(user.Param.gold + LandmarkLevel(l.landmark_id, l.level + 1).GetProperty("gold").GetInt32() / 2, user.Param.gold_max);
			return Ok(("user_data", UserData()));
		};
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
	/// "additional" and fills 600 an hour a level. full: the store starts full.
	/// </summary>
	void Produce(User u, SvProductAllData p, long now, bool full)
	{
		SvLandmarkAllData ship = u.Landmarks.Find(x => x.type == p.type + 4);
		int held = full ? int.MaxValue : (int)Math.Min(p.max, p.max - (p.max_time - now) / 3600000.0 * p.per_hour);
		p.max = LandmarkLevel(ship.landmark_id, ship.level).GetProperty("additional").GetInt32();
		p.per_hour = 600 * ship.level;
		p.max_time = now + (long)((p.max - Math.Min(held, p.max)) * 3600000.0 / p.per_hour);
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
