// Stand-in for the game server: the pub (gacha), the scout shop, the medal (decoration point) shop
// and training/compose. Draws pick from the lineups served here with the server's System.Random.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public partial class GameServer
{
	const int HeroCategory = ItemDef.HERO, PosterCategory = ItemDef.HERO_WANTED_POSTER;

	/// <summary>The packs of the pub: a premium single and its ten-pack (gems), heroes of the rarities the lineup window shows rates of (3 to 5), and a free pack (gacha points).</summary>
	List<SvGachaPack> GachaPacks()
	{
		int[] heroes = { 22, 23, 24 };
		// the ★5 hero is the lineup's featured (pickup) hero
		SvGachaLineup[] hero_lineup = heroes.Select(h => new SvGachaLineup { uniq_id = h, is_semi_pickup = 1, is_pickup = MasterHero(h).GetProperty("init_rarity").GetInt32() == 5 ? 1 : 0,
			hero_data = new SvGachaHero { hero_id = h, rarity = MasterHero(h).GetProperty("init_rarity").GetInt32(), level = 1 } }).ToArray();
		SvGachaLineup[] item_lineup = new[] { Goods(ItemDef.GOLD, 0, 500), Goods(ItemDef.FOOD, 0, 500), Goods(ItemDef.GACHA_TICKET, 0, 1), Goods(ItemDef.STAMINA_RECOVERY_POTION, 0, 1) }
			.Select((i, n) => new SvGachaLineup { uniq_id = 100 + n, item_data = i }).ToArray();
		var banner = new SvGachaBanner { img_top = "gacha_banner_01", img_bg = "gacha_bg_01" };
		return new List<SvGachaPack>
		{
			Pack(1, "Captain Scout", 1, 3, 1, 0, 30, hero_lineup, banner),
			Pack(2, "Captain Scout x10", 10, 3, 1, 1, 270, hero_lineup, banner),
			Pack(3, "Friendly Scout", 1, 2, 2, 0, 200, item_lineup, banner),
		};
	}

	static SvGachaPack Pack(int id, string name, int num, int type, int tab, int group, int price, SvGachaLineup[] lineup, SvGachaBanner banner)
	{
		int point = tab == 2 ? ItemDef.FREE_GACHA_POINT : ItemDef.CP;
		return new SvGachaPack { id = id, name = name, num = num, gacha_type = type, tab_type = tab, group_gacha_id = group, priority = 1,
			message = string.Empty, term_message = string.Empty, banner = banner, lineup_list = lineup, has_matome = tab == 2 ? 1 : 0,
			rate_5 = 3, rate_4 = 17, rate_3 = 80,
			state_1 = new SvGachaState { point_type = point, ticket_id = point, point = price, discounted_point = price, remain_count = -1 },
			state_2 = new SvGachaState { point_type = point, ticket_id = point, multi_num = tab == 2 ? 10 : 0 } };
	}

	/// <summary>One of a pack's lineup: a hero rarity by the pack's rates (rate_1..rate_5, among the rarities its heroes have), then one of its heroes of that rarity; a lineup of items evenly.</summary>
	SvGachaLineup Draw(SvGachaPack pack)
	{
		float[] rates = { 0, pack.rate_1, pack.rate_2, pack.rate_3, pack.rate_4, pack.rate_5 };
		SvGachaLineup[] heroes = pack.lineup_list.Where(l => l.hero_data != null && rates[l.hero_data.rarity] > 0).ToArray();
		if (heroes.Length == 0) return pack.lineup_list[random.Next(pack.lineup_list.Length)];
		int[] rarities = heroes.Select(l => l.hero_data.rarity).Distinct().ToArray();
		double pick = random.NextDouble() * rarities.Sum(r => rates[r]);
		int rarity = rarities.First(r => (pick -= rates[r]) < 0 || r == rarities.Last());
		SvGachaLineup[] of = heroes.Where(l => l.hero_data.rarity == rarity).ToArray();
		return of[random.Next(of.Length)];
	}

	static SvItemData Goods(int category, int id, int num) { return new SvItemData { category = category, id = id, num = num }; }

	/// <summary>A hero of the master data (basedata.json heroList).</summary>
	JsonElement MasterHero(int hero_id)
	{
		return baseData.GetProperty("heroList").EnumerateArray().First(h => h.GetProperty("id").GetInt32() == hero_id);
	}

	/// <summary>A new hero of the user at its master data's first values; not on a ship.</summary>
	SvUserHeroData AddHero(int hero_id, int rarity = 0)
	{
		User u = user;
		JsonElement h = MasterHero(hero_id);
		rarity = rarity > 0 ? rarity : h.GetProperty("init_rarity").GetInt32();
		var hero = new SvUserHeroData { user_hero_id = u.NewId(), hero_id = hero_id, personal_id = h.GetProperty("personal_id").GetInt32(),
			rarity = rarity, level = 1, slot_num = 1, hp = h.GetProperty("init_hp").GetInt32(), atk = h.GetProperty("init_atk").GetInt32(),
			cannon_skill = h.GetProperty("init_cannon_skill").GetInt32(), cannon_interval = h.GetProperty("init_cannon_interval").GetInt32() };
		u.Heroes.Add(hero);
		return hero;
	}

	/// <summary>Gives an item: resources go to the user's figures, the rest to the item box.</summary>
	void GiveItem(SvItemData i)
	{
		SvUserParam p = user.Param;
		switch (i.category)
		{
			case ItemDef.GOLD: p.gold = Math.Min(p.gold + i.num, p.gold_max); break;
			case ItemDef.FOOD: p.food = Math.Min(p.food + i.num, p.food_max); break;
			case ItemDef.CP: user.CpFree += i.num; break;
			case ItemDef.FREE_GACHA_POINT: p.free_gacha_point += i.num; break;
			case ItemDef.DECORATION_POINT: p.deco_point += i.num; break;
			case HeroCategory: AddHero(i.id); break;
			default: user.Item(i.category, i.id).num += i.num; break;
		}
	}

	/// <summary>Spends a resource of ItemDef's kind, gold and food as the home pays them (what is short in gems); false (nothing spent) when there is too little.</summary>
	bool ShopPay(int kind, int n)
	{
		SvUserParam p = user.Param;
		switch (kind)
		{
			case ItemDef.CP: return user.SpendCp(n);
			case ItemDef.GOLD: return Pay(n, 0);
			case ItemDef.FOOD: return Pay(0, n);
			case ItemDef.FREE_GACHA_POINT: if (p.free_gacha_point < n) return false; p.free_gacha_point -= n; return true;
			case ItemDef.DECORATION_POINT: if (p.deco_point < n) return false; p.deco_point -= n; return true;
			default: return false;
		}
	}

	public partial class User
	{
		public List<SvUserScoutItemData> ScoutItems = new List<SvUserScoutItemData>();
		public List<SvUserCrewData> ScoutCrews = new List<SvUserCrewData>();
		public List<SvUserPremiumItemData> PremiumItems = new List<SvUserPremiumItemData>();
		public List<SvUserDecoPointShopItem> DecoItems = new List<SvUserDecoPointShopItem>();
		public long ScoutRefresh, DecoRefresh;
	}

	const int ScoutResetCp = 20, Purchased = -1;
	static readonly int[] ScoutHeroes = { 21, 22, 23, 24 };
	static readonly string[] ScoutCrewNames = { "Bill", "Kate", "Tom", "Meg" };

	/// <summary>A scout lineup of the master data (basedata.json scoutLineupList).</summary>
	JsonElement ScoutLineup(int id)
	{
		return baseData.GetProperty("scoutLineupList").EnumerateArray().First(l => l.GetProperty("id").GetInt32() == id);
	}

	/// <summary>A new scout board: one slot of each lineup of the master data, its heroes drawn at random; refreshed daily.</summary>
	void NewScoutLineup()
	{
		user.ScoutItems.Clear();
		user.ScoutCrews.Clear();
		int index = 0;
		foreach (JsonElement l in baseData.GetProperty("scoutLineupList").EnumerateArray())
		{
			var slot = new SvUserScoutItemData { index = ++index, lineup_id = l.GetProperty("id").GetInt32(), num = 1 };
			switch (l.GetProperty("scout_category_type").GetInt32())
			{
				case 1: slot.item_type = HeroCategory; slot.param_id = ScoutHeroes[random.Next(ScoutHeroes.Length)]; break;
				case 2:	// a crew of the master data, made for the board (none while the master data has no crews)
					JsonElement[] crews = baseData.GetProperty("crewList").EnumerateArray().ToArray();
					if (crews.Length == 0) continue;
					SvUserCrewData crew = NewCrew(crews[random.Next(crews.Length)], ScoutCrewNames[random.Next(ScoutCrewNames.Length)]);
					user.ScoutCrews.Add(crew);
					slot.item_type = ItemDef.CREW;
					slot.param_id = crew.user_crew_id;
					break;
				case 3: slot.item_type = ItemDef.STAMINA_RECOVERY_POTION; break;	// a stamina potion (the gacha ticket is the premium item)
				default: continue;
			}
			user.ScoutItems.Add(slot);
		}
		user.ScoutRefresh = Now() + 86400000L;
	}

	/// <summary>Pays a scout slot's price (the lineup's resource) and marks the slot sold; null when it cannot.</summary>
	SvUserScoutItemData BuyScoutSlot(Dictionary<string, string> f)
	{
		SvUserScoutItemData slot = user.ScoutItems.Find(i => i.index == FormInt(f, "index") && i.lineup_id != Purchased);
		if (slot == null) return null;
		JsonElement l = ScoutLineup(slot.lineup_id);
		if (!ShopPay(l.GetProperty("resource_type").GetInt32(), l.GetProperty("price").GetInt32())) return null;
		slot.lineup_id = Purchased;
		return slot;
	}

	//---- training and evolution: the same figures as the client's ComposeUtil and HeroUtil ----

	JsonElement MasterRarity(int id)
	{
		return baseData.GetProperty("heroRarityList").EnumerateArray().First(r => r.GetProperty("id").GetInt32() == id);
	}

	JsonElement TrainingItem(int category, int id)
	{
		return baseData.GetProperty("itemTrainingList").EnumerateArray().First(t => t.GetProperty("item_category").GetInt32() == category && t.GetProperty("item_id").GetInt32() == id);
	}

	float MasterDefine(string key)
	{
		return baseData.GetProperty("defineList").EnumerateArray().First(d => d.GetProperty("key").GetString() == key).GetProperty("value").GetSingle();
	}

	int MaterialCost(int level)
	{
		return (int)(Math.Ceiling(MasterDefine("MATERIAL_BASIC_COST_CONSTANT")) + MasterDefine("MATERIAL_COST_COEFFICIENT") * level);
	}

	/// <summary>HP or attack at a level: the master data's first value grown towards its maximum, then the rarity's and evolution's factors.</summary>
	int Stat(SvUserHeroData hero, string init, string max, string coefficient)
	{
		JsonElement h = MasterHero(hero.hero_id);
		int first = h.GetProperty(init).GetInt32();
		float v = first + (h.GetProperty(max).GetInt32() - first) / ((int)MasterDefine("HERO_MAX_LEVEL") - 1) * (hero.level - 1);
		float r = MasterRarity(hero.rarity).GetProperty(coefficient).GetSingle();
		if (r > 0) v *= r;
		JsonElement evo = baseData.GetProperty("heroEvolutionList").EnumerateArray().First(e => e.GetProperty("id").GetInt32() == hero.evolve_count);
		float e = evo.GetProperty(coefficient).GetSingle();
		if (e > 0) v *= e;
		return (int)v;
	}

	/// <summary>The hero's level by its experience against its growth rows, up to its rarity's cap, whose row's experience he keeps at most.</summary>
	void LevelByExp(SvUserHeroData hero)
	{
		int cap = MasterRarity(hero.rarity).GetProperty("levelcap").GetInt32();
		foreach (JsonElement l in baseData.GetProperty("heroGrowthTypeList").EnumerateArray().First(g => g.GetProperty("growth_type").GetInt32() == MasterHero(hero.hero_id).GetProperty("growth_type").GetInt32()).GetProperty("level").EnumerateArray())
		{
			if (l.GetProperty("level_id").GetInt32() == cap) hero.exp = Math.Min(hero.exp, l.GetProperty("req_exp").GetInt32());
			if (l.GetProperty("level_id").GetInt32() <= cap && l.GetProperty("req_exp").GetInt32() <= hero.exp) hero.level = Math.Max(hero.level, l.GetProperty("level_id").GetInt32());
		}
	}

	void SetStats(SvUserHeroData hero)
	{
		hero.hp = Stat(hero, "init_hp", "max_hp", "hp_coefficient");
		hero.atk = Stat(hero, "init_atk", "max_atk", "atk_coefficient");
	}

	/// <summary>The materials of a compose: heroes of the user other than the base and the leader; null when one is not.</summary>
	List<SvUserHeroData> Materials(Dictionary<string, string> f, SvUserHeroData hero)
	{
		List<SvUserHeroData> mats = FormIds(f, "material_user_hero_id").Select(user.Hero).ToList();
		return hero == null || mats.Any(m => m == null || m == hero || m.is_leader == 1) ? null : mats;
	}

	partial void NewUserShop(User u)
	{
		u.Param.free_gacha_point = 300;
		u.Param.deco_point = 300;
		u.Item(PosterCategory, 23).num = 3;	// enough wanted posters for the Navigator
		u.Item(ItemDef.MONKEY, 1).num = 3;	// monkeys to train with
		u.PremiumItems.Add(new SvUserPremiumItemData { lineup_id = 1, item_type = ItemDef.GACHA_TICKET, item_id = 0, item_num = 1, point_type = ItemDef.CP, price = 50, shop_type = 1 });
		u.DecoItems.Add(new SvUserDecoPointShopItem { index = 1, lineup_id = 1, item_type = ItemDef.STAMINA_RECOVERY_POTION, item_id = 0, item_num = 1, price = 100 });
		u.DecoItems.Add(new SvUserDecoPointShopItem { index = 2, lineup_id = 2, item_type = ItemDef.GACHA_TICKET, item_id = 0, item_num = 1, price = 250 });
		u.DecoItems.Add(new SvUserDecoPointShopItem { index = 3, lineup_id = 3, item_type = ItemDef.FOOD, item_id = 0, item_num = 1000, price = 500 });
	}

	partial void AddShopApi()
	{
		api["game/Gacha.do"] = f => Ok(("packs", GachaPacks()), ("cp_num", user.Cp().cp_total), ("ticket_num", user.Item(ItemDef.GACHA_TICKET, 0).num),
			("lineup_explanation", "Heroes of 3 to 5 stars may join."));
		api["game/GachaExec.do"] = f =>
		{
			List<SvGachaPack> packs = GachaPacks();
			SvGachaPack pack = packs.Find(p => p.id == FormInt(f, "gacha_id"));
			if (pack == null) return Error(1, "no gacha " + FormInt(f, "gacha_id"));
			bool free = pack.tab_type == 2;
			int count = free ? Math.Max(FormInt(f, "c"), 1) : pack.num;
			if (!ShopPay(pack.state_1.ticket_id, pack.state_1.discounted_point * (free ? count : 1)))
				return Error(1, "Not enough to draw");
			var heroes = new List<SvUserHeroData>();
			var items = new List<SvItemData>();
			for (int n = 0; n < count; n++)
			{
				SvGachaLineup drawn = Draw(pack);
				if (drawn.hero_data != null) heroes.Add(AddHero(drawn.hero_data.hero_id, drawn.hero_data.rarity));
				else { items.Add(drawn.item_data); GiveItem(drawn.item_data); }
			}
			return Ok(("cp_num", user.Cp().cp_total), ("ticket_num", user.Item(ItemDef.GACHA_TICKET, 0).num), ("items", items), ("heroes", heroes),
				("packs", packs), ("user_data", UserData()));
		};

		// the intro tutorial's draw: one hero of the premium lineup by its rates, free; no user_data, as the intro
		// shows its own user data (the client adds the drawn hero to it)
		api["game/GachaTutorial.do"] = f =>
		{
			SvGachaHero drawn = Draw(GachaPacks()[0]).hero_data;
			return Ok(("heroes", new[] { AddHero(drawn.hero_id, drawn.rarity) }));
		};

		api["game/GetUserScoutLineup.do"] = f =>
		{
			bool renewed = user.ScoutItems.Count == 0 || user.ScoutRefresh < Now();
			if (renewed) NewScoutLineup();
			return Ok(("refresh_unix_time", user.ScoutRefresh), ("scout_items", user.ScoutItems), ("scout_crew_datas", user.ScoutCrews),
				("premium_items", user.PremiumItems), ("is_renewed", renewed ? 1 : 0), ("reset_cp", ScoutResetCp));
		};
		api["game/ResetUserScoutLineup.do"] = f =>
		{
			if (!user.SpendCp(ScoutResetCp)) return Error(1, "Not enough gems");
			NewScoutLineup();
			return Ok(("scout_items", user.ScoutItems), ("scout_crew_datas", user.ScoutCrews), ("reset_cp", ScoutResetCp), ("user_data", UserData()));
		};
		api["game/ScoutUserHero.do"] = f =>
		{
			SvUserScoutItemData slot = BuyScoutSlot(f);
			if (slot == null) return Error(1, "Cannot buy this hero");
			return Ok(("hero", AddHero((int)slot.param_id)), ("user_data", UserData()));
		};
		api["game/ScoutUserCrew.do"] = f =>
		{
			SvUserScoutItemData slot = BuyScoutSlot(f);
			if (slot == null) return Error(1, "Cannot buy this crew");
			SvUserCrewData crew = user.ScoutCrews.Find(c => c.user_crew_id == slot.param_id);
			user.ScoutCrews.Remove(crew);
			user.Crews.Add(crew);
			return Ok(("crew", crew), ("user_data", UserData()));
		};
		api["game/ScoutUserItem.do"] = f =>
		{
			SvUserScoutItemData slot = BuyScoutSlot(f);
			if (slot == null) return Error(1, "Cannot buy this item");
			GiveItem(Goods(slot.item_type, (int)slot.param_id, slot.num));
			return Ok(("user_data", UserData()));
		};
		api["game/ScoutUseWantedPoster.do"] = f =>
		{
			int hero_id = FormInt(f, "item_id");
			SvItemData poster = user.Item(PosterCategory, hero_id);
			int need = MasterHero(hero_id).GetProperty("wanted_poster").GetInt32();
			if (need <= 0 || poster.num < need) return Error(1, "Not enough wanted posters");
			poster.num -= need;
			return Ok(("hero", AddHero(hero_id)), ("used_item", poster), ("user_data", UserData()));
		};
		api["game/PurchasePremiumItem.do"] = f =>
		{
			SvUserPremiumItemData item = user.PremiumItems.Find(i => i.lineup_id == FormInt(f, "lineup_id"));
			if (item == null || item.tm_restock > Now() || !ShopPay(item.point_type, item.price)) return Error(1, "Cannot buy this item");
			GiveItem(Goods(item.item_type, item.item_id, item.item_num));
			item.tm_restock = Now() + 86400000L;
			return Ok(("user_data", UserData()));
		};

		api["game/Combine.do"] = f =>
		{
			SvUserHeroData hero = user.Hero(FormIds(f, "base_user_hero_id").FirstOrDefault());
			List<SvUserHeroData> mats = Materials(f, hero);
			List<long> items = FormIds(f, "material_item_ids"), rare = FormIds(f, "material_crew_item_ids");
			if (mats == null || mats.Count + items.Count + rare.Count == 0) return Error(1, "No materials");
			if (items.GroupBy(i => i).Any(g => user.Item(ItemDef.MONKEY, (int)g.Key).num < g.Count()) || rare.GroupBy(i => i).Any(g => user.Item(ItemDef.MONKEY_LADY, (int)g.Key).num < g.Count()))
				return Error(1, "Not enough training items");
			int material = mats.Sum(m => MaterialCost(m.level)) + (items.Count + rare.Count) * MaterialCost(1);
			int cost = FormInt(f, "is_tutorial") == 1 ? 0 : (int)Math.Floor(material * (1 + hero.level * MasterDefine("BASIC_COST_COEFFICIENT")) / 10) * 10;
			if (!ShopPay(ItemDef.FOOD, cost)) return Error(1, "Not enough food");
			int exp = mats.Sum(m => (int)((MasterDefine("MATERIAL_BASIC_EXP") + m.exp * MasterDefine("MATERIAL_TOTALEXP_COEFFICIENT")) * MasterRarity(m.rarity).GetProperty("material_coefficient").GetSingle()))
				+ items.Select(i => (ItemDef.MONKEY, i)).Concat(rare.Select(i => (ItemDef.MONKEY_LADY, i))).Sum(i => TrainingItem(i.Item1, (int)i.Item2).GetProperty("effect_val").GetInt32());
			bool great = random.Next(10) == 0;
			if (great) exp = (int)(exp * MasterDefine("GREAT_SUCCESS_COEFFICIENT"));
			hero.exp += exp;
			LevelByExp(hero);
			int personal = MasterHero(hero.hero_id).GetProperty("personal_id").GetInt32();
			int slots = mats.Count(m => MasterHero(m.hero_id).GetProperty("personal_id").GetInt32() == personal) + rare.Count;
			hero.slot_num = Math.Min(hero.slot_num + slots, Math.Max(hero.slot_num, MasterRarity(hero.rarity - hero.evolve_count).GetProperty("max_slot_num").GetInt32()));
			SetStats(hero);
			foreach (SvUserHeroData m in mats) user.Heroes.Remove(m);
			foreach (long i in items) user.Item(ItemDef.MONKEY, (int)i).num--;
			foreach (long i in rare) user.Item(ItemDef.MONKEY_LADY, (int)i).num--;
			return Ok(("is_great_success", great ? 1 : 0), ("hero", new[] { hero }), ("user_data", UserData()));
		};
		api["game/Evolve.do"] = f =>
		{
			SvUserHeroData hero = user.Hero(FormIds(f, "base_user_hero_id").FirstOrDefault());
			List<SvUserHeroData> mats = Materials(f, hero);
			// parrots (item 200) of the hero's rarity count as heroes, as the evolution screen counts them
			List<long> parrots = FormIds(f, "material_item_ids");
			if (mats == null || parrots.GroupBy(i => i).Any(g => user.Item(ItemDef.PARROT, (int)g.Key).num < g.Count() || TrainingItem(ItemDef.PARROT, (int)g.Key).GetProperty("rarity").GetInt32() != hero.rarity))
				return Error(1, "Cannot evolve with these materials");
			JsonElement rarity = MasterRarity(hero.rarity);
			if (hero.level < rarity.GetProperty("levelcap").GetInt32() || mats.Count + parrots.Count != rarity.GetProperty("evolve_req_num").GetInt32() || mats.Any(m => m.rarity != hero.rarity))
				return Error(1, "This hero cannot evolve yet");
			if (!ShopPay(ItemDef.FOOD, rarity.GetProperty("evolve_req_resource").GetInt32())) return Error(1, "Not enough food");
			hero.rarity++;
			hero.evolve_count++;
			SetStats(hero);
			foreach (SvUserHeroData m in mats) user.Heroes.Remove(m);
			foreach (long i in parrots) user.Item(ItemDef.PARROT, (int)i).num--;
			return Ok(("hero", hero), ("user_data", UserData()));
		};

		api["game/GetUserDecorationPointShopLineup.do"] = f =>
		{
			if (user.DecoRefresh == 0) user.DecoRefresh = Now() + 7 * 86400000L;
			return Ok(("shop_items", user.DecoItems), ("premium_items", new SvUserPremiumItemData[0]), ("refresh_unix_time", user.DecoRefresh), ("is_renewed", 0));
		};
		api["game/PurchaseDecorationPointShopItem.do"] = f =>
		{
			SvUserDecoPointShopItem item = user.DecoItems.Find(i => i.index == FormInt(f, "index") && i.lineup_id != Purchased);
			if (item == null || !ShopPay(ItemDef.DECORATION_POINT, item.price)) return Error(1, "Cannot buy this item");
			GiveItem(Goods(item.item_type, item.item_id, item.item_num));
			item.lineup_id = Purchased;
			return Ok(("user_data", UserData()));
		};
	}
}
