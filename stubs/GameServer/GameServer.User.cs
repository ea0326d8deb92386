// Stand-in for the game server: the one user's state, kept in the client's own record types, and
// the user_data that GetUserData and the other replies carry.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public partial class User
	{
		public string AccountId;
		public int UserId, FriendCode, IntroProgress, KiyakuConsent, BonusSeq;
		public long IngameProgress;
		public bool LoggedIn;
		public DateTime LastBonus = DateTime.MinValue;
		public long LastId = 100;	// the last key given to a hero, crew, ship, landmark, ...
		public int CpFree = 100, CpBuy;
		public SvUserParam Param { get { return Settle(param); } set { param = value; } } SvUserParam param = new SvUserParam { name = "Captain", level = 1, gold = 3000, food = 3000, stamina = 20, stamina_max = 20,
			stamina_recovery_sec = 300, pvp_cost = 5, pvp_cost_max = 5, pvp_cost_recovery_sec = 1800, food_max = 10000, gold_max = 10000,
			hero_max = 50, crew_max = 200 };
		public List<SvUserHeroData> Heroes = new List<SvUserHeroData>();
		public List<SvUserCrewData> Crews = new List<SvUserCrewData>();
		public List<SvShipAllData> Ships = new List<SvShipAllData>();	// soldiers and objdata are filled in when sent
		public List<SvShipObjectOne> ShipObjs = new List<SvShipObjectOne>();
		public List<SvQuestAllData> Quests = new List<SvQuestAllData>();
		public List<SvProductAllData> Products = new List<SvProductAllData>();
		public List<SvLandmarkAllData> Landmarks = new List<SvLandmarkAllData>();
		public List<SvItemData> Items = new List<SvItemData>();
		public List<SvUnlockData> Unlocks = new List<SvUnlockData>();
		public List<SvFriendProfileData> Friends = new List<SvFriendProfileData>();
		public List<SvCampaignData> Campaign = new List<SvCampaignData>();
		public List<int> Areas = new List<int> { 1 };
		public int NewBadgeFlags, FriendMax = 20, ExpeditionResets = 1;

		public long NewId() { return ++LastId; }
		public SvUserHeroData Hero(long id) { return Heroes.Find(h => h.user_hero_id == id); }
		public SvShipAllData Ship(long key) { return Ships.Find(s => s.key == key); }
		public SvUserCP Cp() { return new SvUserCP { cp_free = CpFree, cp_buy = CpBuy, cp_total = CpFree + CpBuy }; }
		/// <summary>In the intro up to its home port's part (SIM_1 = 10), whose quests are free and win what its stored data has.</summary>
		public bool InIntroQuests { get { return IntroProgress <= (int)TutorialIntroDef.SIM_1; } }

		/// <summary>Spends gems, free ones first; false (nothing spent) when there are too few.</summary>
		public bool SpendCp(int n)
		{
			if (n > CpFree + CpBuy) return false;
			int free = Math.Min(n, CpFree);
			CpFree -= free;
			CpBuy -= n - free;
			return true;
		}

		/// <summary>The item count of a kind (0 when the user has none).</summary>
		public SvItemData Item(int category, int id)
		{
			SvItemData item = Items.Find(i => i.category == category && i.id == id);
			if (item == null) Items.Add(item = new SvItemData { category = category, id = id });
			return item;
		}

		public SvSoldierTeamObj Team(SvUserHeroData hero)
		{
			return new SvSoldierTeamObj { hero = hero, crew_list = Crews.Where(c => c.user_hero_id == hero.user_hero_id).ToArray() };
		}

		public SvShipAllData ShipToSend(SvShipAllData ship)
		{
			ship.soldiers = Heroes.Where(h => h.user_ship_id == ship.key).Select(Team).ToArray();
			ship.objdata = ShipObjs.Where(o => o.user_ship_id == ship.key).ToArray();
			return ship;
		}
	}

	/// <summary>A new account: one hero, the leader, on one ship.</summary>
	private User NewUser(string accountId)
	{
		var u = IntroUser(accountId);
		u.IntroProgress = NewUserIntroProgress;
		NewUserHome(u);
		NewUserMenus(u);
		NewUserSocial(u);
		NewUserQuest(u);
		NewUserShop(u);
		NewUserTutorial(u);
		return u;
	}

	/// <summary>The leader on the flagship, at the intro's start (what the areas give comes with the intro).</summary>
	private User IntroUser(string accountId)
	{
		var u = new User { AccountId = accountId, UserId = random.Next(1, 1000000), FriendCode = random.Next(100000000, 999999999) };
		u.Ships.Add(new SvShipAllData { key = u.NewId(), sortie_index = 1, level = 1, ship_id = 1 });
		u.Heroes.Add(new SvUserHeroData { user_hero_id = u.NewId(), user_ship_id = u.Ships[0].key, rarity = 1, level = 1, slot_num = 1, hero_id = 1,
			personal_id = 1, hp = 100, atk = 10, cannon_skill = 10, cannon_interval = 10, is_leader = 1 });
		return u;
	}

	// What each area gives a new account besides (GameServer.<Area>.cs).
	partial void NewUserHome(User u);
	partial void NewUserMenus(User u);
	partial void NewUserSocial(User u);
	partial void NewUserQuest(User u);
	partial void NewUserShop(User u);
	partial void NewUserTutorial(User u);

	/// <summary>The user_data object of a reply: the whole state of the user.</summary>
	private UserData UserData()
	{
		var u = user;
		WeeklyQuests();	// GameServer.Quest.cs: the weekly quests held on their days
		return new UserData
		{
			ships = u.Ships.Select(u.ShipToSend).ToArray(),
			quests = u.Quests.ToArray(),
			soldiers = u.Heroes.Select(u.Team).Append(u.Team(new SvUserHeroData())).ToArray(),	// crews on no hero come in a team of no hero
			shipObjs = u.ShipObjs.ToArray(),
			param = u.Param,
			areas = u.Areas.ToArray(),
			products = u.Products.ToArray(),
			unlocks = u.Unlocks.ToArray(),
			landmarks = u.Landmarks.ToArray(),
			items = u.Items.ToArray(),	// used up ones too (num 0), so that the client drops them from its lists
			friends = u.Friends.ToArray(),
			friend = new SvFriendSummaryData { friend_num = u.Friends.Count, friend_num_max = u.FriendMax },
			new_badge_flags = u.NewBadgeFlags | BadgeFlags(),
			cp = u.Cp(),
			expedition = new SvExpedition { available_reset_num = u.ExpeditionResets },
			campaign = u.Campaign.ToArray(),
		};
	}
}
