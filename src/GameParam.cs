/*
 * Holds the running state of one battle between the own side at player index 0 and the enemy at
 * index 1: countdown timers, HP trackers, end and win flags, star state, gathered resources, item
 * counts, defeat lists and dealt damage. Set calls Init to rebuild arrays and clear flags, then
 * reads the time limit, ship ids and any continue data. Exec is then called each frame to tick the
 * three timers, test defeat, surrender and victory, and advance the frame counter. ChangeHP,
 * DestroyMast, ChangeGotResourceAmount, AddAttackDamage and the defeat and item methods are fed by
 * battle events, while GetResult and CalcStarCount read the final state. The static
 * SetContinueData saves defeat lists and item counts so a later Set can restore them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// ゲームの情報
// 決着つけるためのパラメータなど
public class GameParam
{
    private const float QUEST_MEDAL_3_TIME_RATE = 0.66f;
    private const float QUEST_MEDAL_2_TIME_RATE = 0.33f;

    private const float GIVE_UP_ENEMY_END_TIME = 3.0f;

    // 獲得星の数
    public int m_star_count;

    // HP
    public ShipLifePoint[] m_ship_hps;

    // タイマー
    public float m_timer;
	/// <summary>
	/// The three timers count down in Exec: m_timer from the battle time limit, m_wait_timer from
	/// BtlDef.BTL_WAIT_MODE_TIME before the fight, and m_battle_wait_timer from
	/// BtlDef.BTL_BATTLE_WAIT_MODE_TIME for the end sequence. When one runs out it is clamped to 0
	/// and sets its own end flag.
	/// </summary>
	public float m_wait_timer;// 待ちのタイマー
	public bool m_wait_timer_stop;//待ちのタイマーストップ
	public float m_battle_wait_timer;// バトル終了演出時間タイマー

    // フレーム秒
    public int m_frame;

    // タイマー開始したか
    public bool m_is_timer_start;

    // 終了したか
    public bool m_is_end;

    // 勝ったか(勝ち負け判定できているか)
    public bool m_is_win;

    // 降参で終了したか
    public bool m_is_give_up_end;
    public bool m_is_give_up_end_menu;

    // タイマー終了したか
    public bool m_is_timeup_end;

    // 完了ボタンを押したか
    public bool m_clicked_btl_end_btn;

    // 開始待ちタイマー開始したか
    public bool m_is_wait_timer_start;

    // 開始待ち終了したか
    public bool m_is_wait_end;

    // バトル終了待ちタイマー開始したか
    public bool m_is_battle_wait_timer_start;

    // バトル終了待ち終了か
    public bool m_is_battle_wait_end;

    // 獲得した星
    public STAR_GET_STATE m_star_get_state;

    // 一つしかない船のマストが無くなったか
    public bool m_destroy_main_ship_mast;

    // タイマー無限か
    public bool m_timer_infinity;

    // 入手したリソース量
    public int[] m_got_resource;

    // 自分の船のindex
    public int m_main_ship_idx;

    // 制限時間
    public float m_time_limit;


    ////////////////////////////////////////////////////////////////
    // スナップショット用のデータ
    ////////////////////////////////////////////////////////////////
    // 入手したアイテムの数(おふねのちず)
    public int m_got_item_count;
    /// <summary>
    /// Counts of normal and SP items picked up; PlusItemCount and PlusSPItemCount cap them at the
    /// drop manager's totals, and an enemy surrender sets them straight to those totals.
    /// </summary>
    public int m_sp_item_count;

    // 撃破リスト
    public List<int> m_defeat_ship_lv;
    /// <summary>
    /// The id lists run parallel to the level lists: AddDefeatShip and AddDefeatHero append one
    /// entry to each, so index i of a level list and of its id list describe the same defeated
    /// unit.
    /// </summary>
    public List<long> m_defeat_ship_id;
    public List<int> m_defeat_hero_lv;
    public List<int> m_defeat_hero_id;

    // 与ダメージ
    public int[][] m_ship_attack_damage;
    /// <summary>
    /// Damage dealt, indexed by player index and then by ship index for m_ship_attack_damage or
    /// hero index for m_hero_attack_damage; Init sizes the rows with BtlDef.SHIP_MAX and
    /// BtlDef.HERO_MAX.
    /// </summary>
    public int[][] m_hero_attack_damage;

    // この戦いで使用した船のユーザーデータIDの配列
    // uint 64ビットなのでlongを使用
    long[] m_user_ship_id;
    // 基本ステータスの配列
    float[] m_atk_pos_x;
    /// <summary>
    /// Sized to the own player's ship count in Set and handed to the result by reference in
    /// GetResult.
    /// </summary>
    float[] m_atk_pos_y;
    // 勝利条件による各種情報
    bool m_give_up;

    /// <summary>
    /// Set when the enemy surrenders, or when quest victory conditions are met while enemy units
    /// still stand; CheckGiveUpEnemy clears it again if the enemy turns out to be wiped out.
    /// </summary>
    public bool m_give_up_enemy;


    /// <summary>
    /// Raised by ChangeGotResourceAmount with the non-player index, the resource type and the added
    /// amount.
    /// </summary>
    public event Action<int, RESOURCE_TYPE, int> eventResGet;
    /// <summary>
    /// Raised by ChangeHP after every HP change, with the player type of the side that changed.
    /// </summary>
    public event Action<PLAYER_TYPE> eventHPChanged;



    // メダル獲得を分けるダメージレート
    static float[] QUEST_MEDAL_DAMAGE_RATE = { 0.70f, 0.20f, 0.00f };


    // ------------------------------------------------------

    public void Init()
    {
        // HP
        m_ship_hps = new ShipLifePoint[BtlDef.PLAYER_MAX];

        // One ShipLifePoint per player index; Set later binds slot 0 to the own player and slot 1
        // to the enemy.
        for (int i = 0; i < m_ship_hps.Length; ++i)
        {
            m_ship_hps[i] = new ShipLifePoint();
        }

        // 撃破リスト
        m_defeat_ship_lv = new List<int>();
        m_defeat_ship_id = new List<long>();
        m_defeat_hero_lv = new List<int>();
        m_defeat_hero_id = new List<int>();


        // 与ダメージ
        m_ship_attack_damage = new int[BtlDef.PLAYER_MAX][];
        m_hero_attack_damage = new int[BtlDef.PLAYER_MAX][];

        // Every player gets a zeroed damage row, so AddAttackDamage can index any player without a
        // null check.
        for (int i = 0; i < BtlDef.PLAYER_MAX; ++i)
        {
            m_ship_attack_damage[i] = new int[BtlDef.SHIP_MAX];
            m_hero_attack_damage[i] = new int[BtlDef.HERO_MAX];
        }

        // タイマー
        m_timer = 0.0f;

        m_wait_timer = 0.0f;

        m_battle_wait_timer = 0.0f;

        // タイマー開始したか
        m_is_timer_start = false;

        // タイマー無限か
        m_timer_infinity = false;

        // フレーム秒
        m_frame = 0;

        m_is_end = false;

        m_is_give_up_end = false;
        m_is_give_up_end_menu = false;

        m_clicked_btl_end_btn = false;

        // The pre-battle wait countdown is armed here, so Exec starts reducing m_wait_timer on its
        // first call; the end-of-battle countdown stays idle until m_is_battle_wait_timer_start
        // becomes true.
        m_is_wait_timer_start = true;

        m_is_wait_end = false;

        m_is_battle_wait_timer_start = false;

        m_is_battle_wait_end = false;

        m_wait_timer_stop = false;

        m_star_get_state = STAR_GET_STATE.NONE;

        // m_star_count caches the number of flags in m_star_get_state; ChangeHP compares the two
        // to tell when the star state has changed.
        m_star_count = (int)m_star_get_state;

        m_destroy_main_ship_mast = false;

        m_main_ship_idx = 0;

        m_give_up = false;

        m_give_up_enemy = false;

        m_is_timeup_end = false;
    }

    // ------------------------------------------------------

    void OnDestroy()
    {
        // Clearing both events drops every subscriber at once.
        eventResGet = null;
        eventHPChanged = null;
    }

    // ------------------------------------------------------

    public void Set(BATTLE_ID battle_id, int time_limit, BtlStartPlayerData start_data, BtlContinueData continue_data)
    {
        // Init runs first so the HP slots, lists and flags exist before they are filled below and
        // before continue data is appended.
        Init();

        BattleData battle_data = DataTableManager.GetData<BattleData>((int)battle_id);

        // HPの設定
		BtlPlayer player;
		int idx = 0;
        // Player index 0 is the own side, and its ships are kept for the ship id arrays below;
        // index 1 is the enemy.
        player = BtlMain.GetBtlMain().GetBtlPlayer(idx);
        m_ship_hps[idx].Initialize(player);

        Ship[] players_ships = player.m_ship;

        player = BtlMain.GetBtlMain().GetBtlPlayer(1);
        idx = 1;

        m_ship_hps[idx].Initialize(player);

        // 制限時間
        if ((int)battle_id != 0)
        {
            // A nonzero battle id takes its time from the battle table, while id 0 uses the
            // time_limit argument; for example, id 0 with time_limit 90 starts m_timer at 90.
            m_time_limit = battle_data.time;
        }
        else
        {
            m_time_limit = time_limit;
        }

        m_timer = m_time_limit;
		m_wait_timer = BtlDef.BTL_WAIT_MODE_TIME;

		// バトル終了演出ゲージ
   		m_battle_wait_timer = BtlDef.BTL_BATTLE_WAIT_MODE_TIME;

        // そのほかスナップショット用
        int resource_count = Enum.GetValues(typeof(RESOURCE_TYPE)).Length;
        // One slot per RESOURCE_TYPE value, so a resource type cast to int indexes it directly.
        m_got_resource = new int[resource_count];

        {
            // 船数
            int num = players_ships.Length;

            // Sized to the own ship count; SetAtkShipID then fills m_user_ship_id from each ship's
            // data key.
            m_user_ship_id = new long[num];
            m_atk_pos_x = new float[num];
            m_atk_pos_y = new float[num];

            SetAtkShipID(players_ships);
        }

        m_got_item_count = 0;
        m_sp_item_count = 0;

			// Runs after the item counts are zeroed, so saved counts from a continue replace them;
			// a null continue_data leaves the fresh state untouched.
			SetContinueData(continue_data);
    }

    // ------------------------------------------------------

    // コンティニューデータからセット
    public void SetContinueData(BtlContinueData continue_data)
    {
        if (continue_data == null)
            return;

        m_got_item_count = continue_data.got_item_count;
        m_sp_item_count = continue_data.sp_item_count;

        // AddRange appends to the lists that Init emptied, so restored defeats come first and new
        // ones follow; each defeat array must be non-null, because List.AddRange throws on null.
        m_defeat_ship_lv.AddRange(continue_data.defeat_ship_lv);
        m_defeat_ship_id.AddRange(continue_data.defeat_ship_id);
        m_defeat_hero_lv.AddRange(continue_data.defeat_hero_lv);
        m_defeat_hero_id.AddRange(continue_data.defeat_hero_id);
    }

    // ------------------------------------------------------

    public void Exec()
    {
        // タイマー開始した ＆ 戦闘終了していなければ
        if (m_is_timer_start && !m_is_end)
        {
            // 0でないなら時間を減らす
            if (m_timer > 0.0f)
            {
                // An infinite timer holds m_timer where it is, so the time-up branch below is
                // never reached while m_timer stays above 0.
                if (m_timer_infinity == false)
                {
                    // Each call subtracts the frame time from BtlFunc.GetFrameTime(false), so
                    // m_timer can dip below 0 before the next call clamps it.
                    m_timer -= BtlFunc.GetFrameTime(false);
                }
            }
            else
            // 0なら終了した
            {
                // Time-up is detected on the first Exec after m_timer has dropped to 0 or below;
                // m_timer is clamped to 0 and the battle ends with m_is_win left unchanged.
                // Because m_is_give_up_end is also set, CalcStarCount gives 0 for a quest that
                // ends this way.
                m_timer = 0.0f;

				m_is_give_up_end = true;
                m_is_end = true;
                m_is_timeup_end = true;
            }

            // プレイヤーの状態を見る
            // 終了条件になったらゲーム終了
            if (CheckPlayerDead())
            {
                // A wiped-out own side ends the battle the same way as a time-up; since m_is_end
                // is now set, the surrender checks and the victory check later in this call do
                // nothing.
                m_is_give_up_end = true;
                m_is_end = true;
            }

            // 降参チェック
            CheckGiveUp();
            // 敵降参
            CheckGiveUpEnemy();
        }

        //開始待ちタイマー開始した ＆ 戦闘開始がまだであれば
        if (m_is_wait_timer_start && !m_is_wait_end)
        {
            // 0でないなら時間を減らす
            if (m_wait_timer > 0.0f)
            {
                if (m_timer_infinity == false)
                {
					// チュートリアル中は止める
					if(TutorialManager.IsTutorial == false && m_wait_timer_stop == false){
						// The pre-battle wait is paused during a tutorial or while
						// m_wait_timer_stop is true, as well as whenever the timer is infinite.
						m_wait_timer -= BtlFunc.GetFrameTime (false);
					}
                }
            }
            else
            {
			    m_wait_timer = 0.0F;
                // m_is_wait_end latches once, so this block is skipped on every later frame.
                m_is_wait_end = true;
            }
        }

        //バトル終了待ちタイマー開始した ＆ 戦闘終了しての終了待ちしていなければ
        if (m_is_battle_wait_timer_start && !m_is_battle_wait_end)
        {
            // 0でないなら時間を減らす
            if (m_battle_wait_timer > 0.0f)
            {
                if (m_timer_infinity == false)
                {
					// チュートリアル中は止める
					if(TutorialManager.IsTutorial == false){
	                    // Unlike the wait timer, this countdown ignores m_wait_timer_stop and
	                    // pauses only during a tutorial or with an infinite timer.
	                    m_battle_wait_timer -= BtlFunc.GetFrameTime(false);
					}
                }
            }
            else
            {
				m_battle_wait_timer = 0.0F;
                m_is_battle_wait_end = true;
            }
        }

        // 勝敗判定
        bool give_up_enemy = false;
        // This runs every frame until m_is_end is set, even before the main timer starts.
        if (!m_is_end && CheckVictoryCondition(ref give_up_enemy))
        {
            // Victory sets the win and end flags together. If the conditions passed with enemies
            // still alive, the remaining enemies are treated as surrendering and resources, items
            // and defeats are granted in full.
            m_is_win = true;
            m_is_end = true;
            if (give_up_enemy)
            {
                m_give_up_enemy = true;
                SetGiveupEnemy();
            }
        }

        // フレーム処理
        ExecFrame();
    }

    // ------------------------------------------------------

    public void ExecFrame()
    {
        // 止まってなければ
        if (!BtlMain.GetBtlMain().m_stop_mode)
        {
            // Frames advance by BtlDef.TIME_SPEED per call, even after the battle has ended, and
            // hold only while the battle is in stop mode.
            m_frame += BtlDef.TIME_SPEED;
        }
    }

    // ------------------------------------------------------

    public void ChangeHP(int pl_idx, int add)
    {
        // Applies add to that player's HP, then reads the HP ratio to drive the star state and the
        // sounds.
        m_ship_hps[pl_idx].Add(add);

        float ratio = m_ship_hps[pl_idx].GetRatio();

        // Only HP changes on the enemy side change the star state; the own side's ratio affects
        // only the sounds below.
        if (BtlFunc.IsEnemy(pl_idx))
        {
            ChangeStarGetState(
                    ref m_star_get_state,
                    ratio,
                    m_destroy_main_ship_mast
                    );
        }

        // 体力で音を変える
        if (ratio <= 0.0f)
        {
            // 無し
            SeManager.PlaySE("BTL_25");
            SeManager.PlaySE("BTL_24");
        }

        // The cached count is compared with the flag count of the new state, so these sounds play
        // only when a star is gained or lost, with the extra sound when the ratio is 0.5 or below.
        // The cache is then updated so each change plays once.
        if (m_star_count != BitEnumExtension.BitEnum.GetEnumFlagCount(m_star_get_state))
        {
            if (ratio <= 0.5f)
            {
                // 中
                SeManager.PlaySE("BTL_24");
            }

            // 小
            SeManager.PlaySE("BTL_25");

            m_star_count = BitEnumExtension.BitEnum.GetEnumFlagCount(m_star_get_state);
        }

        if (eventHPChanged != null)
        {
            eventHPChanged(BtlFunc.GetPlayerType(pl_idx));
        }
    }

    // ------------------------------------------------------

    // 獲得星を決める
    public void ChangeStarGetState(ref STAR_GET_STATE state, float rate, bool destroy_mast)
    {
        // A ratio of 0 or below jumps straight to MAX, whatever the mast flag is.
        if (rate <= 0.0f)
        {
            state = STAR_GET_STATE.MAX;

            return;
        }

        // Otherwise the state is rebuilt from NONE on each call, so no flag carries over. For
        // example, ratio 0.4 with the mast destroyed gives HP_HALF | GET_FLAG, while ratio 0.6
        // with no mast gives NONE.
        state = STAR_GET_STATE.NONE;

        if (rate <= 0.5f)
        {
            state |= STAR_GET_STATE.HP_HALF;
        }

        if (destroy_mast)
        {
            state |= STAR_GET_STATE.GET_FLAG;
        }

    }

    // ------------------------------------------------------

    public void ChangeGotResourceAmount(int playerIdx, RESOURCE_TYPE type, int addValue)
    {
        //プレーヤーなら増やさない
        if (BtlFunc.IsPlayer(playerIdx))
        {
            // Gains credited to the player index are ignored; only the other side's index adds to
            // m_got_resource.
            return;
        }
        //資源量の増加
        m_got_resource[(int)type] += addValue;

        //イベントを送る
        if (eventResGet != null)
        {
            eventResGet(playerIdx, type, addValue);
        }
    }

    // 獲得の獲得
    public GameResultData GetResult()
    {
        GameResultData data = new GameResultData();

        // Destruction rate is the share of HP the enemy has lost; an enemy ratio of 0.25 gives
        // 0.75.
        data.m_destruction_rario = (1.0f - m_ship_hps[1].GetRatio());
        data.m_got_star_count = CalcStarCount();
        // These arrays are assigned by reference, so the result shares them with this object.
        data.m_user_ship_id = m_user_ship_id;
        data.m_atk_pos_x = m_atk_pos_x;
        data.m_atk_pos_y = m_atk_pos_y;
        data.m_got_item_count = m_got_item_count;
        data.m_sp_item_count = m_sp_item_count;

        // 獲得リソース
        m_got_resource.CopyTo(data.m_got_resouce, 0);

        // The CopyTo above needs data.m_got_resouce to exist with at least one slot per resource
        // type, or Array.CopyTo throws.
        return data;
    }

    // ------------------------------------------------------

    // マストを破壊(終了)
    public void DestroyMast(int pl_idx)
    {
        // The mast flag is set before ChangeHP is called with an add of 0, so the star state,
        // sounds and HP event are evaluated again with GET_FLAG now possible.
        m_destroy_main_ship_mast = true;
        ChangeHP(pl_idx, 0);
    }


    // ------------------------------------------------------

    public int GetFrame()
    {
        return m_frame;
    }

    public void SetAtkShipID(Ship[] ships)
    {
        for (int i = 0; i < ships.Length; ++i)
        {
            // Copies each ship's data key by position; Set sizes m_user_ship_id from the same ship
            // array, so the lengths match.
            m_user_ship_id[i] = ships[i].m_ship_all_data.key;
        }
    }

    // 降参チェック
    void CheckGiveUp()
    {
        // m_give_up latches: once the own side cannot attack, the dialog is requested once and the
        // check stops. In test mode the flag is still set, but no dialog opens.
        if (!m_is_end && !m_give_up)
        {
            m_give_up = IsGiveUp(PLAYER_TYPE.PLAYER);

            if (m_give_up)
            {
                if (TestDefine.TEST_MODE)
                {
                    return;
                }

                BtlUI.Instance.OpenGiveUpDialog();
            }
        }
    }

    void CheckGiveUpEnemy()
    {
        // Enemy surrender applies only outside PvP and only when the last base quest allows it.
        bool isGiveupMatch = IsGiveupMatch();
		if( !isGiveupMatch ){
			return;
		}

		if (!m_is_end && !m_give_up_enemy)
		{
            m_give_up_enemy = IsGiveUp(PLAYER_TYPE.ENEMY);
            if (m_give_up_enemy)
			{
                // The battle ends as a win as soon as the enemy cannot attack; test mode stops
                // here with m_give_up_enemy still true and nothing granted.
                m_is_end = true;
                m_is_win = true;

                if (TestDefine.TEST_MODE)
                {
                    return;
                }

                // 敵が全滅していなければ降参させる
                if (!CheckVictoryConditionAllDead(PLAYER_TYPE.ENEMY))
                {
                    SetGiveupEnemy();
                }
                else
                {
                    // An enemy that cannot attack because it is fully destroyed is a plain win, so
                    // the surrender flag is cleared and nothing extra is granted.
                    m_give_up_enemy = false;
                }
            }
        }
    }

    private void SetGiveupEnemy()
    {
        // Shows the surrender in the UI, grants every remaining resource, item and defeat, then
        // plays the surrender sound.
        BtlUI.Instance.SetGiveupEnemy();
        SetResouceAndItemAllGet();

        SeManager.PlaySE("BTL_25");   // 敵降参音

    }

    private bool IsGiveupMatch()
    {
        if(BtlMain.GetBtlMain().IsPvPBattle() == true)
        {
            return false;
        }

        // Without a last base quest there is no enemy_giveup setting, so surrender stays off.
        if(QuestUtil.GetLastBaseQuest() == null)
        {
            return false;
        }

        return (QuestUtil.GetLastBaseQuest().enemy_giveup == 1);
    }

	// 全獲得してしまう
	private void SetResouceAndItemAllGet(){
		BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(1);

        // 最大獲得リソース
        int[] got_resource = player.CalcMaxReource();
        // Only the first two resource slots are overwritten with the enemy's maximum; any other
        // slots keep what was gathered.
        m_got_resource[0] = got_resource[0];
        m_got_resource[1] = got_resource[1];

        // 最大アイテム獲得
		BtlItemGetPlayManager scene_mgr = BtlMain.GetBtlMain().m_sprite_manager.m_drop_item_play_mgr;
		// Item counts jump to the drop manager's totals, which are the same caps that
		// PlusItemCount and PlusSPItemCount use.
		m_got_item_count = scene_mgr.m_total_item_count;
		m_sp_item_count = scene_mgr.m_total_sp_item_count;


		// 撃破
        foreach (var ship in player.m_ship)
        {
            if (ship == null)
                continue;

			if (ship.IsLive() == false) {
				continue;
			}

			// Null and dead ships were skipped above, so every ship still alive is told it
			// surrendered, but SP treasure ships are left out of the defeat list.
			ship.SetEnemyGiveup ();


            // 宝箱以外
            if (!ship.IsSPTreasureShip())
            {
                AddDefeatShip(ship.m_ship_id, ship.m_level);
            }
        }

        foreach (var hero in player.m_hero)
        {
            if (hero == null)
                continue;

            if (hero.IsLive() == false)  {
				continue;
			}

            // Only heroes still alive are added here, each with its unit level.
            AddDefeatHero(hero.m_hero_id, hero.m_unit_data.lv);
        }
	}

    // 降参できる状態なら true
    bool IsGiveUp(PLAYER_TYPE player_type)
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer((int)player_type);


        // 船、人間に攻撃させることができるか
        foreach (var ship in player.m_ship)
        {
            if (ship.IsLive())        // 生きていたら
            {
                // The flag passed to HasAttackableShipObject is true only when the own side is
                // checked.
                var isGiveup = player_type == PLAYER_TYPE.PLAYER;

                // 攻撃対象が居るなら false
                if (ship.HasAttackableShipObject(isGiveup) == true)
                {
                    // Any living ship with something to attack means that side can still fight, so
                    // it cannot surrender.
                    return false;
                }
            }
        }

        // 雑魚
        CharaBase[] soldiers = player.m_soldier;

        // A soldier blocks surrender only if it both exists and is alive.
        foreach (var soldier in soldiers)
        {
            // 存在している&&生きている
            if (soldier.IsExist() && soldier.IsLive())
            {
                return false;
            }
        }

        // With no living attacker and no living soldier the side can surrender; empty ship and
        // soldier arrays also give true.
        return true;
    }

    // プレイヤー死亡チェック
    bool CheckPlayerDead()
    {
        // Defeat of the own side uses the same all-dead test that a plain victory uses for the
        // enemy.
        return CheckVictoryConditionAllDead(PLAYER_TYPE.PLAYER);
    }

    // 勝利条件
    bool CheckVictoryCondition(ref bool give_up_enemy)
    {
        GameStartQuestBattleResponse battle_response = BtlMain.GetBtlMain().m_start_data.quest_battle_response;

        // Without a quest battle response, victory falls back to destroying every enemy hero and
        // attackable ship.
        if (battle_response == null)
        {
            return CheckVictoryConditionAllDead(PLAYER_TYPE.ENEMY);
        }
        // The same fallback applies when every condition has cond_tgt -1, so that no real
        // condition is set.
        if (IsVictoryCondition(battle_response.victory_conditions) == false)
        {
            return CheckVictoryConditionAllDead(PLAYER_TYPE.ENEMY);
        }

        for (int i = 0; i < battle_response.victory_conditions.Length; ++i)
        {
            SvVictoryCondition condi = battle_response.victory_conditions[i];

            // Null entries are skipped, and a single unmet condition blocks victory this frame, so
            // all conditions must hold at once.
            if (condi == null)
            {
                continue;
            }

            // 勝利条件を満たしていないなら false
            if (CheckVictoryConditionSub(condi) == false)
            {
                return false;
            }
        }

        // 敵が全滅してないならおこせる
        if (!CheckVictoryConditionAllDead(PLAYER_TYPE.ENEMY))
        {
            // Conditions met while enemies remain mark the win as an enemy surrender, which Exec
            // then applies.
            give_up_enemy = true;
        }

        return true;
    }

    bool IsVictoryCondition(SvVictoryCondition[] conditions)
    {
        // Returns true on the first entry whose cond_tgt is not -1; an empty array gives false.
        for (int i = 0; i < conditions.Length; ++i)
        {
            SvVictoryCondition condi = conditions[i];

            if (condi.cond_tgt != -1)
            {
                return true;
            }
        }

        return false;
    }

    bool CheckVictoryConditionAllDead(PLAYER_TYPE pl_type)
    {
		// 全て条件を満たしていたら true
        if (this.CheckVictoryConditionHeroAll(pl_type)
            && this.CheckVictoryConditionShipAll(pl_type)
            )
        {
            // Both every hero and every attackable ship must be down; a side whose hero array is
            // null never counts as wiped out.
            return true;
        }
       

        return false;
    }

    // 条件を一つ確認
    bool CheckVictoryConditionSub(SvVictoryCondition condi)
    {
        bool result = false;

        switch ((VICTORY_CONDITION_TGT_TYPE)condi.cond_tgt)
        {
            case VICTORY_CONDITION_TGT_TYPE.NONE:
                // NONE is always met, so it never blocks the other conditions.
                result = true;

                break;
			case VICTORY_CONDITION_TGT_TYPE.CHARA:
				// CHARA and SHIP_OBJECT use ship_index plus tgt_index, SHIP uses ship_index only,
				// and CHARA_ALL uses neither; every case checks the enemy side.
				result = CheckVictoryConditionHero (condi.ship_index, condi.tgt_index);
                break;
            case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
                result = CheckVictoryConditionHeroAll (PLAYER_TYPE.ENEMY);
                break;
            case VICTORY_CONDITION_TGT_TYPE.SHIP:
                result = CheckVictoryConditionShip(condi.ship_index, PLAYER_TYPE.ENEMY);

                break;
            case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:
                result = CheckVictoryConditionShipObject(condi.ship_index, condi.tgt_index);

                break;

            default:

                BtlFunc.DEBUG_WARNING("新しい勝利条件タイプです。");
                BtlFunc.DEBUG_BREAK();

                // An unknown target type is never met, so a condition list that holds one never
                // passes the conditions loop.
                result = false;

                break;
        }


        return result;
    }




    // ヒーロー条件があるなら対象
    bool CheckVictoryConditionHeroAll(PLAYER_TYPE pl_type)
    {

        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(pl_type);

        // A missing hero array or any null slot counts as not cleared, and one living hero is
        // enough to return false; an empty array returns true.
        if (player.m_hero == null)
        {
            return false;
        }

        for (int i = 0; i < player.m_hero.Length; ++i)
        {
            CharaHero hero = player.m_hero[i];

            if (hero == null)
            {
                return false;
            }

            // 生きている
            if (hero.IsLive())
            {
                return false;
            }
        }

        return true;
    }

    // 特定のヒーロー
    bool CheckVictoryConditionHero(int ship_idx, int hero_idx)
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);

        // ship_idx -1 marks an unset index; a bad index raises a debug warning and counts as not
        // met.
        if (ship_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：英雄：船のindexが設定されていません。");
            BtlFunc.DEBUG_BREAK();

            return false;
        }
        if (ship_idx >= player.m_ship.Length)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：英雄：船のindexが船の数よりも大きいです。");
            BtlFunc.DEBUG_BREAK();

            return false;
        }

        if (hero_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：英雄：英雄のindexが-1です。");
            BtlFunc.DEBUG_BREAK();

            return false;
        }


        Ship ship = player.m_ship[ship_idx];
        // The hero is looked up among those assigned to the given ship, and a null slot counts as
        // not met.
        CharaHero hero = ship.AssignHeroes[hero_idx];


        if (hero != null && hero.IsLive() == false)
        // 生きていない
        {
            return true;
        }

        return false;
    }

    // 船、オブジェクトもなし
    bool CheckVictoryConditionShipAll(PLAYER_TYPE pl_type)
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(pl_type);

        for (int i = 0; i < player.m_ship.Length; ++i)
        {
            if (player.m_ship[i] != null)
            {
                // Null slots and ships that are not attack targets are skipped, so only attackable
                // ships must be destroyed; if there are none, the check passes.
                if(player.m_ship[i].IsAtkTarget() == false)
                {
                    continue;
                }

                if (CheckVictoryConditionShip(i, pl_type) == false)
                {
                    return false;
                }


            }
        }

        return true;
    }

    // 船のみ
    bool CheckVictoryConditionShip(int ship_idx, PLAYER_TYPE pl_type)
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(pl_type);

        if (ship_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船：船のindexが設定されていません。");
            BtlFunc.DEBUG_BREAK();

            return false;
        }
        if (ship_idx >= player.m_ship.Length)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船：船のindexが船の数よりも大きいです。");
            BtlFunc.DEBUG_BREAK();

            return false;
        }


        Ship ship = player.m_ship[ship_idx];
        // A null ship counts as not destroyed.
        if(ship == null)
        {
            return false;
        }

        if (ship != null && ship.IsLive() == false)
        // 生きていない
        {
            return true;
        }

        return false;
    }

    // 船のオブジェクトのみ
    bool CheckVictoryConditionShipObject(int ship_idx, int obj_idx)
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);

        if (ship_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船オブジェクト：船のindexが設定されていません。");
            BtlFunc.DEBUG_BREAK();

            return false;
        }
        if (ship_idx >= player.m_ship.Length)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船オブジェクト：船のindexが船の数よりも大きいです。");
            BtlFunc.DEBUG_BREAK();

            return false;
        }

        if (obj_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船オブジェクト：オブジェクトのindexが-1です。");
            BtlFunc.DEBUG_BREAK();

            return false;
        }


        Ship ship = player.m_ship[ship_idx];
        if (ship != null)
        {
            // A destroyed ship meets the condition for any of its objects, even before obj_idx is
            // range-checked.
            if (ship.IsLive() == false)
            {
                return true;
            }

            if (obj_idx >= ship.GetShipObject().Length)
            {
                BtlFunc.DEBUG_WARNING("勝利条件：船オブジェクト：オブジェクトのindexがオブジェクトの数よりも大きいです。obj_idx = " + obj_idx.ToString());
                BtlFunc.DEBUG_BREAK();

                return false;
            }

            ShipObject obj = ship.GetShipObject()[obj_idx];

            // オブジェクトが存在し、死亡している
            if (obj != null && obj.IsLive() == false)
            {
                // A null object counts as not met.
                return true;
            }
        }

        return false;
    }

    // ------------------------------------------------------

    // プレイヤーが勝ったか取得
    public bool IsWin()
    {
        return m_is_win;
    }

    // 獲得星数を取得
    public int CalcStarCount()
    {
        // PvP returns the cached flag count of the enemy-driven star state.
        if (BtlMain.GetBtlMain().IsPvPBattle())
        {
            return m_star_count;
        }

        if (m_is_give_up_end)
        {
            // A quest that ended on time-up or own-side defeat earns no medals, because Exec sets
            // m_is_give_up_end in both cases.
            return 0;
        }

        return CalcQuestMedalCount();
    }

    private int CalcQuestMedalCount()
    {
        // Quest medals depend on the own side's remaining HP ratio. A ratio of 0.8 meets 0.70 at
        // index 0 and gives 3, 0.5 meets 0.20 and gives 2, and 0.1 meets 0.00 and gives 1; only a
        // ratio below 0 falls through to 0.
        float rate = m_ship_hps[0].GetRatio();

        for (int idx = 0; idx < QUEST_MEDAL_DAMAGE_RATE.Length; idx++)
        {
            if (rate >= QUEST_MEDAL_DAMAGE_RATE[idx])
            {
                return QUEST_MEDAL_DAMAGE_RATE.Length - idx;
            }
        }

        return 0;
    }

    // ------------------------------------------------------
    // 撃破情報
    // ------------------------------------------------------

    public void AddDefeatShip(long ship_id, int ship_lv)
    {
        // Level and id are appended together, so the two lists keep the same length and stay
        // aligned.
        m_defeat_ship_lv.Add(ship_lv);
        m_defeat_ship_id.Add(ship_id);
    }

    public void AddDefeatHero(int hero_id, int hero_lv)
    {
        m_defeat_hero_lv.Add(hero_lv);
        m_defeat_hero_id.Add(hero_id);
    }

    // ------------------------------------------------------
    // 勝利条件のマークをセットっす！
    // ------------------------------------------------------

    public void SetConditionMark()
    {
        //PvPの場合はなし
        if (BtlMain.GetBtlMain().IsPvPBattle())
        {
            // PvP has no victory-condition marks, and neither does a battle without a quest
            // response.
            return;
        }
        GameStartQuestBattleResponse battle_response = BtlMain.GetBtlMain().m_start_data.quest_battle_response;

        if (battle_response == null)
        {
            return;
        }

        SetConditionMarkMain(battle_response.victory_conditions);
    }

    // ------------------------------------------------------

    // メイン
    void SetConditionMarkMain(SvVictoryCondition[] conditions)
    {
        // マークをつける
        for (int i = 0; i < conditions.Length; ++i)
        {
            // Null conditions are skipped; each other condition marks its living targets through
            // SetConditionMarkSub.
            SvVictoryCondition condi = conditions[i];

            if (condi == null)
            {
                continue;
            }

            // マークをつける
            SetConditionMarkSub(condi);
        }
    }

    // ------------------------------------------------------

    // １つずつ
    void SetConditionMarkSub(SvVictoryCondition condi)
    {

        switch ((VICTORY_CONDITION_TGT_TYPE)condi.cond_tgt)
        {
            // NONE has no target to mark; the other cases mirror the target types used by
            // CheckVictoryConditionSub.
            case VICTORY_CONDITION_TGT_TYPE.NONE:
                break;

            case VICTORY_CONDITION_TGT_TYPE.CHARA:
                SetConditionMarkHero(condi.ship_index, condi.tgt_index);
                break;
            case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
                SetConditionMarkHeroAll();
                break;
            case VICTORY_CONDITION_TGT_TYPE.SHIP:
                SetConditionMarkShip(condi.ship_index);
                break;
            case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:
                SetConditionMarkShipObject(condi.ship_index, condi.tgt_index);
                break;

            default:

                BtlFunc.DEBUG_WARNING("新しい勝利条件タイプです。");
                BtlFunc.DEBUG_BREAK();
                break;
        }

    }

    // ------------------------------------------------------

    // 全部
    void SetConditionMarkHeroAll()
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);

        for (int i = 0; i < player.m_hero.Length; ++i)
        {
            CharaHero hero = player.m_hero[i];

            // ヒーローが生きているなら
            if (hero != null && hero.IsLive())
            {
                // Only living heroes are marked; unlike CheckVictoryConditionHeroAll, null slots
                // are simply skipped.
                BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMark(hero.gameObject);
            }
        }
    }

    // 特定のヒーロー
    void SetConditionMarkHero(int ship_idx, int hero_idx)
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);

        // The index checks match CheckVictoryConditionHero, but a failure just returns without
        // marking.
        if (ship_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：英雄：船のindexが設定されていません。");
            BtlFunc.DEBUG_BREAK();

            return;
        }
        if (ship_idx >= player.m_ship.Length)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：英雄：船のindexが船の数よりも大きいです。");
            BtlFunc.DEBUG_BREAK();

            return;
        }

        if (hero_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：英雄：英雄のindexが-1です。");
            BtlFunc.DEBUG_BREAK();

            return;
        }


        Ship ship = player.m_ship[ship_idx];
        CharaHero hero = ship.AssignHeroes[hero_idx];

        if (hero != null && hero.IsLive())
        // 生きている
        {
            BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMark(hero.gameObject);
        }
    }

    // ------------------------------------------------------

    // 船、オブジェクトもなし
    void SetConditionMarkShipAll()
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);

        for (int i = 0; i < player.m_ship.Length; ++i)
        {
            // Each non-null enemy ship is passed on, and SetConditionMarkShip marks only those
            // still alive.
            if (player.m_ship[i] != null)
            {
                SetConditionMarkShip(i);
            }
        }
    }

    // 船のみ
    void SetConditionMarkShip(int ship_idx)
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);

        if (ship_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船：船のindexが設定されていません。");
            BtlFunc.DEBUG_BREAK();

            return;
        }
        if (ship_idx >= player.m_ship.Length)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船：船のindexが船の数よりも大きいです。");
            BtlFunc.DEBUG_BREAK();

            return;
        }


        Ship ship = player.m_ship[ship_idx];
        // Dead or null ships are left unmarked.
        if (ship != null && ship.IsLive())
        // 生きている
        {
            BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMark(ship.gameObject);
        }
    }

    // ------------------------------------------------------

    // 船のオブジェクトのみ
    void SetConditionMarkShipObject(int ship_idx, int obj_idx)
    {
        BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY);

        if (ship_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船オブジェクト：船のindexが設定されていません。");
            BtlFunc.DEBUG_BREAK();

            return;
        }
        if (ship_idx >= player.m_ship.Length)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船オブジェクト：船のindexが船の数よりも大きいです。");
            BtlFunc.DEBUG_BREAK();

            return;
        }

        if (obj_idx == -1)
        {
            BtlFunc.DEBUG_WARNING("勝利条件：船オブジェクト：オブジェクトのindexが-1です。");
            BtlFunc.DEBUG_BREAK();

            return;
        }


        Ship ship = player.m_ship[ship_idx];
        if (ship != null)
        {
            // Unlike the victory check, a destroyed ship gets no special case here: the object
            // index is validated and only a living object is marked.
            if (obj_idx >= ship.GetShipObject().Length)
            {
                BtlFunc.DEBUG_WARNING("勝利条件：船オブジェクト：オブジェクトのindexがオブジェクトの数よりも大きいです。obj_idx = " + obj_idx.ToString());
                BtlFunc.DEBUG_BREAK();

                return;
            }

            ShipObject obj = ship.GetShipObject()[obj_idx];
            if (obj != null && obj.IsLive())
            // 生きている
            {
                BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMark(obj.gameObject);
            }
        }
    }

    //----------------------------------------
    //処理がゲーム終了と同じ状態の場合にTRUE
    //----------------------------------------
    public bool IsGameEndMuteki()
    {
        // True once either flag is set; Exec raises m_is_end on time-up, own-side defeat, enemy
        // surrender and victory.
        return m_is_end || m_is_give_up_end;
    }

    //-----------------------------------------------------
    //ダメージの追加
    //-----------------------------------------------------
    public void AddAttackDamage(BtlObject atk_obj, int add_damage)
    {
        // Damage from characters is booked per hero slot by m_index, while ship objects, monsters
        // and mother cannons are booked against their own ship by m_my_ship_idx. Other object
        // types are not counted.
        switch (atk_obj.m_obj_type)
        {
            case BTL_OBJ_TYPE.CHARA:
                AddAttackDamageHero(atk_obj.m_pl_idx, atk_obj.m_index, add_damage);
                break;
            case BTL_OBJ_TYPE.SHIP_OBJ:
            case BTL_OBJ_TYPE.MONSTER:
            case BTL_OBJ_TYPE.MOTHER_CANNON:
                AddAttackDamageShip(atk_obj.m_pl_idx, atk_obj.m_my_ship_idx, add_damage);
                break;
        }

        return;
    }

    private void AddAttackDamageShip(int pl_idx, int ship_idx, int add_damage)
    {

        //負の数の場合は追加しない
        if(add_damage < 0)
        {
            // Negative damage is dropped, so totals only grow; for example, 40 and then 25 on ship
            // 2 of player 1 leaves m_ship_attack_damage[1][2] at 65.
            return;
        }

        //int型の絶対値はAbsの仕様でバイナリエラーを起きない
        int current_val = 0;

        add_damage = BtlFunc.BtlAbsI(add_damage);
        current_val = m_ship_attack_damage[pl_idx][ship_idx];
        current_val += add_damage;

        m_ship_attack_damage[pl_idx][ship_idx] = current_val;
    }

    private void AddAttackDamageHero(int pl_idx, int hero_idx, int add_damage)
    {
        //負の数の場合は追加しない
        if (add_damage < 0)
        {
            // Hero damage follows the same rules as ship damage, indexed by player index and hero
            // slot.
            return;
        }

        //int型の絶対値はAbsの仕様でバイナリエラーを起きない
        int current_val = 0;

        add_damage = BtlFunc.BtlAbsI(add_damage);
        current_val = m_hero_attack_damage[pl_idx][hero_idx];
        current_val += add_damage;

        m_hero_attack_damage[pl_idx][hero_idx] = current_val;

    }
    //-----------------------------------------------------
    //コンティニューのデータをセットする
    //-----------------------------------------------------
    public static void SetContinueData()
    {
        // The enemy's current ships and heroes are saved into the start data's expedition fields
        // before the counts are captured.
        UIResult.SaveSvExpeditionSaveShip(GameWork.s_btl_start_data.expedition_enemy_ship, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship, false);
        UIResult.SaveSvExpeditionSaveHero(GameWork.s_btl_start_data.expedition_enemy_hero, BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_hero);

        BtlContinueData continue_data = new BtlContinueData();

        // A new BtlContinueData replaces any earlier one in the start data, and its fields are
        // filled after it is attached.
        GameWork.s_btl_start_data.continue_data = continue_data;

        GameParam game_param = BtlMain.GetBtlMain().m_game_param;

        continue_data.got_item_count = game_param.m_got_item_count;
        continue_data.sp_item_count = game_param.m_sp_item_count;

        // ToArray takes a snapshot, so defeats added later do not reach the saved data; the
        // instance SetContinueData appends these arrays back when Set receives this object.
        continue_data.defeat_ship_lv = game_param.m_defeat_ship_lv.ToArray();
        continue_data.defeat_ship_id = game_param.m_defeat_ship_id.ToArray();
        continue_data.defeat_hero_lv = game_param.m_defeat_hero_lv.ToArray();
        continue_data.defeat_hero_id = game_param.m_defeat_hero_id.ToArray();
    }

    ///-----------------------------------------------------
    /// <summary>
    /// コンティニューが可能かどうかを決めるフラグ。
    /// 探索クエストは常にNG
    /// 初回戦闘でNG
    /// </summary>
    /// <returns></returns>
    //-----------------------------------------------------
    public static bool IsContinueOK()
    {
        // PvP battles never continue.
        if (BtlMain.GetBtlMain().IsPvPBattle())
        {
            return false;
        }

        //探索クエストはコンティニューさせない
        var quest_id = QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId());
        if (quest_id.type == 9)
        {
            return false;
        }

        //初回敗北の時はコンティニューさせない
        if (GameWork.s_btl_start_data.continue_count > 0)
        {
            // Continuing is offered only while continue_count is 0, so this check allows at most
            // one continue.
            return false;
        }


        return true;
    }
    //-----------------------------------------------------
    //安全に通常のアイテムの数を増やす
    //-----------------------------------------------------
    public void PlusItemCount()
    {
        BtlItemGetPlayManager manager = BtlMain.GetBtlMain().m_sprite_manager.m_drop_item_play_mgr;

        // The count is raised and then clamped, so it can never pass the drop manager's total;
        // with a total of 3 and a count of 3, it stays at 3.
        m_got_item_count++;
        if (m_got_item_count > manager.m_total_item_count)
        {
            m_got_item_count = manager.m_total_item_count;
        }
        return;
    }
    //-----------------------------------------------------
    //安全にSPアイテムの数を増やす
    //-----------------------------------------------------
    public void PlusSPItemCount()
    {
        BtlItemGetPlayManager manager = BtlMain.GetBtlMain().m_sprite_manager.m_drop_item_play_mgr;
        // Uses the same raise-then-clamp as PlusItemCount, but against the SP item total.
        m_sp_item_count++;
        if (m_sp_item_count > manager.m_total_sp_item_count)
        {
            m_sp_item_count = manager.m_total_sp_item_count;
        }
    }
}
