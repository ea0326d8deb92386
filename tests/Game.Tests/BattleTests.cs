using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// A battle set up from its start data runs through BtlMain frame by frame to its result; then the
// rules it rests on: the time limit, damage to ship facilities, the cannons' target search and the
// attacker's sail to the enemy's front with a hero aboard, a defending hero's fight to its death, a
// hero's active skill and its crews.
public class BattleTests : IDisposable
{
	const int SHIP = 10010000, DECK_SHIP = 10020000, DECK = 1, HULL = 2;
	static readonly string s_data = Path.Combine(Application.dataPath, "..", "tests", "Game.Tests", "BattleData");
	readonly List<string> m_errors = new List<string>();
	readonly string m_download_dir = ABD.GetFileLoadPath() + TextFiles.ROOT;
	readonly bool m_made_download_dir;

	public BattleTests()
	{
		EngineLoop.Reset();
		Application.RegisterLogCallback((msg, trace, type) => { if (type == LogType.Exception || type == LogType.Error) m_errors.Add(msg); });
		UnityEngine.Random.seed = 1;
		m_made_download_dir = !Directory.Exists(m_download_dir);
		LoadDownloadedAssets();
		LoadBaseData();
		UserDataManager.SetUserData(new UserData { param = new SvUserParam { gold = 1000, food = 500 } }, false);
		CreateFirstScene();
		// the battle tables, as the common load adds them
		DataTableManager.Instance.gameObject.AddComponent<BtlTblLoad>();
		DataTableManager.Instance.gameObject.AddComponent<CharaTblLoad>();
		Assert.True(EngineLoop.RunUntil(() => !DataTableManager.IsLoading(), 10));
	}

	public void Dispose()
	{
		Title.s_btl_start_data = null;
		EngineLoop.Reset();
		ABD.Clear();
		if (m_made_download_dir && Directory.Exists(m_download_dir) && Directory.GetFileSystemEntries(m_download_dir).Length == 0) Directory.Delete(m_download_dir);
	}

	// What the boot download leaves behind: each file under Assets/Download, and the test battle's
	// own data, loaded from its bundle.
	void LoadDownloadedAssets()
	{
		Directory.CreateDirectory(m_download_dir);
		Downloaded.AddBundles(Path.Combine(Application.dataPath, "Download", "Prefabs"), "Assets/Download/Prefabs/");
		Downloaded.AddBundles(s_data, "Assets/Download/");
	}

	// The master data as the server sends it, read by the game's own response parser.
	static void LoadBaseData()
	{
		var response = new GameGetBaseDataResponse();
		var parse = response.ParseResponse(new ServerSimpleJSON(File.ReadAllText(Path.Combine(s_data, "basedata.json")), false).parse());
		while (parse.MoveNext()) { }
		BaseDataManager.SetBaseData(response.basedata);
	}

	// The game's first scene without the boot flow and the server access, the download completed.
	static void CreateFirstScene()
	{
		Host.FirstScene.Create("none", false).GetComponent<AssetBundleData>().IsComplete = true;
	}

	// Of the common tables, only the characters (the heroes' texture names).
	class CharaTblLoad : DataTableLoader
	{
		public override Dictionary<string, Type> DataDefine { get { return new Dictionary<string, Type> { { "character_data.txt", typeof(CharacterData) } }; } }
	}

	// The shipped colour table (the colours' multipliers), as the common load adds it.
	class ColorTblLoad : DataTableLoader
	{
		public override Dictionary<string, Type> DataDefine { get { return new Dictionary<string, Type> { { "color_type_data.txt", typeof(ColorTypeData) } }; } }
	}

	static SvShipAllData Ship(long key, params int[] added_objs)
	{
		var objs = Array.ConvertAll(added_objs, id => new SvShipObjectOne { user_ship_id = key, index = 0, level = 1, obj_id = id });
		return new SvShipAllData { key = key, ship_id = SHIP, level = 1, soldiers = new SvSoldierTeamObj[0], objdata = objs };
	}

	// As the battle test launcher does: start data for both sides, then the battle scene, up to the
	// moment the player may press START.
	BtlMain StartBattle(BATTLE_ID battle_id, int time_limit, SvShipAllData player, SvShipAllData enemy)
	{
		var data = new BtlStartData { battle_id = battle_id, time_limit = time_limit, bg_model = "_other_rtsarea_ocean_01_01_", bgm_name = "RTS_02" };
		BtlStart.SetPlayerData(out data.player_data[0], new[] { player }, "PLAYER", Vector3.zero, 0f);
		BtlStart.SetPlayerData(out data.player_data[1], new[] { enemy }, "ENEMY", BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR);
		Title.s_btl_start_data = data;
		SceneManager.ChangeScene("battle");
		Assert.True(EngineLoop.RunUntil(() => BtlMain.GetBtlMain() != null && BtlMain.GetBtlMain().m_mode == BATTLE_MODE.QUEST_BATTLE_WAIT || m_errors.Count > 0, 300));
		Assert.Empty(m_errors);
		return BtlMain.GetBtlMain();
	}

	static void PressStart(BtlMain main)
	{
		BtlUI.Instance.m_start_btn.onClick(BtlUI.Instance.m_start_btn.gameObject);
		EngineLoop.Step();
		Assert.Equal(BATTLE_MODE.BATTLE, main.m_mode);
	}

	static ShipCannon EnemyCannon(BtlMain main)
	{
		ShipCannon cannon = main.GetShip(1, 0).GetShipCannonManager().Operator[0].Cannons[0];
		cannon.CalcAttackParam();
		return cannon;
	}

	static AttackHitData Hit(DAMAGE_TYPE type, int damage, float obj_damage)
	{
		return new AttackHitData { hit_target = HIT_TGT.TEKI_SHIPOBJ, damage_type = type, damage = damage, obj_damage = obj_damage, damage_eff_chara = new int[3], damage_eff_obj = new int[3] };
	}

	[Fact]
	public void EnemyCannonSinksThePlayersShipAndTheResultShowsTheDefeat()
	{
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, Ship(1), Ship(2));
		PressStart(main);
		Assert.True(EngineLoop.RunUntil(() => main.m_mode >= BATTLE_MODE.RESULT || m_errors.Count > 0, 3000), "mode " + main.m_mode);
		Assert.Empty(m_errors);

		GameParam gp = main.m_game_param;
		Assert.True(gp.m_is_end);
		Assert.False(gp.IsWin());
		Assert.False(gp.m_is_timeup_end);
		Assert.False(main.GetShip(0, 0).IsLive());
		Assert.True(main.GetShip(1, 0).IsLive());
		Assert.Equal(0f, gp.m_ship_hps[0].GetRatio());
		Assert.Equal(1f, gp.m_ship_hps[1].GetRatio());
		// four bombs of 30 (the deck's 100 HP and the overkill) from the enemy's only ship
		Assert.Equal(120, gp.m_ship_attack_damage[1][0]);
		Assert.Equal(0, gp.CalcStarCount());
		Assert.False(GameWork.s_map_start_data.m_is_battle_cleared);

		// the result screen closes on NEXT and the battle moves on
		Assert.NotNull(main.m_ui_result);
		main.m_ui_result.m_next_button.onClick(main.m_ui_result.gameObject);
		Assert.True(EngineLoop.RunUntil(() => main.m_mode == BATTLE_MODE.NEXT_SCENE, 10));
		Assert.Empty(m_errors);
	}

	[Fact]
	public void QuestBattleEndsWhenItsOwnTimeLimitRunsOutWithNoWinner()
	{
		BtlMain main = StartBattle(BATTLE_ID.QUEST, 3, Ship(1), Ship(2));
		PressStart(main);
		int start = Time.frameCount;
		GameParam gp = main.m_game_param;
		Assert.True(EngineLoop.RunUntil(() => gp.m_is_end, 120));
		Assert.InRange(Time.frameCount - start, 88, 93);
		Assert.True(gp.m_is_timeup_end);
		Assert.False(gp.IsWin());
		// the enemy's first shot comes only 5 s into the battle
		Assert.Equal(1f, gp.m_ship_hps[0].GetRatio());
		Assert.Equal(0, gp.CalcStarCount());
		EngineLoop.Step();
		Assert.Equal(BATTLE_MODE.PRODUCT, main.m_mode);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void DamageToAFacilityFollowsTheCannonsAttackAndTheHitRatesUpToTheCap()
	{
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, Ship(1, HULL), Ship(2));
		PressStart(main);
		ShipCannon cannon = EnemyCannon(main);
		ShipObject deck = main.GetShip(0, 0).GetShipObject()[0];
		bool critical;
		// 30 x cannon attack 1000 / 1000 x facility rate
		Assert.Equal(30, BtlFunc.CalcDamagePoint(out critical, cannon, deck, Hit(DAMAGE_TYPE.PHYSICAL, 30, 1f)));
		Assert.Equal(15, BtlFunc.CalcDamagePoint(out critical, cannon, deck, Hit(DAMAGE_TYPE.PHYSICAL, 30, 0.5f)));
		Assert.Equal(90, BtlFunc.CalcDamagePoint(out critical, cannon, deck, Hit(DAMAGE_TYPE.PHYSICAL, 30, 10f)));
		Assert.Equal(7, BtlFunc.CalcDamagePoint(out critical, cannon, deck, Hit(DAMAGE_TYPE.DIRECT, 7, 0.5f)));
		Assert.False(critical);

		// a hit takes the damage off the facility, its ship and the side's life
		AttackData attack = DataTableManager.GetData<AttackData>(1);
		deck.Damage(cannon, ATK_TYPE.LONG, attack, Hit(DAMAGE_TYPE.PHYSICAL, 30, 1f), cannon.m_attack_param, cannon.m_passive_param, 0f);
		Assert.Equal(70, deck.m_param.hp);
		Assert.Equal(130, main.GetShip(0, 0).CalcHP());
		Assert.Equal(130f / 160f, main.m_game_param.m_ship_hps[0].GetRatio(), 4);
		Assert.Equal(30, main.m_game_param.m_ship_attack_damage[1][0]);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void CannonSearchTakesTheNearestLiveFacilityWithinItsRange()
	{
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, Ship(1, HULL), Ship(2));
		PressStart(main);
		ShipCannon cannon = EnemyCannon(main);
		Vector3 pos = main.GetShip(1, 0).GetShipPosition();
		ShipObject[] objs = main.GetShip(0, 0).GetShipObject();
		Func<ShipObject, float> dist = o => { Vector3 d = o.GetPosition() - pos; d.y = 0f; return d.magnitude; };
		ShipObject near = dist(objs[0]) < dist(objs[1]) ? objs[0] : objs[1], far = near == objs[0] ? objs[1] : objs[0];
		Assert.True(dist(far) - dist(near) > 1f);
		var search = new TargetGetData { atk_type = ATK_TYPE.LONG, atk_move_type = BTL_MOVE_TYPE.SHIP_OBJ, search_type = SEARCH_TYPE.NEAREST,
			tgt_type = BTL_TGT_TYPE.ANY, find_type = OBJ_FIND_TYPE.OPPOSITE_SHIP, find_color_type = ColorTypeDef.ALL,
			search_range_out = 1000f, search_h_max = 100f, search_h_min = -100f, deg = -1f };

		Assert.Same(near, BtlTargetSearch.GetDistAngleBtlObject(0, cannon, pos, search));
		search.search_range_out = dist(near) - 0.5f;
		Assert.Null(BtlTargetSearch.GetDistAngleBtlObject(0, cannon, pos, search));
		search.search_range_out = 1000f;

		// a destroyed facility is no longer a target
		near.Damage(cannon, ATK_TYPE.LONG, DataTableManager.GetData<AttackData>(1), Hit(DAMAGE_TYPE.DIRECT, 1000, 1f), cannon.m_attack_param, cannon.m_passive_param, 0f);
		Assert.False(near.IsLive());
		Assert.Same(far, BtlTargetSearch.GetDistAngleBtlObject(0, cannon, pos, search));
		Assert.True(main.GetShip(0, 0).IsLive());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void AtTheStartTheAttackersShipSailsToTheEnemyFrontAndStopsWhileItsHeroLandsInTheSea()
	{
		SvShipAllData mine = Ship(1);
		mine.soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 7, user_ship_id = 1, hero_id = 1, level = 1, hp = 50, atk = 20 }, crew_list = new SvUserCrewData[0] } };
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, mine, Ship(2));
		Ship ship = main.GetShip(0, 0), enemy = main.GetShip(1, 0);
		CharaHero hero = main.m_player[0].m_hero[0];
		Assert.True(hero.IsExist() && hero.IsLive());
		Assert.Equal(50, hero.m_param.hp);
		float enemy_front = enemy.GetHeadPosition().x, start = ship.GetHeadPosition().x;
		int stops = 0;
		ship.eventStoped += () => stops++;
		PressStart(main);
		Assert.True(ship.IsMove());

		// the player attacks: full sail toward the enemy's front, stopping once within a unit of it
		Assert.True(EngineLoop.RunUntil(() => ship.IsStop() || m_errors.Count > 0, 300));
		Assert.Empty(m_errors);
		Assert.Equal(1, stops);
		Assert.InRange(enemy_front - ship.GetHeadPosition().x, 0f, 1f);
		Assert.True(ship.GetHeadPosition().x - start > 40f);
		Assert.Equal(Vector3.zero, ship.rigidbody.velocity);
		EngineLoop.Run(30);
		Assert.Equal(1, stops);
		Assert.InRange(enemy_front - ship.GetHeadPosition().x, 0f, 1f);

		// the hero, dropped from above with no deck cell under it, fell into the sea and swims there
		Assert.True(hero.IsLive());
		Assert.Equal(main.GetOceanHeight(), hero.GetPosition().y, 3);
		Assert.True(hero.m_move_controller.m_ocean);
		Assert.Equal(BTL_MOTION.IDLE_SWIM, hero.m_motion_id);
		Assert.Equal(-1, hero.m_ship_idx);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void AHeroLandsOnItsDeckAndAtTheEnemyFrontBoardsTheEnemyShipToAttackItsFacility()
	{
		SvShipAllData mine = Ship(1), enemy = Ship(2);
		mine.ship_id = enemy.ship_id = DECK_SHIP;
		mine.soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 7, user_ship_id = 1, hero_id = 1, level = 1, hp = 50, atk = 1 }, crew_list = new SvUserCrewData[0] } };
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, mine, enemy);
		Ship ship = main.GetShip(0, 0);
		ShipObject facility = main.GetShip(1, 0).GetShipObject()[0];
		CharaHero hero = main.m_player[0].m_hero[0];
		PressStart(main);
		// dropped from above, the hero lands on a cell of its own deck (grid_0001: 9 x 3 cells, 2 high)
		Assert.True(EngineLoop.RunUntil(() => !hero.m_move_controller.m_air || m_errors.Count > 0, 60));
		Assert.Empty(m_errors);
		Assert.Equal(0, hero.m_ship_pl_idx);
		Assert.Equal(0, hero.m_ship_idx);
		Assert.False(hero.m_move_controller.m_ocean);
		Assert.Equal(ship.Grid.GetCellIndex(hero.GetPosition()), hero.m_move_controller.m_now_cell_idx);
		Assert.Equal(2f, hero.GetPosition().y - ship.transform.position.y, 3);

		// it rides along, and once the ship has stopped at the enemy front it jumps across, lands
		// on the enemy's deck and attacks the facility it found there
		Assert.True(EngineLoop.RunUntil(() => hero.m_ship_pl_idx == 1 && hero.m_motion_id == BTL_MOTION.ATTACK_01 || m_errors.Count > 0, 600));
		Assert.Empty(m_errors);
		Assert.True(ship.IsStop());
		Assert.Equal(1, hero.m_ship_pl_idx);
		Assert.Same(facility, hero.m_tgt_object);
		Assert.True(hero.CheckAttackRange(hero.GetPosition(), facility.GetPosition(), facility.GetRadius()));
		Assert.True(hero.m_first_fly_idx >= 0);
		Assert.True(hero.IsLive());
		// the shot it fired during the jump has already hit (30 a hit), and so does this one
		Assert.Equal(70, facility.m_param.hp);
		Assert.True(EngineLoop.RunUntil(() => facility.m_param.hp < 70 || m_errors.Count > 0, 30));
		Assert.Equal(40, facility.m_param.hp);
		Assert.Equal(60, main.m_game_param.m_hero_attack_damage[0][0]);
	}

	[Fact]
	public void TheDefendingHeroTakesOnTheAttackingHeroAndDiesToItsHitsAndItsSideLoses()
	{
		SvShipAllData mine = Ship(1), enemy = Ship(2);
		mine.ship_id = enemy.ship_id = DECK_SHIP;
		mine.soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 7, user_ship_id = 1, hero_id = 1, level = 1, hp = 50, atk = 20 }, crew_list = new SvUserCrewData[0] } };
		enemy.soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 8, user_ship_id = 2, hero_id = 1, level = 3, hp = 20, atk = 1 }, crew_list = new SvUserCrewData[0] } };
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, mine, enemy);
		CharaHero hero = main.m_player[0].m_hero[0], foe = main.m_player[1].m_hero[0];
		PressStart(main);

		// the defender's hero picks the attacking hero as its target
		Assert.True(EngineLoop.RunUntil(() => foe.m_tgt_object != null || m_errors.Count > 0, 60));
		Assert.Same(hero, foe.m_tgt_object);
		Assert.True(EngineLoop.RunUntil(() => !foe.IsLive() || m_errors.Count > 0, 120));
		Assert.Empty(m_errors);
		// 30 a hit against its 20: it dies, with the cut-in of a defeated enemy, and counts for the end report
		Assert.Equal(0, foe.m_param.hp);
		Assert.Equal(BTL_MOTION.DEATH, foe.m_motion_id);
		Assert.True(hero.IsLive());
		Assert.Equal(50, hero.m_param.hp);
		Assert.Contains(1, main.m_game_param.m_defeat_hero_id);
		Assert.Contains(3, main.m_game_param.m_defeat_hero_lv);
		UIDefeatCutIn cut_in = BtlUI.Instance.defeatInfo.transform.Find("cut_in_enemy").GetComponentInChildren<UIDefeatCutIn>();
		Assert.True(cut_in.gameObject.activeSelf);
		Assert.True(EngineLoop.RunUntil(() => main.m_mode >= BATTLE_MODE.PRODUCT || m_errors.Count > 0, 300));
		Assert.True(main.m_game_param.IsWin());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void AHerosReadyActiveSkillFiresAtItsFirstTargetAndWaitsItsIntervalBeforeTheNext()
	{
		SvShipAllData mine = Ship(1), enemy = Ship(2);
		mine.ship_id = enemy.ship_id = DECK_SHIP;
		// hero 2 has skill 1: active, no first wait, an interval of 1 s, the skill motion and the hero's own attack
		mine.soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 7, user_ship_id = 1, hero_id = 2, level = 1, hp = 50, atk = 20 }, crew_list = new SvUserCrewData[0] } };
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, mine, enemy);
		CharaHero hero = main.m_player[0].m_hero[0];
		CharaSkillController skill = hero.m_skill_controller;
		PressStart(main);
		Assert.True(skill.IsSkillReady());
		Assert.Null(hero.m_tgt_object);

		// the ready skill waits for a target, then plays at once and the skill timer starts over
		Assert.True(EngineLoop.RunUntil(() => hero.m_motion_id == BTL_MOTION.SKILL_ATTACK_01 || m_errors.Count > 0, 300));
		Assert.Empty(m_errors);
		Assert.Same(main.GetShip(1, 0).GetShipObject()[0], hero.m_tgt_object);
		Assert.False(skill.IsSkillReady());
		Assert.Equal(1f, skill.m_skill_timer, 3);
		EngineLoop.Run(15);
		Assert.InRange(skill.m_skill_timer, 0.4f, 0.6f);
		Assert.False(skill.IsSkillReady());
		// ready again after its interval, it fires again and the enemy facility falls
		Assert.True(EngineLoop.RunUntil(() => main.m_mode >= BATTLE_MODE.PRODUCT || m_errors.Count > 0, 300));
		Assert.True(main.m_game_param.IsWin());
		Assert.Equal(0, main.GetShip(1, 0).GetShipObject()[0].m_param.hp);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void AHerosCrewsAddTheirHpAndAttackToItAndItBoardsForThemAll()
	{
		SvShipAllData mine = Ship(1), enemy = Ship(2);
		mine.ship_id = enemy.ship_id = DECK_SHIP;
		var crews = new[] {
			new SvUserCrewData { user_crew_id = 70, user_hero_id = 7, crew_id = 1, level = 1, hp = 10, atk = 5, base_hp = 10, base_atk = 5 },
			new SvUserCrewData { user_crew_id = 71, user_hero_id = 7, crew_id = 1, level = 1, hp = 4, atk = 2, base_hp = 4, base_atk = 2 } };
		mine.soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 7, user_ship_id = 1, hero_id = 1, level = 1, hp = 50, atk = 20 }, crew_list = crews } };
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, mine, enemy);
		CharaHero hero = main.m_player[0].m_hero[0];
		// the crews go into battle inside their hero: no crew of their own on the deck
		Assert.Equal(64, hero.m_param.hp);
		Assert.Equal(64, hero.m_param.max_hp);
		Assert.Equal(27, hero.m_param.atk);
		Assert.Null(main.m_player[0].m_crew[0]);
		Assert.Single(main.m_player[0].m_soldier_exist);
		PressStart(main);
		Assert.True(EngineLoop.RunUntil(() => hero.m_ship_pl_idx == 1 || m_errors.Count > 0, 300));
		Assert.Empty(m_errors);
	}

	// a hero's hit on a facility by the hero's and the facility's ship's colours (the shipped table): green against green as
	// it was, green against blue half again with the label of a strong hit, green against red three quarters with that of a
	// weak one
	[Fact]
	public void AColourStrongAgainstTheTargetsHitsHalfAgainWithTheStrongLabel_AWeakOneThreeQuarters()
	{
		string dir = Path.Combine(Path.GetTempPath(), "colors-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Data", "GameConst"));
		File.Copy(Path.Combine(Application.dataPath, "Download", "Data", "GameConst", "color_type_data.txt"), Path.Combine(dir, "Data", "GameConst", "color_type_data.txt"));
		Downloaded.AddBundles(dir, "Assets/Download/");
		Directory.Delete(dir, true);
		DataTableManager.Instance.gameObject.AddComponent<ColorTblLoad>();
		Assert.True(EngineLoop.RunUntil(() => !DataTableManager.IsLoading(), 10));
		SvShipAllData mine = Ship(1);
		mine.soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 7, user_ship_id = 1, hero_id = 1, level = 1, hp = 50, atk = 20 }, crew_list = new SvUserCrewData[0] } };
		BtlMain main = StartBattle(BATTLE_ID.TEST, 0, mine, Ship(2));
		CharaHero hero = main.m_player[0].m_hero[0];
		hero.CalcAttackParam();
		ShipObject facility = main.GetShip(1, 0).GetShipObject()[0];
		SvShipData enemy = main.GetShip(1, 0).m_sv_ship_data;
		bool critical;
		Assert.Equal(ColorTypeDef.GREEN, hero.GetColorType());
		int plain = BtlFunc.CalcDamagePoint(out critical, hero, facility, Hit(DAMAGE_TYPE.PHYSICAL, 30, 1f));
		Assert.True(plain >= 10, "plain " + plain);
		Assert.Equal(DAMAGE_LABEL_TYPE.NORMAL_ATTACK, facility.GetDamageLabelType(hero, facility, PLAYER_TYPE.PLAYER, plain, 1f, 1f, false));
		enemy.color = (int)ColorTypeDef.BLUE;
		Assert.Equal((int)(plain * 1.5f), BtlFunc.CalcDamagePoint(out critical, hero, facility, Hit(DAMAGE_TYPE.PHYSICAL, 30, 1f)));
		Assert.Equal(DAMAGE_LABEL_TYPE.BIG_ATTACK, facility.GetDamageLabelType(hero, facility, PLAYER_TYPE.PLAYER, plain, 1f, 1f, false));
		enemy.color = (int)ColorTypeDef.RED;
		Assert.Equal((int)(plain * 0.75f), BtlFunc.CalcDamagePoint(out critical, hero, facility, Hit(DAMAGE_TYPE.PHYSICAL, 30, 1f)));
		Assert.Equal(DAMAGE_LABEL_TYPE.SMALL_ATTACK, facility.GetDamageLabelType(hero, facility, PLAYER_TYPE.PLAYER, plain, 1f, 1f, false));
		Assert.False(critical);
		Assert.Empty(m_errors);
	}

	// The third sea (The Far Deep) as a player reaches it: quest 101 won, the reef's treasure opens Storm Reach, whose
	// quests 201 and 212 won open the third sea. Its quests: 301 (a fort), 302 (a sea monster), 303 (a treasure ship
	// beside a raider; it wins the lighthouse), 307 (the Blue Corsair's colours); uncleared ones are listed first.
	const string Map = "press sim_main_ui/anc_bottom_right/root_map/button", Hub = "press map_symbol_icon_2d(Clone)/icon", Cell = "press quest_cell(Clone)",
		Yes = "press window_dialog_/frame/dialog_/position/buttons/noyes_yes", AreaOpen = "press MapUIRoot/anc_bottom/area_open_button", Skip = "press buttons/skip/button";
	static readonly string[] Win = { Cell, Cell + "/detail/start", "press sortie_select_window(Clone)/start_button", Yes, "press sortie_helper_button_cell(Clone)",
		"frames 100", Skip, "frames 200", "press BattleUIRoot/start_btn", "frames 1800", "press result_window/next", "press result_window/next",
		"press result_friend/cancel", "frames 200" };
	static readonly string[] ToTheFarDeep = Lines(Map, Hub, Win, Skip, "frames 200", "press questclear_animation/wall", "frames 100",
		"press questclear_ship_window(Clone)/root/button", "frames 200", "press map_treasure_icon_2d(Clone)/treasure/button", "frames 200",
		"press window_dialog_/frame/dialog_/position/buttons/confirm", "frames 100", "press questclear_landmark_window(Clone)/root/button", "frames 100",
		AreaOpen, "frames 100", Skip, "frames 300", Hub, Skip, "frames 100", "back", Hub, Win, "press questclear_animation/wall", "frames 100",
		Hub, Win, "press questclear_animation/wall", "frames 100", AreaOpen, "frames 100", Skip, "frames 300", Hub, Skip, "frames 100", "back");
	// the in-game tutorials of the battle kinds not yet done (19 to 21 the fort, monster and treasure ship, 41 the colours,
	// 12 the landmark), nor the event seas' two
	static readonly string Lessons = "--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << 19 | 1L << 20 | 1L << 21 | 1L << 41 | 1L << 12 | 1L << 22 | 1L << 24));

	static string[] Lines(params object[] parts)
	{
		var all = new List<string>();
		foreach (object p in parts) if (p is string s) all.Add(s); else all.AddRange((string[])p);
		return all.ToArray();
	}

	// a quest of the third sea (its cell): the sortie, its lesson shown and closed, START (and the lines given), the result shown, back to the map
	static string[] Sail(string cell, params string[] started)
	{
		return Lines(new[] { Hub, cell, cell + "/detail/start", "press sortie_select_window(Clone)/start_button", Yes, "press sortie_helper_button_cell(Clone)",
			"frames 100", "show", "press tap", "frames 60", "press BattleUIRoot/start_btn" }, started, new[] { "frames 1800", "show", "press result_window/next",
			"press result_window/next", "press result_friend/cancel", "frames 200", "press questclear_animation/wall", "frames 100" });
	}

	[Fact]
	public void TheThirdSeasFortSeaMonsterAndTreasureShipEachPlayTheirLessonOnceAndAreWon()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.PlayWith(Lessons, Lines(ToTheFarDeep, Sail(Cell), "press questclear_ship_window(Clone)/root/button", "frames 200",
				Sail(Cell, "frames 60", "tree battle"), Sail(Cell)));
			string all = string.Join("", o);
			int i = ToTheFarDeep.Length;
			Assert.Contains("text_box/label = [282828]Forts do not move. Sink them with your cannons.[-]", o[i + 8]);
			Assert.Contains("result_window/contents01/win = Victory", o[i + 13]);
			i += 21;
			// the Sea Serpent fights in the battle and, sunk by the fleet, has the monster's defeat line
			Assert.Contains("text_box/label = [282828]Sea monsters are strong. Aim at them together.[-]", o[i + 8]);
			Assert.Contains("ShipScript(Clone) [Monster,", o[i + 13]);
			Assert.Contains("defeat_info/defeat_text(Clone) = Sea Serpent slain", o[i + 15]);
			Assert.Contains("result_window/contents01/win = Victory", o[i + 15]);
			i += 21;
			Assert.Contains("text_box/label = [282828]Treasure ships carry rich prizes.[-]", o[i + 8]);
			Assert.Contains("result_window/contents01/win = Victory", o[i + 13]);
			// each lesson once, reported once
			Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(all, "NotifyIngameTutorial.do res=0").Count);
			Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(all, @"text_box/label = \[282828\]").Count);
			Assert.DoesNotContain(run.Errors, e => e != null && e.Contains("Exception"));
			Assert.DoesNotContain("Exception", all);
		}
	}

	// quest 303 wins the lighthouse (landmark 11); quest 307's colours play their lesson and the player's green heroes hit the
	// blue corsair harder; at home the lighthouse's lesson leads to the lighthouse and its info
	[Fact]
	public void Quest307sColoursPlayTheirLessonAndTheWonLighthouseStartsItsLessonAtHome()
	{
		using (var run = new PlayerRun())
		{
			const string Circle = "press tutorial_focus_circle/circle";
			string[] o = run.PlayWith(Lessons, Lines(ToTheFarDeep, Sail(Cell + "#3"), Sail(Cell + "#3"), "press MapUIRoot/anc_bottom_right/sim_button",
				"frames 300", "show", "press tap", "frames 60", Circle, "frames 60", "show", Circle, "frames 60"));
			int i = ToTheFarDeep.Length + 19, n = o.Length;
			Assert.Contains("text_box/label = [282828]Colours beat one another: use the strong one.[-]", o[i + 8]);
			Assert.Contains(" beat Blue Corsair", o[i + 13]);
			Assert.Contains("result_window/contents01/win = Victory", o[i + 13]);
			Assert.Contains("building_name_tag(Clone)/label = Lighthouse", o[n - 8]);
			Assert.Contains("text_box/label = [282828]This landmark helps your port.[-]", o[n - 8]);
			Assert.Contains("SimBuildingSetUI/root/param/name = Lighthouse", o[n - 3]);
			Assert.Contains("GameServer: game/NotifyIngameTutorial.do res=0", o[n - 2]);
			Assert.DoesNotContain("Exception", string.Join("", o));
		}
	}

	// quest 301 won brings the Gun Brig (a middle-line ship, still to build) and the cannoneer Ines; the brig built at home, the
	// next sortie's lesson has the player tap the brig and a red or white gunner, then sail; asked whether to sail with room for
	// more, the player says no, takes the captain off the flagship, puts Ines on it (the fleet power counts her by the cannoneer's
	// coefficients) and the captain on the brig; in the battle the cannon chosen, a tap on the flagship itself (once the camera
	// has caught up with the fleets) spends no shell, and the sea tapped, the flagship fires, a volley and with Ines aboard a
	// second one (one shell of ten spent); the sea tapped again at once, the cannon is still reloading
	[Fact]
	public void TheCannoneerOnTheMiddleLinesBrigStartsTheSortieLessonAndSailsWithIt()
	{
		using (var run = new PlayerRun())
		{
			const string Circle = "press tutorial_focus_circle/circle";
			string[] o = run.PlayWith("--ingame-progress " + (TutorialManager.INGAME_COMPLETE & ~(1L << 16 | 1L << 19 | 1L << 20 | 1L << 22 | 1L << 24)), Lines(ToTheFarDeep, Sail(Cell),
				"press questclear_ship_window(Clone)/root/button", "frames 200", "press MapUIRoot/anc_bottom_right/sim_button", "frames 300",
				"press window_info_window(Clone)/frame/close", "press sim_main_ui/anc_bottom_right/root_build/button", "show", "press select_tab_item_part(Clone)#3/button",
				"press FleetSetUI/root/set_01/root_button02", "frames 60", Map, "press tap", Hub, Cell, Cell + "/detail/start", "frames 30", "show",
				"press tap", "frames 30", Circle, "frames 30", Circle, "frames 30", "show", Circle, "frames 30", "press window_dialog_/frame/dialog_/position/buttons/noyes_no",
				"press sortie_select_window(Clone)/sortie/player/back/player_back_0/sortie_ship(Clone)/button/hero/hero_icon(Clone)/button", "press hero_icon(Clone)#3/button", "show",
				"press hero_icon(Clone)#1/button", "press sortie_select_window(Clone)/start_button", Yes, "press sortie_helper_button_cell(Clone)",
				"frames 100", "press tap", "frames 60", "show", "press BattleUIRoot/start_btn", "frames 30", "press BattleUIRoot/ship_command/cannon_btn",
				"frames 60", "press ShipScript(Clone)#1/ship_01_mdl(Clone)/ship_col", "show", "press _other_rtsarea_ocean_01_01_(Clone)/sea",
				"press _other_rtsarea_ocean_01_01_(Clone)/sea", "show", "frames 1800", "show"));
			int i = ToTheFarDeep.Length + 21, n = o.Length;
			Assert.Contains("select_tab_item_part(Clone)/name = Gun Brig", o[i + 5]);
			Assert.Contains("GameServer: game/UpgradeUserShip.do res=0", o[i + 7]);
			Assert.Contains("text_box/label = [282828]Choose the ships for the sortie.[-]", o[i + 15]);
			Assert.Contains("sortie_select_window(Clone)/sortie_num = 2/3", o[i + 22]);
			Assert.Contains("GameServer: game/NotifyIngameTutorial.do res=0", o[i + 23]);
			Assert.Contains("sortie_select_window(Clone)/power = 22700", o[i + 28]);
			Assert.Contains("ship_command/cannon_btn/bullet_num = 10", o[n - 6]);
			Assert.Contains("btl_hero_ship_button(Clone)/name = Ines", o[n - 3]);
			Assert.Contains("ship_command/cannon_btn/bullet_num = 9", o[n - 3]);
			Assert.Contains("instant_message(Clone)/table/grid/text(Clone) = The cannon is reloading.", o[n - 3]);
			Assert.Contains("result_window/contents01/win = Victory", o[n - 1]);
			Assert.DoesNotContain("Exception", string.Join("", o));
			Assert.DoesNotContain(run.Errors, e => e != null && e.Contains("Exception"));
		}
	}
}
