/*
 * Runs one player's fleet in battle: builds ship objects from a prefab, drives their per-frame
 * updates, and steers them with an AI that runs at a fixed interval. Live attack-target ships are
 * grouped into sortie lines held in m_line_data; lines whose ships have all died are removed and
 * the remaining ships are relabelled, and on the attacking side the lines behind are advanced. The
 * attacking side first charges through AllAttack, which records a battle line, and then, whenever
 * all its ships have stopped and the enemy's line count has changed, advances again toward the
 * enemy front. Front and end lines of the other side are read through the enemy player's manager.
 * The expected order is Load, Init, ApplyExpeditionData (which builds the line data the AI needs)
 * and SetAiStart.
 */
using LinqWrapper;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShipManager
{
    /// <summary>
    /// prefabディレクトリパス
    /// </summary>
    private const string PREFAB_PATH = "Prefabs/ShipScript";

    /// <summary>
    /// AI間隔(frame)
    /// </summary>
    private const int AI_INTERVAL_FRAME = 15;

    /// <summary>
    /// 移動開始できる距離
    /// </summary>
    private const float MOVE_START_DISTANCE = 10f;

    /// <summary>
    /// プレイヤーインデックス
    /// </summary>
    private int m_pl_idx;

    /// <summary>
    /// 攻撃側なのか
    /// </summary>
    private bool m_ship_atk;

    /// <summary>
    /// 船配列
    /// </summary>
    private Ship[] m_ships;

    /// <summary>
    /// プレイヤークラス
    /// </summary>
    private BtlPlayer m_my_player;

    /// <summary>
    /// 敵プレイヤークラス
    /// </summary>
    private BtlPlayer m_en_player;

    /// <summary>
    /// 前向きの向き
    /// </summary>
    private Vector3 m_forward;

    /// <summary>
    /// AI間隔タイマー
    /// </summary>
    private float m_ai_timer;

    /// <summary>
    /// AI開始フラグ
    /// </summary>
    private bool m_ai_start;

    /// <summary>
    /// 攻撃中に自分から一番近い船の位置
    /// </summary>
    private Vector3 m_last_my_front_line;

    /// <summary>
    /// 攻撃中に敵から一番近い船の位置
    /// </summary>
    private Vector3 m_last_en_front_line;

    /// <summary>
    /// 戦線
    /// </summary>
    private Vector3 m_btl_line;

    /// <summary>
    /// 攻撃したかどうか
    /// </summary>
    private bool m_attacked;

    /// <summary>
    /// 敵の生存戦列数
    /// </summary>
    private int m_en_line_count;

    /// <summary>
    /// 戦列データクラス
    /// </summary>
    public class ShipLineData
    {
        public BTL_SORTIE_LINE_TYPE m_line_type;
        /// <summary>
        /// Null until CreateLineData adds the first ship for this line; lines still null are then
        /// dropped, so kept lines always have a list.
        /// </summary>
        public List<Ship> m_ship;
        /// <summary>
        /// Offset waiting to be applied by UpdateLineData; reset to zero once the line's ships are
        /// moved.
        /// </summary>
        public Vector3 m_move_distance;

        public ShipLineData(BTL_SORTIE_LINE_TYPE line_type)
        {
            m_line_type = line_type;
            m_ship = null;
            m_move_distance = Vector3.zero;
        }
    }

    /// <summary>
    /// 戦列データ配列
    /// </summary>
    private List<ShipLineData> m_line_data;

    /// <summary>
    /// 戦列データ削除用ワーク
    /// </summary>
    private List<int> m_remove_line_work;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="pl_idx"></param>
    public ShipManager(int pl_idx, bool ship_atk)
    {
        m_pl_idx = pl_idx;
        m_ship_atk = ship_atk;
        // BtlMain must already hold both players when a manager is built.
        m_my_player = BtlMain.GetBtlMain().GetBtlPlayer(m_pl_idx);
        m_en_player = BtlMain.GetBtlMain().GetOppositeBtlPlayer(m_pl_idx);
    }

    /// <summary>
    /// プロパティ アクセサ
    /// </summary>
    public Ship[] Ships { get { return m_ships; } }

    /// <summary>
    /// 前向きの向き
    /// </summary>
    public Vector3 Forward { get { return m_forward; } }

    /// <summary>
    /// 前向きのY軸角度
    /// </summary>
    public float FowardRotY
    {
        get
        {
            // Yaw of Forward in degrees, derived from its x and z components.
            float rad = BtlFunc.BtlATan2(Forward.x, Forward.z);
            return BtlFunc.RADtoDEG(rad);
        }
    }

    /// <summary>
    /// 攻撃側かどうか
    /// </summary>
    public bool IsAtkSide { get { return m_ship_atk; } }

    /// <summary>
    /// 生存している船の数
    /// </summary>
    public int LiveCount
    {
        get
        {
            int num = 0;
            // Reads m_ships, so it needs Load to have run.
            foreach (Ship ship in Ships)
            {
                if (ship.IsLive())
                {
                    num++;
                }
            }
            return num;
        }
    }

    /// <summary>
    /// 戦線攻撃隊数
    /// </summary>
    public int BtlLineCount
    {
        get
        {
            // Counts lines with at least one live attack-target ship at creation; it drops as
            // UpdateLineData removes lines. The opposing manager watches this value to decide when
            // to advance.
            return m_line_data.Count;
        }
    }

    /// <summary>
    /// 前向きと同じ向きか
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    public bool IsAtkForward(Vector3 src)
    {
        return IsSameDirection(src, Forward);
    }

    /// <summary>
    /// 船をShipDataから読み込む
    /// </summary>
    /// <param name="datas"></param>
    public void Load(BtlStartShipData[] datas, int sp_ship_count)
    {
        // The extra sp_ship_count slots hold treasure ships after the regular ones; if the prefab
        // fails to load, every slot stays null.
        m_ships = new Ship[datas.Length + sp_ship_count];
        GameObject prefab = Resources.Load(PREFAB_PATH) as GameObject;
        if (prefab != null)
        {
            Transform parent = BtlMain.GetBtlMain().transform;

            for (int i = 0; i < datas.Length; i++)
            {
                BtlStartShipData data = datas[i];
                GameObject childObj = SceneManager.Instantiate(prefab) as GameObject;
                childObj.transform.parent = parent;

                SvShipAllData svship = data.ship_all_data;

                // The component class depends on the ship type, and i is passed as the ship's
                // index, which GetFarthestShip uses to look ships up in m_ships.
                m_ships[i] = AddShipComponent(childObj, svship.ship_id);
                m_ships[i].Load(m_my_player, m_en_player, svship.ship_id, m_pl_idx, i, svship);
            }

            // トレジャー船
            if (sp_ship_count > 0)
            {
                // Treasure ships take the indices from datas.Length to the end, and all share the
                // SP_TREASURE_SHIP data.
                int add_work = datas.Length;
                for (int i = add_work; i < m_ships.Length; i++)
                {
                    GameObject childObj = SceneManager.Instantiate(prefab) as GameObject;
                    childObj.transform.parent = parent;
                    SvShipAllData svship = SPTreasureShip.SP_TREASURE_SHIP;

                    m_ships[i] = AddShipComponent(childObj, svship.ship_id);
                    m_ships[i].Load(m_my_player, m_en_player, svship.ship_id, m_pl_idx, i, svship);
                }
            }
        }
    }

    /// <summary>
    /// AI開始する。
    /// </summary>
    public void SetAiStart()
    {
        m_ai_start = true;
    }

    /// <summary>
    /// 自分チームの隊列の中で、先頭の位置を求める。
    /// また位置はForwardライン上に直されて戻される。
    /// </summary>
    /// <returns></returns>
    public Vector3 CalcMyFrontLine()
    {
        // Our front ship is the live front-line ship nearest the enemy's end line; zero is
        // returned when no line or live ship exists.
        Ship target_ship = GetNearestShipByFrontLine(CalcEnemyEndLine()); // 自分から見て「敵の母艦がどこか」で先頭を選定
        if (target_ship == null)
        {
            return Vector3.zero;
        }
        Vector3 front_line = target_ship.GetHeadPosition();
        // Both sides project onto the same forward axis, so their front lines can be compared
        // along one line.
        return CalcPosOnForwardLine(front_line);
    }

    /// <summary>
    /// 敵チームの隊列の中で、先頭の位置を求める。
    /// </summary>
    /// <returns></returns>
    public Vector3 CalcEnemyFrontLine()
    {
        return m_en_player.m_ship_manager.CalcMyFrontLine();
    }

    /// <summary>
    /// 自分チームの隊列の中で、末尾の位置を求める。
    /// </summary>
    /// <returns></returns>
    public Vector3 CalcMyEndLine()
    {
        // Our end ship is the live ship farthest from the enemy's starting position.
        Ship target_ship = GetFarthestShip(m_en_player.InitPos()); // 敵側から見て「相手の母艦がどこか」で後尾を選定
        if (target_ship == null)
        {
            return Vector3.zero;
        }
        Vector3 end_line = target_ship.GetHeadPosition();
        return CalcPosOnForwardLine(end_line);
    }

    /// <summary>
    /// 敵チームの隊列の中で、末尾の位置を求める。
    /// </summary>
    /// <returns></returns>
    public Vector3 CalcEnemyEndLine()
    {
        return m_en_player.m_ship_manager.CalcMyEndLine();
    }

    /// <summary>
    /// 一番遠くにいる自分の船を求める。
    /// </summary>
    /// <returns></returns>
    public Ship GetFarthestShip(Vector3 my_pos)
    {
        int index = 0;
        // If no ship is live, index stays 0 and m_ships[0] is returned, not null.
        float length = float.MinValue;
        foreach (Ship ship in m_ships)
        {
            if (! ship.IsLive())
            {
                continue;
            }
            // Squared distances keep the ordering while skipping the square root.
            float len = (my_pos - ship.GetHeadPosition()).sqrMagnitude;
            if (len > length)
            {
                index = ship.m_index;
                length = len;
            }
        }
        return m_ships[index];
    }

    /// <summary>
    /// 一番近くにいる自分の船を求める。
    /// </summary>
    /// <returns></returns>
    public Ship GetNearestShip(Vector3 my_pos)
    {
        // Returns null when no ship is live.
        Ship result = null;
        float length = float.MaxValue;
        foreach (Ship ship in m_ships)
        {
            if (! ship.IsLive())
            {
                continue;
            }
            float len = (my_pos - ship.GetHeadPosition()).sqrMagnitude;
            if (len < length)
            {
                result = ship;
                length = len;
            }
        }
        return result;
    }

    public Ship GetNearestShipByAnyLine(Vector3 my_pos, BTL_SORTIE_LINE_TYPE line_type)
    {
        int max_index = m_line_data.Count;
        if (max_index < 1)
        {
            return null;
        }
        // line_type is clamped to the last remaining line. Because dead lines are removed, this is
        // a position in the remaining list, not the original line type: with two lines left, a
        // value of 2 selects list index 1.
        --max_index;
        if (max_index < (int)line_type)
        {
            line_type = (BTL_SORTIE_LINE_TYPE)max_index;
        }
        List<Ship> ship_list = m_line_data[(int)line_type].m_ship;
        Ship result = null;
        float length = float.MaxValue;
        foreach (Ship ship in ship_list)
        {
            if (!ship.IsLive())
            {
                continue;
            }
            float len = (my_pos - ship.GetHeadPosition()).sqrMagnitude;
            if (len < length)
            {
                result = ship;
                length = len;
            }
        }
        return result;
    }

    public Ship GetNearestShipByFrontLine(Vector3 my_pos)
    {
        return GetNearestShipByAnyLine(my_pos, BTL_SORTIE_LINE_TYPE.FRONT);
    }

    /// <summary>
    /// Forward上に直した座標を求める。
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Vector3 CalcPosOnForwardLine(Vector3 pos)
    {
        // Projects pos onto the line through the origin along the unit forward vector. Example:
        // forward (0,0,1) and pos (3,0,8) give (0,0,8).
        float dist = Vector3.Dot(m_forward, pos);
        return m_forward * dist;
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init()
    {
        // Forward depends on both players' starting positions; the AI waits for SetAiStart, and a
        // zero timer makes it run on its first tick.
        m_forward = CalcForward();
        m_ai_timer = 0f;
        m_ai_start = false;
        m_en_line_count = 0;
        foreach (Ship ship in m_ships)
        {
            ship.Init();
        }
    }

    /// <summary>
    /// 毎フレームの処理
    /// </summary>
    public void Exec()
    {
        BtlFunc.PROFILE_START("SHIP MANAGER AI", BtlFunc.PROFILE_LV_CLASS);
        // The AI step runs before the ships' own Exec in the same frame.
        ExecAI();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);

        BtlFunc.PROFILE_START("SHIP MANAGER EXEC", BtlFunc.PROFILE_LV_CLASS);
        foreach (Ship ship in m_ships)
        {
            ship.Exec();
        }
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
    }

    /// <summary>
    /// ProgramActorの毎フレーム処理
    /// </summary>
    public void FixedExec()
    {
        foreach (Ship ship in m_ships)
        {
            ship.FixedExec();
        }
    }

    /// <summary>
    /// キャラをモデルにセットする
    /// </summary>
    public void SetChara()
    {
        for (int i = 0; i < m_ships.Length; i++)
        {
            m_ships[i].SetChara();
        }
    }

    /// <summary>
    /// パッシブ効果セット
    /// </summary>
    public void SetPassiveEffect()
    {
        for (int i = 0; i < m_ships.Length; i++)
        {
            m_ships[i].SetPassiveEffect();
        }
    }

    /// <summary>
    /// パッシブ効果によるHP変化を適用
    /// </summary>
    public void ApplyPassiveEffect_HP()
    {
        foreach (Ship ship in m_ships)
        {
            ship.ApplyPassiveEffect_HP();
        }
    }

    /// <summary>
    /// 選択した行軍データを適用する。
    /// </summary>
    public void ApplyExpeditionData()
    {
        foreach (Ship ship in m_ships)
        {
            ship.ApplyExpeditionData();
            // Each ship is set up before CreateLineData reads IsAtkTarget and IsLive to build the
            // lines.
            ship.SetupParam();
        }
        CreateLineData();
        SetCurrentLine();
    }

    /// <summary>
    /// HP最大計算処理
    /// </summary>
    /// <returns></returns>
    public int CalcMaxHP()
    {
        return CalcHP(true);
    }

    /// <summary>
    /// HP計算処理
    /// </summary>
    /// <returns></returns>
    public int CalcHP(bool calc_max_hp = false)
    {
        int hp = 0;
        foreach (Ship ship in m_ships)
        {
            // Ships that are not attack targets are left out of both the current and the maximum
            // HP sums.
            if (! ship.IsAtkTarget())
            {
                continue;
            }
            int calc_hp = calc_max_hp ? ship.CalcMaxHP() : ship.CalcHP(false);
            hp += calc_hp;
        }
        return hp;
    }

    /// <summary>
    /// 全艦出撃させる
    /// </summary>
    public void AllAttack()
    {
        // 攻撃側だけアタックさせる
        if (IsAtkSide)
        {
            Vector3 my_front = CalcMyFrontLine();
            Vector3 en_front = CalcEnemyFrontLine();

            Vector3 dist = en_front - my_front;

            SeManager.PlaySE("BTL_35");

            // Taken before any ship moves; MoveStart is told when the enemy fleet is already gone.
            bool is_end_battle = m_en_player.m_ship_manager.LiveCount == 0;

            // The four loops run in a fixed order: clear enemy clash patterns, ready our ships,
            // compute enemy patterns, then start moving. ExecAI_Attack repeats the same order.
            foreach (Ship ship in m_en_player.m_ship_manager.Ships)
            {
                if (ship.IsLive())
                {
                    ship.ClearClashPattern();
                }
            }

            foreach (Ship my_ship in Ships)
            {
                if (my_ship.IsLive())
                {
                    my_ship.MoveReady();
                }
            }

            foreach (Ship ship in m_en_player.m_ship_manager.Ships)
            {
                if (ship.IsLive())
                {
                    ship.CalcClashPattern();
                }
            }

            foreach (Ship my_ship in Ships)
            {
                if (my_ship.IsLive())
                {
                    my_ship.MoveStart(dist, is_end_battle);
                }
            }

            // Hero voices come from the PLAYER-type player's ships, whichever side this manager
            // controls.
            foreach (Ship ship in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_ship)
            {
                ship.PlayHeroVoice();
            }

            // Baseline count, so ExecAI_Attack reacts only to later changes in the enemy's lines.
            m_en_line_count = m_en_player.m_ship_manager.BtlLineCount;

            // The battle line starts at our projected front moved by dist, which is the enemy
            // front at attack time.
            m_btl_line = my_front + dist;

            BTL_CAMERA cam = BtlMain.GetBtlMain().IsFortBattle() ? BTL_CAMERA.STRONGHOLD_APPROACH : BTL_CAMERA.APPROACH;
            SetCamera(cam);

            m_attacked = true;
        }
    }

    public void EndBattle()
    {
        foreach (Ship ship in Ships)
        {
            if (ship.IsLive() && ship.IsMove())
            {
                ship.Stop();
                ship.Freeze();
            }
        }
    }

    /// <summary>
    /// コンポーネントを追加する。
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private Ship AddShipComponent(GameObject obj, int ship_id)
    {
        // Unlisted types get a plain Ship; FORT and FORT_SUB both get Fort.
        BTL_SHIP_TYPE type = ShipUtil.GetShipType(ship_id);
        switch (type)
        {
            default:
                return obj.AddComponent<Ship>();
            case BTL_SHIP_TYPE.TREASURE:
                return obj.AddComponent<SPTreasureShip>();
            case BTL_SHIP_TYPE.MONSTER:
                return obj.AddComponent<Monster>();
            case BTL_SHIP_TYPE.FORT:
            case BTL_SHIP_TYPE.FORT_SUB:
                return obj.AddComponent<Fort>();
        }
    }

    /// <summary>
    /// AI実行。
    /// </summary>
    private void ExecAI()
    {
        if (m_ai_start)
        {
            if (m_ai_timer > 0f)
            {
                m_ai_timer -= GetFrameTime();
            }

            // When the timer runs out it is reset and the side's AI runs once, so AI work happens
            // at intervals rather than every frame.
            if (m_ai_timer <= 0f)
            {
                m_ai_timer = BtlFunc.ChangeFrame2Sec(AI_INTERVAL_FRAME, BtlDef.EXCEL_FRAME_RATE);
                
                if (IsAtkSide)
                {
                    ExecAI_Attack();
                }
                else
                {
                    ExecAI_Deffence();
                }
            }
        }
    }

    /// <summary>
    /// attack AI実行
    /// </summary>
    private void ExecAI_Attack()
    {
        // The attack AI does nothing until AllAttack has set m_attacked.
        if (!m_attacked)
        {
            return;
        }

        // No new orders are given while any live ship of ours is still moving.
        foreach (Ship my_ship in Ships)
        {
            if (my_ship.IsLive() && my_ship.IsMove())
            {
                return;
            }
        }
        bool is_last_move = true;
        int current_en_line_count = m_en_player.m_ship_manager.BtlLineCount;
        // A renewed advance is considered only when the enemy line count differs from the last
        // value seen.
        if (m_en_line_count != current_en_line_count)
        {
            m_en_line_count = current_en_line_count;

            Vector3 en_front = CalcEnemyFrontLine();

            // dist is measured from the recorded battle line, not from our ships' current
            // positions.
            Vector3 dist = en_front - m_btl_line;

            float len = dist.sqrMagnitude;
            // Squared values are compared, so the advance needs more than 10 units of distance.
            if (len > MOVE_START_DISTANCE * MOVE_START_DISTANCE)
            {
                // The advance happens only if dist points along Forward; an enemy front behind the
                // battle line triggers nothing.
                if (IsAtkForward(dist))
                {
                    foreach (Ship ship in m_en_player.m_ship_manager.Ships)
                    {
                        if (ship.IsLive())
                        {
                            ship.ClearClashPattern();
                        }
                    }

                    foreach (Ship my_ship in Ships)
                    {
                        if (my_ship.IsLive())
                        {
                            my_ship.MoveReady();
                        }
                    }

                    foreach (Ship ship in m_en_player.m_ship_manager.Ships)
                    {
                        if (ship.IsLive())
                        {
                            ship.CalcClashPattern();
                        }
                    }

                    foreach (Ship my_ship in Ships)
                    {
                        if (my_ship.IsLive())
                        {
                            my_ship.Move(dist);
                        }
                    }

                    BtlMain.GetBtlMain().m_btl_camera.SetCameraForUpdateBtlLine();

                    UpdateBtlLine(dist);
                    // After a full advance, UpdateLineData still drops dead lines but does not
                    // shift the lines behind them.
                    is_last_move = false;
                }
            }
        }
        UpdateLineData(is_last_move);
    }

    /// <summary>
    /// deffence AI実行
    /// </summary>
    private void ExecAI_Deffence()
    {
        // The defending side removes dead lines and relabels ships but never moves them to close
        // gaps.
        UpdateLineData(false);
    }

    /// <summary>
    /// 戦列データを作成する。
    /// </summary>
    private void CreateLineData()
    {
        // 生存戦列を記録
        m_line_data = new List<ShipLineData>()
        {
            // Linqを使っても良いけど、3種類だしそのまま
            new ShipLineData(BTL_SORTIE_LINE_TYPE.FRONT),
            new ShipLineData(BTL_SORTIE_LINE_TYPE.MIDDLE),
            new ShipLineData(BTL_SORTIE_LINE_TYPE.BACK)
        };

        foreach (Ship ship in m_ships)
        {
            if (! ship.IsAtkTarget())
            {
                // セーフティネット対象はスキップ
                continue;
            }
            if (! ship.IsLive())
            {
                // 死亡してれば対象外にする
                continue;
            }
            // At creation the list index equals the line type value, since all three lines are
            // present until the empty ones are removed below.
            int line_index = (int)ship.m_cl_ship_data.sortie_line_type;
            if (m_line_data[line_index].m_ship == null)
            {
                m_line_data[line_index].m_ship = new List<Ship>();
            }
            m_line_data[line_index].m_ship.Add(ship);
        }

        // 作成してない行を削除していく
        m_remove_line_work = new List<int>(3);
        for (int i = 0; i < m_line_data.Count; i++)
        {
            if (m_line_data[i].m_ship == null)
            {
                m_remove_line_work.Add(i);
            }
        }
        // Removing from the highest index first keeps lower indices valid. Example: [0,2] removes
        // 2, then 0.
        m_remove_line_work.Sort((int a, int b) =>
        {
            return b - a;
        });
        foreach (int i in m_remove_line_work)
        {
            m_line_data.RemoveAt(i);
        }
        m_remove_line_work.Clear(); // 都度使い回すので必ずクリア
    }

    /// <summary>
    /// 戦列データをShipクラスへセットする
    /// </summary>
    private void SetCurrentLine()
    {
        for (int i = 0; i < 3; i++)
        {
            if (m_line_data.Count > i)
            {
                // 現フレームでの線数はidxが小さい方の線数なので、必ず該当idxの行の属しているShipは処理中の列に属する
                foreach (Ship ship in m_line_data[i].m_ship)
                {
                    // Ships are labelled by their line's position in the list, so surviving lines
                    // are renumbered front first. Example: if the first line is gone, its former
                    // second line's ships get value 0.
                    ship.m_current_line = (BTL_SORTIE_LINE_TYPE)i;
                }
            }
        }
    }

    /// <summary>
    /// 時間取得。
    /// </summary>
    /// <returns></returns>
    private float GetFrameTime()
    {
        // Frame time scaled by EXCEL_FRAME_RATE.
        return BtlFunc.GetFrameTime(false) * BtlDef.EXCEL_FRAME_RATE;
    }

    /// <summary>
    /// 向きを決める。
    /// </summary>
    /// <returns></returns>
    private Vector3 CalcForward()
    {
        Vector3 my_pos = m_my_player.InitPos();
        Vector3 en_pos = m_en_player.InitPos();
        // Unit direction from our starting position toward the enemy's; zero if both positions
        // coincide.
        return (en_pos - my_pos).normalized;
    }

    /// <summary>
    /// 戦列データを更新する。
    /// </summary>
    private void UpdateLineData(bool is_move)
    {
        // With one line left, nothing is removed, even if all its ships are dead.
        if (m_line_data.Count > 1)
        {
            for (int i = 0; i < m_line_data.Count; i++)
            {
                bool is_all_dead = true;
                foreach (Ship ship in m_line_data[i].m_ship)
                {
                    if (ship.IsLive())
                    {
                        is_all_dead = false;
                        break;
                    }
                }
                if (is_all_dead)
                {
                    m_remove_line_work.Add(i);
                }
            }

            if (m_remove_line_work.Count > 0)
            {
                // 空になっている行があったら、移動して詰める
                if (is_move)
                {
                    // 埋めるためにまず空けてる行分、すでに存在して後ろに控えてる行を空き分動かす
                    for (int i = 0; i < m_line_data.Count; i++)
                    {
                        if (m_remove_line_work.Contains(i))
                        {
                            // 移動する距離を決定
                            Vector3 move_dist = Vector3.zero;
                            // Every line behind a dead line gets the behind-distance of the line
                            // directly after it; a later dead line overwrites earlier values.
                            // Example: [dead, M, B] gives both M and B the distance for M's type.
                            int back_idx = i + 1;
                            if (m_line_data.Count > back_idx)
                            {
                                move_dist = BtlLineManager.GetBehindLineDistance(m_line_data[back_idx].m_line_type);
                                // 削除する行の後ろにある戦列を先に詰める
                                for (;m_line_data.Count > back_idx; back_idx++)
                                {
                                    m_line_data[back_idx].m_move_distance = move_dist;
                                }
                            }
                        }
                    }
                    // 空けたところに戦列を追加する(つまり非削除行を上にずらす)
                    for (int i = 0; i < m_line_data.Count; i++)
                    {
                        if (! m_remove_line_work.Contains(i))
                        {
                            // Only surviving lines with a pending offset move their live ships,
                            // and the offset is then cleared so it is applied only once.
                            if (m_line_data[i].m_move_distance != Vector3.zero)
                            {
                                foreach (Ship ship in m_line_data[i].m_ship)
                                {
                                    if (ship.IsLive())
                                    {
                                        ship.MoveToDistance(m_line_data[i].m_move_distance);
                                    }
                                }
                                m_line_data[i].m_move_distance = Vector3.zero;
                            }
                        }
                    }
                } // is_move

                // Descending order again, so the RemoveAt calls below do not shift indices still
                // waiting to be removed.
                m_remove_line_work.Sort((int a, int b) =>
                {
                    return b - a;
                });
                foreach (int i in m_remove_line_work)
                {
                    m_line_data.RemoveAt(i);
                }
                m_remove_line_work.Clear(); // 都度使い回すので必ずクリア

                // Relabels the ships after removal, so each ship's current line matches its line's
                // new position.
                SetCurrentLine();
            }
        }
    }

    /// <summary>
    /// 戦線を更新する。
    /// </summary>
    /// <returns></returns>
    private void UpdateBtlLine(Vector3 dist)
    {
        // Accumulates each advance, so the next distance check starts from the new line.
        m_btl_line += dist;
    }

    /// <summary>
    /// カメラセット。
    /// </summary>
    /// <param name="cam_mode"></param>
    private void SetCamera(BTL_CAMERA cam_mode)
    {
        BtlCamera camera = BtlMain.GetBtlMain().m_btl_camera;
        // The camera mode is set only when it differs from the current one.
        if (camera.m_mode != cam_mode)
        {
            camera.SetCamera(cam_mode);
        }
    }

    /// <summary>
    /// src と dst の向きが同じならtrue、違う場合はfalse。
    /// </summary>
    /// <param name="src"></param>
    /// <param name="dst"></param>
    /// <returns></returns>
    private static bool IsSameDirection(Vector3 src, Vector3 dst)
    {
        // True only when the angle between src and dst is under 90 degrees; perpendicular or zero
        // vectors count as different.
        return Vector3.Dot(src, dst) > 0f;
    }
}
