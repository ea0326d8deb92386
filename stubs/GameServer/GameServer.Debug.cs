// Stand-in for the game server: the debug requests (dbg/*.do) that the debug menus, the tutorial
// dumper and the in-game tests send, the error-code test (game/GetResCode.do), the formation
// editor's team list and the Atom campaign reward, applied to the one user.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	/// <summary>The code GetResCode answers with a maintenance page (its "url" set).</summary>
	public const int MaintenanceResCode = 503;

	public partial class User
	{
		public List<string> AtomSchemes = new List<string>();	// the reward URLs already redeemed
	}

	partial void AddDebugApi()
	{
		// A campaign URL gives its prize pack (10 free gems) once.
		api["atom/AtomReward.do"] = f =>
		{
			string url = DebugField(f, "url_scheme");
			if (user.AtomSchemes.Contains(url)) return Error(ResCode.ATOM_REWARD_CAMP_NO_REWARD, "already received");
			user.AtomSchemes.Add(url);
			user.CpFree += 10;
			return Ok(("prizepack_id", 1), ("info_msg", "10 gems"), ("user_data", UserData()));
		};
		api["dbg/DbgRegistAccount.do"] = f => DebugRegist(f);
		api["dbg/DbgCustomRegistAccount.do"] = f => DebugRegist(f);
		noLogin.Add("dbg/DbgRegistAccount.do");
		noLogin.Add("dbg/DbgCustomRegistAccount.do");
		// A fresh account under the same id, as a new player starts the intro tutorial with it (the
		// intro's own user data, Resources/TutorialData/UserData_RTS1.json): 1000 gold and food, no
		// gems, the intro's first quest open; the home port's buildings and its two stores, empty
		// (UserData_Sim1.json), as a new account's (NewUserHome).
		api["dbg/DbgInitAccount.do"] = f =>
		{
			user = IntroUser(user.AccountId);
			user.Param.gold = user.Param.food = 1000;
			user.CpFree = 0;
			user.Quests.Add(new SvQuestAllData { quest_id = 101, is_new = 1 });
			AddHomePort(user, false);
			user.LoggedIn = true;
			return Ok();
		};
		api["dbg/DbgUserData.do"] = f =>
		{
			// "update" with val1 sets the column; val2 is added to it
			string col = DebugField(f, "col");
			int v = f.ContainsKey("update") ? int.Parse(DebugField(f, "val1")) : DebugParamValue(col) + int.Parse(DebugField(f, "val2"));
			if (!SetDebugParam(col, v)) return Error(1, "unknown column " + col);
			return Ok(("user_data", UserData()));
		};
		api["dbg/DbgConsumeResource.do"] = f =>
		{
			int amount = int.Parse(DebugField(f, "amount"));
			string res = DebugField(f, "resType");
			if (res == "cp") user.SpendCp(Math.Min(amount, user.CpFree + user.CpBuy));
			else if (res == "gold" || res == "food") { if (!Pay(res == "gold" ? amount : 0, res == "food" ? amount : 0)) return Error(1, "too few gems"); }	// what is short in gems, as the game prices it
			else if (!SetDebugParam(res, Math.Max(0, DebugParamValue(res) - amount))) return Error(1, "unknown resource " + res);
			return Ok(("param", user.Param), ("user_data", UserData()));
		};
		api["dbg/DbgUserAdditionShortcut.do"] = f =>
		{
			int category = int.Parse(DebugField(f, "category"));
			foreach (int id in FormIds(f, "id").ConvertAll(x => (int)x))
			{
				if (category == ItemDef.SHIP) user.Ships.Add(new SvShipAllData { key = user.NewId(), ship_id = id, level = 1, sortie_index = -1 });
				else if (category == ItemDef.HERO) user.Heroes.Add(new SvUserHeroData { user_hero_id = user.NewId(), hero_id = id, personal_id = id, level = 1, rarity = 1, slot_num = 1, hp = 100, atk = 10 });
				else if (category == ItemDef.CREW) user.Crews.Add(new SvUserCrewData { user_crew_id = user.NewId(), crew_id = id, level = 1, rarity = 1, hp = 10, atk = 1 });
				else return Error(1, "unknown category " + category);
			}
			return Ok(("user_data", UserData()));
		};
		api["dbg/DbgUserShip.do"] = f =>
		{
			user.Ships.Add(new SvShipAllData { key = user.NewId(), ship_id = int.Parse(DebugField(f, "ship_id")), level = Math.Max(1, int.Parse(DebugField(f, "level"))), sortie_index = -1 });
			return Ok(("user_data", UserData()));
		};
		api["dbg/DbgUserCrew.do"] = f =>
		{
			user.Crews.Add(new SvUserCrewData { user_crew_id = user.NewId(), crew_id = int.Parse(DebugField(f, "crew_id")), level = int.Parse(DebugField(f, "level")),
				hp = int.Parse(DebugField(f, "hp")), atk = int.Parse(DebugField(f, "atk")), rarity = int.Parse(DebugField(f, "rarity")), visual_id = int.Parse(DebugField(f, "visual_id")) });
			return Ok(("user_data", UserData()));
		};
		api["dbg/DbgUserItem.do"] = f =>
		{
			user.Item(int.Parse(DebugField(f, "item_category")), int.Parse(DebugField(f, "item_id"))).num += int.Parse(DebugField(f, "num"));
			return Ok(("user_data", UserData()));
		};
		// A friend request received from (or a friend in) a new one of the other players.
		api["dbg/DbgDummyFriend.do"] = f =>
		{
			Dictionary<string, object> r = AddDummyFriend(DebugField(f, "command"));
			if ((int)r["res"] == 0) r["user_data"] = UserData();
			return r;
		};
		// clear_all: every quest of the master data cleared.
		api["dbg/DbgUserQuest.do"] = f =>
		{
			foreach (int id in DebugMasterIds("questList", "quest_id"))
			{
				SvQuestAllData q = user.Quests.Find(x => x.quest_id == id);
				if (q == null) user.Quests.Add(q = new SvQuestAllData { quest_id = id });
				q.is_cleared = 1;
				q.is_accepted = 1;
			}
			return Ok(("user_data", UserData()));
		};
		api["dbg/DbgUserIngameTutorial.do"] = f =>
		{
			user.IngameProgress = DebugField(f, "clearall") == "0" ? 0 : long.MaxValue;
			return Ok();
		};
		// The code asked for, as the server would answer it; the maintenance code with its page.
		api["game/GetResCode.do"] = f =>
		{
			int res = int.Parse(DebugField(f, "res"));
			Dictionary<string, object> e = Error(res, "error code " + res);
			if (res == MaintenanceResCode) e["url"] = RootUrl + "web/maintenance";
			return e;
		};
		// The formation editor's teams: the user's heroes on the first area's first placement.
		api["game/GetFormationTeamList.do"] = f => Ok(("teams", new[] { new SvSoldierFormation { area_id = 1, ship_placement_id = 1,
			soldiers = user.Heroes.Select(user.Team).ToArray() } }));
	}

	private Dictionary<string, object> DebugRegist(Dictionary<string, string> f)
	{
		string id = DebugField(f, "dbg_account_id");
		user = NewUser(id != string.Empty ? id : random.Next(10000000, 99999999).ToString("D10"));
		return Ok(("account_id", user.AccountId));
	}

	private static string DebugField(Dictionary<string, string> f, string name)
	{
		string v;
		return f.TryGetValue(name, out v) ? v : string.Empty;
	}


	private IEnumerable<int> DebugMasterIds(string list, string key)
	{
		System.Text.Json.JsonElement l;
		if (!baseData.TryGetProperty(list, out l)) return new int[0];
		return l.EnumerateArray().Select(e => e.TryGetProperty(key, out var v) || e.TryGetProperty("id", out v) ? v.GetInt32() : 0).ToArray();
	}

	/// <summary>The user parameter a debug column names (the client's col_type names).</summary>
	private static readonly Dictionary<string, string> s_debugColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
	{
		["gold"] = "gold", ["goldMax"] = "gold_max", ["food"] = "food", ["foodMax"] = "food_max", ["decorationPoint"] = "deco_point",
		["stamina"] = "stamina", ["staminaMax"] = "stamina_max", ["pvpCost"] = "pvp_cost", ["pvpCostMax"] = "pvp_cost_max",
		["heroMax"] = "hero_max", ["crewMax"] = "crew_max", ["level"] = "level",
	};

	private bool SetDebugParam(string col, int value)
	{
		if (string.Equals(col, "cpFree", StringComparison.OrdinalIgnoreCase)) { user.CpFree = value; return true; }
		string name;
		if (!s_debugColumns.TryGetValue(col, out name)) return false;
		typeof(SvUserParam).GetField(name).SetValue(user.Param, value);
		return true;
	}

	private int DebugParamValue(string col)
	{
		if (string.Equals(col, "cpFree", StringComparison.OrdinalIgnoreCase)) return user.CpFree;
		string name;
		return s_debugColumns.TryGetValue(col, out name) ? (int)typeof(SvUserParam).GetField(name).GetValue(user.Param) : 0;
	}
}
