/*
 * Base integration test that runs heroes' skills inside a locally built battle and fails when the
 * battle's break flag is raised. Start waits for the network helper, builds the battle through
 * createBtlStartData and calls the SetTestDefine hook. It then walks hero table ids between
 * start_hero and end_hero, and for each hero that IsCheckChara accepts it lowers the player
 * soldiers' skill timers and runs CheckAttack to completion. After the loop it returns to the sim
 * scene and clears is_test, which makes Update report the result. Subclasses change the ships, the
 * hero filter and the check by overriding the virtual members.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillUseCheck : MonoBehaviour
{
	protected const int SHIP_MOTHER_ID = 10010000;

	protected const int SHIP_LEVEL	  = 4;
	
	public int SHIP_ID;
	/// <summary>
	/// Index into the player side's m_soldier list of the soldier that CheckAttack watches; it
	/// stays 0 unless a subclass sets it while building ships.
	/// </summary>
	protected int SKILL_USE_CHARA_IDX; //スキルを発動するキャラのID
	protected int ENEMY_IDX = 0; //敵キャラ
	

	/// <summary>
	/// Inclusive range of hero table ids to check; with both left at 0, only id 0 qualifies.
	/// </summary>
	public int start_hero=0;
	public int end_hero=0;
	/// <summary>
	/// Each entry is compared with a hero id divided by 10, so the last digit is dropped: hero
	/// 10201012 matches entry 1020101.
	/// </summary>
	public int[] ignore_hero_personal_ids;
	public bool test_result = true;

	bool is_test = true;

	// チーム編成時のプレイヤー側
	public enum PlayerSide
	{
		PLAYER = 0,	// プレイヤー側
		ENEMY  = 1,	// エネミー側
		MAX	   = 2,
	}


	// テスト用のスキル発動チェック
	IEnumerator Start()
	{
		// Stays raised for the whole run and is lowered again by Update once the test has
		// finished.
		TestDefine.TEST_BREAK_INVALID = true;
		gameObject.AddComponent<TestNetWorkAccessor>();
		while(!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}
		
		
		// サーバーと通信せずにBtlStartDataを作成する
		yield return StartCoroutine(createBtlStartData());
		yield return new WaitForSeconds(1.0f);
		
		SetTestDefine();
		
		Dictionary<IPrimaryKey, object> hero_datas = DataTableManager.GetDatas<ClHeroData>();
		// The foreach casts every key to IdKey, so a key of any other type would throw.
		foreach( IdKey key in hero_datas.Keys ) {
			
			if(key.id >= start_hero && key.id <= end_hero) {
				TestNetWorkAccessor.ExtendTime(40);
				ClHeroData hero_data = (ClHeroData)hero_datas[key];
				
				if( IsCheckChara(hero_data, key.id) == false )
                {
					continue;
				}

				// 各ユニットごとの武器を設定 プレイヤー側のスキル発動のチェック
				yield return new WaitForSeconds(1.0f);

				// スキルが溜まりすぎないように.
				foreach(CharaHero soldier in BtlMain.GetBtlMain().m_player[(int)PlayerSide.PLAYER].m_soldier)
				{
					if(null != soldier.m_skill_controller)
					{
						// テスト中に最大値までためてしまわないように
						soldier.m_skill_controller.m_skill_timer = 0.1f;
						soldier.m_skill_controller.m_wait_timer = 0.1f;
					}
				}
				yield return new WaitForSeconds(0.5f);	
				

				yield return StartCoroutine(CheckAttack(key));
			}
		}
		yield return new WaitForSeconds(3.0f);
		SceneManager.ChangeScene("sim", SceneManager.Type.Object, false, true, false, true, true, true);
	

        yield return new WaitForSeconds(3.0f);


		is_test = false;
    }

	public virtual void SetTestDefine()
	{
	}

	public virtual IEnumerator CheckAttack(IdKey key)
	{
		CharaHero hero = (CharaHero)BtlMain.GetBtlMain().m_player[(int)PlayerSide.PLAYER].m_soldier[SKILL_USE_CHARA_IDX];
		BtlUI.Instance.touchOperator.TapChara(hero, true);

		// Only the first skill slot is named here; the check itself is the break flag, not the
		// skill's effect.
		ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[0];
		string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;

		Debug.Log("   ----------- " + skill_name + " ------ ");
		if (TestDefine.TEST_BREAK_FLAG == true )
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name + " : SKILL_ID = " + skill_data.key.id.ToString() + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<" );
			TestDefine.TEST_BREAK_FLAG = false;
			test_result = false;
			yield return new WaitForSeconds(3.0f);
			// After a break the battle is rebuilt from scratch, so the next hero runs in a fresh
			// battle.
			yield return StartCoroutine(createBtlStartData());
		}else{
			Debug.Log("          OK");
		}
		yield return new WaitForSeconds(7.0f);
	}

    public virtual bool IsCheckChara(ClHeroData cl_hero_data, int hero_id)
    {
        if (IsIgnoreHero(hero_id) == true)
        {
            Debug.LogWarning(hero_id + "はスキルチェックの対象から外します.実装確認後にinore設定を解除してください");
            return false;
        }

        return true;
    }

	// テストの終了
	void Update()
	{
		// Runs every frame after is_test is cleared, so Pass or Fail is reported repeatedly.
		if (is_test == false )
		{
			TestDefine.TEST_BREAK_INVALID = false;
			if( test_result )
				IntegrationTest.Pass(gameObject);
			else
				IntegrationTest.Fail(gameObject);
		}
	}

	// player_data, enemy_dataはfor文の中でインスタンス化するのではなくclassの中に変数として持たせると、
	// GCが発生しにくい。結果としてPlayerTeamData etc はもう必要なくなるので消してもいい
	protected IEnumerator createBtlStartData()
	{
		// Both sides get their own array from the same virtual builder, so a subclass's ships
		// appear on the enemy side too.
		SvShipAllData[] sv_ship_all_data_pl = createSvShipAllData();
		SvShipAllData[] sv_ship_all_data_en = createSvShipAllData();
		
		// BtlStartDataの作成
		BtlStartData btl_start_data = new BtlStartData();
		btl_start_data.player_data = new BtlStartPlayerData[(int)PlayerSide.MAX];
		btl_start_data.player_data[(int)PlayerSide.PLAYER] = createBtlStartPlayerData( PlayerSide.PLAYER, sv_ship_all_data_pl);
		btl_start_data.player_data[(int)PlayerSide.ENEMY] = createBtlStartPlayerData( PlayerSide.ENEMY, sv_ship_all_data_en);
		
		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.star_ship_idx = 0;	// プレイヤー側の出撃艦船で始点とならない艦船は、始点まで自動で移動
		
		// ステージに関連するものをセット
		btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";
		btl_start_data.time_limit = 300;
		
		QuestUtil.SetLastQuest(101);
		
		GameWork.s_btl_start_data = btl_start_data;
		
		// キャンペーン(現在開催中優遇)無効
		CampaignTypeDef[] campaign_filter = 
		{
			CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,		// レア乗組員出現率(複数キャンペーン指定不可)
			CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,			// 設計図出現率(複数キャンペーン指定不可)
			CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,		// 手配書出現率(複数キャンペーン指定不可)
			CampaignTypeDef.QUEST_EXP_RATE,							// 獲得経験値(複数キャンペーン指定不可)
			CampaignTypeDef.QUEST_REQ_STAMINA_RATE,					// 必要スタミナ(複数キャンペーン指定不可)
			CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,				// 資源獲得数(複数キャンペーン指定不可)
			CampaignTypeDef.QUEST_ITEM_DROP_RATE,					// アイテムドロップ率(複数キャンペーン指定不可)
			CampaignTypeDef.QUEST_CREW_DROP_RATE,					// 乗組員ドロップ率(複数キャンペーン指定不可)
		};
		CampaignUtil.StartBattle(campaign_filter, true);
		
		SceneManager.ChangeScene("battle", SceneManager.Type.Object, false, true, false, true, true, true);
		yield return new WaitForSeconds(3.0f);
	
		ButtonClickUtil.OnClickBattleStart();
		yield return new WaitForSeconds(2.0f);
		
		// 性能テスト
		BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;
		BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI;
		
		
		BtlMain.GetBtlMain().m_game_param.m_timer_infinity = true; // タイマー無効
	}
	
	/// <summary>
	/// The player side starts at the origin and the enemy at BtlDef.PvP_ENEMY_INIT_POS. Each ship
	/// gets a BtlStartShipData named SHIP0, SHIP1 and so on, with speed 15 and curve 0.
	/// </summary>
	protected BtlStartPlayerData createBtlStartPlayerData(SkillUseCheck.PlayerSide player_side, SvShipAllData[] sv_ship_all_data)
	{
		BtlStartPlayerData spd = new BtlStartPlayerData();
		if(player_side == SkillUseCheck.PlayerSide.PLAYER) {
			spd.init_pos = Vector3.zero;
		}
		else {
			spd.init_pos = BtlDef.PvP_ENEMY_INIT_POS;
		}
		
		
		spd.active_ship_idx = 0; // 機動艦隊

		spd.ship_data = new BtlStartShipData[sv_ship_all_data.Length];
		for(int i=0; i<sv_ship_all_data.Length; i++)
		{
			SvShipAllData ship_all_data = sv_ship_all_data[i];
			
			BtlStartShipData ssd = new BtlStartShipData();
			ssd.btl_ship_id  = ship_all_data.ship_id;
			ssd.name         = "SHIP" + i;
			ssd.ship_all_data = ship_all_data;
			
			ssd.speed = 15f;
			ssd.curve = 0f;

			spd.ship_data[i] = ssd;

		}

		return spd;
	}

	// サーバーと通信せずデータを作成
	protected virtual SvShipAllData[] createSvShipAllData()
	{
		// 艦の作成
		SvShipAllData[] t = new SvShipAllData[1];
		int index = 0;
		t[index] = new SvShipAllData();
		t[index].sortie_index = index;
		t[index].level = SHIP_LEVEL;
		t[index].ship_id = SkillUseCheck.SHIP_MOTHER_ID; // メーテル3世(高性能)
		t[index].soldiers = new SvSoldierTeamObj[1];

		// 編成中のパターン一覧 対象キャラ以外はロリファル白兵で経験値を経ないようにする
		t[index].soldiers[0] = new SvSoldierTeamObj();
		t[index].soldiers[0].hero = new SvUserHeroData();
		t[index].soldiers[0].hero.hero_id = 10100030; // ロリファル白兵
		t[index].soldiers[0].hero.level = 1;
		t[index].soldiers[0].crew_list  = new SvUserCrewData[0];


		
		// 部品
		t[index].objdata = new SvShipObjectOne[1];
		t[index].objdata[0] = new SvShipObjectOne();
		t[index].objdata[0].index = 0;
		t[index].objdata[0].level = 1;
		t[index].objdata[0].obj_id = 25;
		
		t[index].objdata[0].hp  = 100;
		t[index].objdata[0].atk = 0;
		
		return t;
	}
	
    /// <summary>
    /// Returns false when the list is empty; a null list makes the foreach throw.
    /// </summary>
    bool IsIgnoreHero(int hero_id)
    {
        foreach(int personal_id in ignore_hero_personal_ids)
        {
            if(hero_id / 10 == personal_id) return true;
        }

        return false;
    }
}
