/*
 * Runs one ship in battle. Load builds its parts once and must come before Init, which reads the
 * ship manager and the components that Load creates, resets the state for each sortie and enables
 * the colliders. Each frame Exec updates the shake, ship objects, cannons and effects; each
 * physics step FixedExec applies friction, movement and any reserved velocity. Ship HP is the sum
 * of its ship objects' HP and falls through ChangeHP. At zero, Exec moves the ship through the
 * sinking states NONE, SINKING and SINKED. Attack-side ships send Move and MoveReady through
 * delegates chosen from ship data into MoveToTarget; when idle, KeepStopPos pulls them back to
 * m_stop_pos.
 */
using SimpleAI.Navigation;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ship : ShipBase
{
    /// <summary>
    /// Capacity handed to EffectPlayController.Load when LoadEffectPlayController creates the
    /// effect controller.
    /// </summary>
    protected const int EFFECT_PLAY_STOCK_MAX = 10;
    /// <summary>
    /// Added to the player's initial direction in SetInitDir, but only for enemy-side ships.
    /// </summary>
    protected const float DEFFAULT_ENEMY_DIR = -180;
    protected const string HALF_BROKEN_ANIMATION = "ship_half_broken";
    /// <summary>
    /// PlaySinking picks one of these names with BtlFunc.BTL_RAND_I() modulo the array length, so
    /// adding a name here widens the random choice without other changes.
    /// </summary>
    protected static readonly string[] FULL_BROKEN_ANIMATION = new string[] { "ship_full_broken" , "ship_full_broken2" , "ship_full_broken3" };
    /// <summary>
    /// Raised by MoveToTarget with the flattened target position, after the target has been handed
    /// to the move controller and the wake effect switched.
    /// </summary>
    public event Action<Vector3> eventMoveStart = null;
    /// <summary>
    /// Re-raised from ShipMoveController's own stop event by the handler that AddShipMoveController
    /// installs; RegistStopedEvent adds handlers to it for attack-side ships.
    /// </summary>
    public event Action eventStoped = null;
    /// <summary>
    /// Raised by Dead when the ship is destroyed, and also by SetEnemyGiveup, which skips Dead's UI
    /// updates.
    /// </summary>
    public event Action eventDead =  null;
    /// <summary>
    /// Raised by Clash only while m_clashed is false, so at most once per MoveToTarget call, on
    /// either side.
    /// </summary>
    public event Action<Ship> eventClashed = null;


    [SerializeField]
    protected ShipParam m_param = null;

    [SerializeField]
    protected PassiveParam m_passive_param = null;

    [SerializeField]
    protected ShipObject[] m_ship_object = null;

    [SerializeField]
    protected ShipCannonManager m_ship_cannon_manager = null;

    [SerializeField]
    protected Barrack[] m_barrack = null;

    [SerializeField]
    protected Team[] m_team = null;

    [SerializeField]
    protected ShipMoveController m_ship_move = null;

    [SerializeField]
    protected ShipManager m_ship_manager = null;
    /* 進行方向 */
    [SerializeField]
    protected Vector3 m_forward = Vector3.zero;

    /* 移動目標 */
    [SerializeField]
    protected Vector3 m_stop_pos = Vector3.zero;

    /* パスファインダ */
    [SerializeField]
    protected PathFinder m_path_finder = null;

    [SerializeField]
    protected TapCollider m_tap_collider = null;

    [SerializeField]
    protected ShipHitCollider m_hit_collider = null;

    /* 遅延加速 */
    [SerializeField]
    protected float m_reserve_add_v_timer = 0;

    [SerializeField]
    protected Vector3 m_reserve_add_v = Vector3.zero;


    [SerializeField]
    protected EffectPlayController m_eff_play_controller = null;




    /* 衝突 */
    [SerializeField]
    protected bool m_clashed = false;

    /* コンテナ搬入完了 */
    [SerializeField]
    protected bool m_transported = false;

    /* 出撃したか */
    [SerializeField]
    protected bool m_spawned = false;

    /* ルート表示 */
    [SerializeField]
    protected bool m_show_route = false;

    /* 射程圏持ちか */
    [SerializeField]
    protected bool m_has_weapon = false;

    /* 射程圏表示中か */
    [SerializeField]
    protected bool m_attack_range_on = false;

    /* 沈み中フラグ */
    [SerializeField]
    protected SHIP_SINKING_STATE m_sinking_state = SHIP_SINKING_STATE.NONE;

    /* 沈没モード */
    [SerializeField]
    protected SHIP_BROKEN_STATE m_ship_broken_state = SHIP_BROKEN_STATE.PERFECT;

    [SerializeField]
    protected ShipClashPattern m_clash_pattern = null;

    //フォーメーション復帰用に
    private bool m_can_move_to_any_line = true;
    /// <summary>
    /// Counts stops through the handler that RegistStopedEvent installs. For push ships, Clash
    /// treats any value above zero as a reason to stop on contact.
    /// </summary>
    private int m_stop_count = 0;

    //揺れ
    private float m_shake_base_x = 0.01f;
    /// <summary>
    /// m_shake_base_x and m_shake_base_z are spring stiffnesses and m_shake_gensui a retention
    /// factor. ExecShake overwrites all three from debug parameters every frame, so these initial
    /// values last only until the first ExecShake.
    /// </summary>
    private float m_shake_base_z = 0.01f;
    private float m_shake_gensui = 0.9f;
    private Vector3 m_shake_speed;
    /// <summary>
    /// Current tilt, fed into Quaternion.Euler by ExecShake; its z component becomes the x rotation
    /// and its negated x the z rotation.
    /// </summary>
    private Vector3 m_shake_now;
    /// <summary>
    /// Set by SetVeloShakePosPow and decayed by ExecShake with the same factor as the shake speed.
    /// </summary>
    private float m_sink_speed = 0;

    /// <summary>
    /// Init resets this to the sortie line in the ship data.
    /// </summary>
    public BTL_SORTIE_LINE_TYPE m_current_line = BTL_SORTIE_LINE_TYPE.MIDDLE;

    /// <summary>
    /// Passed to the defeat text in Dead; Init clears it for each sortie.
    /// </summary>
    public BtlObject m_last_atk_object = null;
    /// <summary>
    /// One shared instance; GetTargetGetData refills it and returns the same object each time.
    /// </summary>
    public TargetGetData m_last_tgt_get_data = null;

    /// <summary>
    /// Init does not clear this dictionary, which Load creates. Its values are scanned for voices,
    /// boarding release and counter-attacks.
    /// </summary>
    public Dictionary<int, CharaHero> AssignHeroes = null;

    /// <summary>
    /// RegistMoveDelegate assigns both delegates, and only for attack-side ships. Move and
    /// MoveReady invoke them without a null check, so they need Init to have run on an attack-side
    /// ship with a handled move type.
    /// </summary>
    protected Action<Vector3> delgMove = null;
    protected Action delgMoveReady = null;

    private Mast[] m_mast;
    private DrawLine m_route_line;

    /// <summary>
    /// Side comes from the owning player's ship manager, which Load assigns.
    /// </summary>
    public bool IsAtkSide { get { return m_ship_manager.IsAtkSide; } } /*進行方向右なら敵 */
    public PathGrid PathGrid { get { return Grid.PathGrid; } }
    public ShipObject[] GetShipObject() { return m_ship_object; }
    public ShipCannonManager GetShipCannonManager() { return m_ship_cannon_manager; }
    public Team[] GetTeam() { return m_team; }
    public Barrack[] GetBarrack() { return m_barrack; }
    public TapCollider TapCollider { get { return m_tap_collider; } }
    public Mast[] GetMast() { return m_mast; }
    public int GetShipObjectCount() { return m_ship_object.Length; }






    //
    // 外部アクセス
    //
    public override void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data)
    {
        // LoadBarrack sizes its array from m_team and searches GetShipObject, so it has to follow
        // LoadTeam and LoadShipObject. The colliders are created disabled, and Init enables them.
        base.Load(my_player, en_player, ship_id, pl_idx, idx, ship_all_data);

        m_param = new ShipParam();
        m_passive_param = new PassiveParam();

        AssignHeroes = new Dictionary<int, CharaHero>();

        // Init reads Forward from this manager and IsAtkSide delegates to it, so both depend on
        // this assignment.
        m_ship_manager = my_player.m_ship_manager;
        m_last_tgt_get_data = new TargetGetData();
        m_clash_pattern = new ShipClashPattern(this);

        SetupPathFinder();
        LoadEffectPlayController();
        LoadSail();
        LoadCannonManager();
        LoadShipObject();
        LoadTeam();
        LoadBarrack();

        AddRigidbody();
        AddShipMoveController();
        AddShipTapCollider();
        AddShipHitCollider();
    }

    //マテリアル関係はAwakeでのSetActive(false)で作用を受けるので、初期化もAwakeで行う
    public override void Init()
    {
        //
        // ↓の処理はマテリアルに作用するためAwakeでの初期化が必要
        //
        base.Init();
        // Resets the state for each sortie so that a reused ship starts undamaged, unclashed and
        // not sinking.
        m_clashed = false;
        m_transported = false;
        m_reserve_add_v_timer = 0;
        m_reserve_add_v = Vector3.zero;
        m_spawned = true;
        m_show_route = false;
        m_attack_range_on = false;
        m_shake_speed = Vector3.zero;
        m_shake_now = Vector3.zero;
        m_sink_speed = 0;
        // Taken before SetInitPos because that method can subtract the head offset, which depends
        // on m_forward.
        m_forward = m_ship_manager.Forward;
        m_can_move_to_any_line = true;
        m_stop_count = 0;
        m_current_line = m_cl_ship_data.sortie_line_type;
        m_sinking_state = SHIP_SINKING_STATE.NONE;


        //
        // ↓の処理はprefabの保存時にAwakeが呼ばれた際のエラーを抑止するため、Initに書く必要がある
        //
        m_eff_play_controller.Init();
        m_passive_param.Init();
        m_ship_move.Init();
        m_ship_cannon_manager.Init();
        foreach (ShipObject ship_obj in GetShipObject())
        {
            // Null entries are skipped here and in Exec.
            if (ship_obj == null)
            {
                continue;
            }
            ship_obj.Init(m_index);
        }
        //↓のメソッド内で、prefabの保存時にAwakeが呼ばれエラーが起きる処理が叩かれているため
        m_has_weapon = HasWeapon();
        m_last_atk_object = null;
        // Position comes before direction. SetInitPos also resets m_stop_pos, so KeepStopPos does
        // not pull the ship toward a previous sortie's spot.
        SetInitPos();
        SetInitDir();
        // Runs after m_ship_move.Init so that IsMove reports the reset state and the matching wake
        // effect starts.
        SwithWakeEffect();

        m_tap_collider.SetColliderEnabled(true);
        m_hit_collider.SetColliderEnabled(true);

        // Only attack-side ships receive move delegates and the extra stop handlers; defence ships
        // leave delgMove and delgMoveReady unassigned.
        if (IsAtkSide)
        {
            RegistMoveDelegate();
            RegistStopedEvent();
        }
    }

    public override void Exec()
    {
        // An inactive ship skips everything, including the effect controller.
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (IsSinked())
        {
            return;
        }

        // A ship that is active but not yet spawned runs only the effect controller at the end.
        if (IsSpawned())
        {
            // Dead ships and ships in PRODUCT mode take the else branch. A live ship in PRODUCT
            // mode does reach ExecSinking, but PlaySinking returns while the HP rate is above
            // zero, so only its ship objects update.
            if (IsLive() && BtlMain.GetBtlMain().m_mode != BATTLE_MODE.PRODUCT)
            {
                base.Exec();


                //キャラ・オブジェクトの移動に関するexecの前に持ってくる
                ExecShake();


                BtlFunc.PROFILE_START("SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY);

                foreach (ShipObject ship_obj in GetShipObject())
                {
                    if (ship_obj != null)
                    {
                        ship_obj.Exec();
                    }
                }

                BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

                BtlFunc.PROFILE_START("SHIP CANNON", BtlFunc.PROFILE_LV_CLASS);

                // Cannons update only for live ships outside PRODUCT mode; a sinking ship's
                // cannons stop.
                m_ship_cannon_manager.Exec();

                BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
            }
            else
            {
                BtlFunc.PROFILE_START("SHIP SINKING", BtlFunc.PROFILE_LV_CLASS);

                ExecSinking();

                BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);


                BtlFunc.PROFILE_START("SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY);

                foreach (ShipObject ship_obj in GetShipObject())
                {
                    if (ship_obj != null)
                    {
                        ship_obj.Exec();
                    }
                }

                BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
            }
        }

        // Keeps effects running during sinking and before spawning.
        m_eff_play_controller.Exec();
    }


    /// <summary>
    /// Called each physics step. Friction applies even to dead ships, so a sinking hull slows down;
    /// steering and reserved velocity wait until the battle mode is at least BATTLE_START, which
    /// relies on the enum order.
    /// </summary>
    public void FixedExec()
    {
        BtlFunc.PROFILE_START("SHIP FRICTION_", 1);

        ExecFriction();

        BtlFunc.PROFILE_END(1);

        if (IsLive() && BtlMain.GetBtlMain().m_mode >= BATTLE_MODE.BATTLE_START)
        {
            BtlFunc.PROFILE_START("SHIP MOVE_", 1);

            ExecMove();

            BtlFunc.PROFILE_END(1);


            BtlFunc.PROFILE_START("SHIP ADD VELOCITY_", 1);

            ExecAddVelocity();

            BtlFunc.PROFILE_END(1);
        }
    }

    /// <summary>
    /// Reads the ship-level hp, not its objects' HP; ChangeHP and SetupParam keep the two in step.
    /// </summary>
    public bool IsLive()
    {
        if (0 < m_param.hp)
        {
            return true;
        }
        return false;
    }

    public bool IsSpawned()
    {
        return m_spawned;
    }

    public bool IsMove()
    {
        return m_ship_move.IsMove;
    }

    public bool IsStop()
    {
        return m_ship_move.IsStop;
    }

    public bool IsAtkForward(Vector3 dir)
    {
        return m_ship_manager.IsAtkForward(dir);
    }

    public virtual bool IsAtkTarget()
    {
        return true;
    }

    /// <summary>
    /// True for anything that is neither a monster nor a fort; subclasses override those two
    /// checks.
    /// </summary>
    public virtual bool IsShip()
    {
        return (!IsMonster() && !IsFort());
    }

    public virtual bool IsMonster()
    {
        return false;
    }
    public virtual bool IsFort()
    {
        return false;
    }

    public virtual bool IsSPTreasureShip()
    {
        return false;
    }

    public virtual bool IsPlayingIntro()
    {
        return false;
    }

    public virtual void EndIntro()
    {
    }

    public virtual bool IsSinked()
    {
        if (m_sinking_state == SHIP_SINKING_STATE.SINKED)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A model with no Animation component counts as finished, so ExecSinking moves such a ship to
    /// SINKED on the next frame after the sinking starts.
    /// </summary>
    public virtual bool IsPlaySinking()
    {
        if (m_sinking_state == SHIP_SINKING_STATE.NONE)
        {
            return false;
        }
        if (m_model_ship.m_mdl.animation == null)
        {
            return false;
        }
        if (m_model_ship.m_mdl.animation.isPlaying)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A ship whose objects sum to zero HP at setup is hidden and marked SINKED at once, skipping
    /// the sinking animation, and its barracks are sent off with GoShip(true).
    /// </summary>
    public virtual void SetupParam()
    {
        m_param.max_hp = CalcMaxHP();
        m_param.hp = CalcHP();
        if (!IsLive())
        {
            gameObject.SetActive(false);
            StopEffect(m_cl_level_data.eff_move_wake);
            StopEffect(m_cl_level_data.eff_stop_wake);
            m_sinking_state = SHIP_SINKING_STATE.SINKED;
            if (BtlFunc.IsPlayer(m_pl_idx))
            {
                BtlUI.Instance.shipSelector.SetShipDead(m_index);
            }
            foreach (Barrack barrack in m_barrack)
            {
                if (barrack != null) barrack.GoShip(true);
            }
        }
        return;
    }

    /// <summary>
    /// Re-runs Init on every non-null ship object with this ship's index, then resets the cannons.
    /// </summary>
    public virtual void ResetData()
    {
        for (int i = 0; i < GetShipObjectCount(); i++)
        {
            if (m_ship_object[i] != null)
            {
                m_ship_object[i].Init(m_index);
            }
        }
        m_ship_cannon_manager.ResetData();

        return;
    }

    public virtual Vector3 GetHeadPosition()
    {
        return GetPartPosition(SHIP_PART_TYPE.Head);
    }

    /// <summary>
    /// Adds each part's offset to the ship position. For example, (Head, Left) gives the front-left
    /// corner of the tap bounds, and no arguments gives the ship position itself.
    /// </summary>
    public Vector3 GetPartPosition(params SHIP_PART_TYPE[] part_types)
    {
        Vector3 pos = GetShipPosition();
        foreach(SHIP_PART_TYPE part_type in part_types)
        {
            pos += GetPartOffset(part_type);
        }

        return pos;
    }

    /// <summary>
    /// Half-extents of the tap collider are scaled by m_forward.x. With forward x = 1 and extents
    /// (4, _, 2): Head gives (4,0,0), Tail (-4,0,0), Left (0,0,2) and Right (0,0,-2); forward x =
    /// -1 flips every sign. Part types not listed return zero.
    /// </summary>
    public virtual Vector3 GetPartOffset(SHIP_PART_TYPE part_type)
    {
        Vector3 offset = Vector3.zero;
        Vector3 extents = m_tap_collider.Bounds.extents;

        switch (part_type)
        {
            default:
                break;
            case SHIP_PART_TYPE.Head:
                offset.x = m_forward.x * extents.x;
                break;
            case SHIP_PART_TYPE.Tail:
                offset.x = -m_forward.x * extents.x;
                break;
            case SHIP_PART_TYPE.Left:
                offset.z = m_forward.x * extents.z;
                break;
            case SHIP_PART_TYPE.Right:
                offset.z = -m_forward.x * extents.z;
                break;
        }

        return offset;
    }

    /// <summary>
    /// Spawns every soldier through each non-null barrack.
    /// </summary>
    public void SetChara()
    {
        foreach(Barrack barrack in m_barrack)
        {
            if (barrack != null) barrack.SpawnSoldierAll();
        }
    }

    public int CalcMaxHP()
    {
        return CalcHP(true);
    }

    /// <summary>
    /// Objects flagged no_hp and null entries are left out. For example, objects with 100 and 50 HP
    /// plus a no_hp object with 30 sum to 150. Passing true sums max_hp instead.
    /// </summary>
    public int CalcHP(bool calc_max_hp = false)
    {
        int hp_sum = 0;
        for(int ship_obj_index = 0; ship_obj_index < GetShipObjectCount(); ++ship_obj_index)
        {
            ShipObject current_ship_obj = m_ship_object[ship_obj_index];
            if (current_ship_obj && current_ship_obj.m_cl_ship_obj_data.no_hp == 0)
            {
                int hp = calc_max_hp ? current_ship_obj.m_param.max_hp : current_ship_obj.m_param.hp;
                hp_sum += hp;
            }
        }
        return hp_sum;
    }

    /// <summary>
    /// Returns 0 when max_hp is 0 so that there is no division by zero; hp 75 of max 150 gives 0.5.
    /// </summary>
    public float GetHPRate()
    {
        if( m_param.max_hp == 0)
        {
            return 0;
        }
        else
        { 
            return (float)m_param.hp / (float)m_param.max_hp;
        }
    }

    /// <summary>
    /// Calls after the ship has died are ignored. On the call that brings hp to zero or below, hp
    /// is clamped to 0, and an enemy ship records a defeat (SP treasure ships excepted) and refills
    /// the player's cannon bullets at the ship position.
    /// </summary>
    public void ChangeHP(int add)
    {
        if (m_param.hp <= 0)
        {
            return;
        }
        //マイナスで呼ばれることしかない
        m_param.hp += add;
        if (m_param.hp <= 0)
        {
            m_param.hp = 0;
            if (BtlFunc.IsEnemy(m_pl_idx))
            {
                if (IsSPTreasureShip())
                {
                }
                else
                {
                    BtlMain.GetBtlMain().m_game_param.AddDefeatShip(m_ship_id, m_level);
                }
                BtlUI.Instance.shipCommand.AddBullet(BtlDef.SHIP_DEFEAT_RECOVER_CANNON, GetShipPosition());
            }
        }
        BtlMain.GetBtlMain().m_game_param.ChangeHP(m_pl_idx, add);
        return;
    }

    /// <summary>
    /// Deals 20% of max HP, truncated: with max 150 it calls ChangeHP(-30).
    /// </summary>
    public void DebugDamage()
    {
        if( 0 < m_param.hp )
        {
            ChangeHP( (int)(-m_param.max_hp*0.2f));
        }
    }

    /// <summary>
    /// Sets hp to zero directly instead of through ChangeHP, so no defeat is recorded and the
    /// game-wide HP is unchanged; each live object is then killed with no attacker.
    /// </summary>
    public void DebugDead()
    {
        if (0 < m_param.hp)
        {
            m_param.hp = 0;
            foreach (ShipObject ship_obj in m_ship_object)
            {
                if (ship_obj.IsLive())
                {
                    ship_obj.m_param.hp = 0;
                    ship_obj.Dead(null);
                }
            }
        }
    }

    public void SetPassiveEffect()
    {
        foreach (ShipObject ship_obj in m_ship_object)
        {
            ship_obj.SetPassiveEffect();
        }
    }

    public void ApplyPassiveEffect_HP()
    {
        foreach (ShipObject ship_obj in m_ship_object)
        {
            ship_obj.ApplyPassiveEffect_HP();
        }
    }

    /// <summary>
    /// Chooses the player or enemy save dictionary by side and looks up this ship's key. Basic and
    /// added facilities consume separate HP arrays in object order, so objects [basic, added,
    /// basic] take basic[0], added[0] and basic[1]; objects beyond an array's length keep their HP.
    /// Dead objects are hidden and their path grid is updated.
    /// </summary>
    public void ApplyExpeditionData()
    {
        BtlStartData start = BtlMain.GetBtlMain().m_start_data;
        long my_key = m_ship_all_data.key;
        Dictionary<long,SvExpeditionSaveShip> ex_ship = null;
        if( BtlFunc.IsPlayer(m_pl_idx) )
        {
            ex_ship = start.expedition_my_ship;
        }
        else
        {
            ex_ship = start.expedition_enemy_ship;
        }
        if(ex_ship!=null && ex_ship!=null && ex_ship.ContainsKey(my_key) )
        {
            SvExpeditionSaveShip exdata = ex_ship[my_key];
            int[] basic_facility_hp = exdata.basic_facility_hp;
            int[] add_facility_hp = exdata.add_facility_hp;
            int base_idx = 0;
            int add_idx = 0;
            foreach (ShipObject ship_obj in m_ship_object)
            {
                if (ship_obj.IsBasicFacility)
                {
                    if (basic_facility_hp != null && basic_facility_hp.Length > base_idx)
                    {
                        ship_obj.m_param.hp = basic_facility_hp[base_idx];
                        base_idx++;
                    }
                }
                else
                {
                    if (add_facility_hp != null && add_facility_hp.Length > add_idx)
                    {
                        ship_obj.m_param.hp = add_facility_hp[add_idx];
                        add_idx++;
                    }
                }
                if (!ship_obj.IsLive())
                {
                    ship_obj.SwitchModelActive(false);
                    ship_obj.UpdatePathGrid();
                }
            }
        }
    }

    /// <summary>
    /// The hit point is made relative to the ship and rotated into its frame. For a ship 10 by 4
    /// hit at local (5,0,0): squared distance 25 over half-diagonal squared 29 gives about 0.86;
    /// correction_x = 0.3 + 0.7 × 5/5 = 1 and correction_z = 0.3. The shake speed becomes
    /// (yure_pow, 0, 0), and the sink speed is scaled by about 0.14, so hits nearer the centre sink
    /// the ship more.
    /// </summary>
    public void SetVeloShakePosPow(Vector3 hit_pos, float yure_pow)
    {
        //デバック用
        if (BtlDebugParam.DBGPRM.DEBUG_YURE)
        {
            yure_pow = BtlDebugParam.DBGPRM.DEBUG_YURE_POW;
        }

        Vector3 ship_pos = this.GetShipPosition();
        float to_cannon_x = hit_pos.x - ship_pos.x;
        float to_cannon_z = hit_pos.z - ship_pos.z;
        float ship_rotY = GetShipRotY();

        //船の回転を加味した砲弾への相対座標
        Vector3 to_cannon = new Vector3();
        BtlFunc.AffineTransformation(ref to_cannon.x, ref to_cannon.z, to_cannon_x, to_cannon_z, ship_rotY);

        Vector3 ship_size = m_tap_collider.Bounds.size;

        //↓は着弾位置を三角関数的に評価
        //今は着弾位置を艦全体に均等に分布していると考えて、船の前半分に着弾したなら、width/2より大きい値を返す、Depthでも同様に
        //width=depth=5としたときに、(-5,0,0)→0、(-2.5,0,0)→1の時に、(-2.5,0,2.5)→0になる評価方法で十分かなと
        float to_cannon_2 = to_cannon.x * to_cannon.x + to_cannon.z * to_cannon.z;//船の中央からの射撃着弾位置
        float ship_size_half_2 = Mathf.Pow(ship_size.x / 2, 2) + Mathf.Pow(ship_size.z / 2, 2);//船のサイズの半分
        float to_cannon_normalized = to_cannon_2 / ship_size_half_2;
        float yure_pow_sum_rate = to_cannon_normalized;

        //着弾点の最低値値をMINで指定0~1 
        float min = 0.3f;
        float yure_pow_correction_x = min + (1 - min) * (Mathf.Abs(to_cannon.x) / (ship_size.x / 2));
        float yure_pow_correction_z = min + (1 - min) * (Mathf.Abs(to_cannon.z) / (ship_size.z / 2));

        to_cannon.Normalize();
        m_shake_speed.x = to_cannon.x * yure_pow * yure_pow_correction_x;
        m_shake_speed.z = to_cannon.z * yure_pow * yure_pow_correction_z;
        var sink_power = BtlDebugParam.DBGPRM.DEBUG_SINK_POWER;
        m_sink_speed = yure_pow * sink_power * (1 - yure_pow_sum_rate);
    }


    /// <summary>
    /// Ships flagged knock_back_off ignore pushes. The push direction is (sin, 0, cos) of rot_y
    /// scaled by osi and is reserved with a 0.01 delay, so ExecAddVelocity applies it on a later
    /// physics step.
    /// </summary>
    public void SetOsiPow(float rot_y, float osi)
    {
        if (m_cl_ship_data.knock_back_off == 1)
        {
            return;
        }

        float sin = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
        float cos = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
        Vector3 dir = Vector3.zero;
        dir.Set(sin, 0, cos);
        dir *= osi;
        AddVelocityReserve(dir, 0.01f);
    }

    public void SetVeloShake(float svx, float svz)
    {
        m_shake_speed.x = svx;
        m_shake_speed.z = svz;
    }
    
    /// <summary>
    /// Replaces any pending reservation rather than adding to it.
    /// </summary>
    public void AddVelocityReserve(Vector3 add_v, float wait_time)
    {
        m_reserve_add_v = add_v;
        m_reserve_add_v_timer = wait_time;
    }

    public void AddVelocity(Vector3 add_v)
    {
        m_ship_move.AddVelocity(add_v);
    }

    /// <summary>
    /// Each call flips the display. Showing asks every object and the cannon manager to draw;
    /// hiding clears all circles for this ship index through the pool.
    /// </summary>
    public void ShowAttackRange()
    {
        m_attack_range_on = !m_attack_range_on;
        if (m_attack_range_on)
        {
            foreach (ShipObject ship_obj in m_ship_object)
            {
                ship_obj.ShowAttackRange();
            }
            m_ship_cannon_manager.ShowAttackRange();
        }
        else
        {
            AttackRangePool.HideAttackRangeCircle(m_index);
        }
    }

    /// <summary>
    /// Cannons with shots left count first unless check_cannon is false; otherwise a live object
    /// with a weapon is needed.
    /// </summary>
    public bool HasAttackableShipObject(bool check_cannon = true)
    {
        if (check_cannon && m_ship_cannon_manager.GetShotRemain() > 0)
        {
            return true;
        }
        if (m_has_weapon)
        {
            foreach (ShipObject ship_obj in GetShipObject())
            {
                if (!ship_obj.IsLive())
                {
                    continue;
                }
                if (!ship_obj.m_has_weapon)
                {
                    continue;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only the first live basic facility receives the skill attack; the loop stops after it.
    /// </summary>
    public void SetSkillAttack(int ship_skill_attack_idx, bool is_no_time_stop)
    {
        for (int i = 0; i < GetShipObjectCount(); i++)
        {
            ShipObject current_ship_obj = m_ship_object[i];
            if (!current_ship_obj)
            {
                continue;
            }
            if (!current_ship_obj.IsLive())
            {
                continue;
            }
            if (!current_ship_obj.IsBasicFacility)
            {
                continue;
            }
            current_ship_obj.SetSkillAttack(ship_skill_attack_idx, is_no_time_stop);
            break;
        }
    }

    /// <summary>
    /// Plays only for the ship at index 0, and only for assigned heroes whose own index is 0.
    /// </summary>
    public void PlayHeroVoice()
    {
        if (m_index != 0) return;

        foreach (CharaHero hero in AssignHeroes.Values)
        {
            if (hero != null && hero.m_index == 0)
            {
                HeroUtil.PlayHeroVoice(hero.m_hero_id, HERO_VOICE_ID.BATTLE_SHIP_START);
            }
        }
    }

    /// <summary>
    /// With TEST_CREW_ON it counts the members of every team; otherwise it counts one per team.
    /// </summary>
    public int GetTeamMemberTotal()
    {
        int count = 0;
        if (m_team != null)
        {
            if (BtlDef.TEST_CREW_ON)
            {
                foreach (Team team in m_team)
                {
                    count += team.Member.Length;
                }
            }else
            {
                count += m_team.Length;
            }
        }
        return count;
    }

    /// <summary>
    /// The event fires for either side, but only attack-side ships react. A ship stops if its data
    /// says to stop on hitting an enemy or, for push ships, if it has already stopped once or the
    /// opponent blocks pushes. A dead opponent returns before m_clashed is set, so a later clash in
    /// the same move can still fire the event.
    /// </summary>
    public void Clash(Ship opposite_ship)
    {
        if (!m_clashed)
        {
            if (eventClashed != null)
            {
                eventClashed( opposite_ship );
            }
            if (IsAtkSide)
            {
                if (!opposite_ship.IsLive()) return;
                bool stop_flg = (m_cl_ship_data.stop_hit_enemy_ship == 1);
                if (m_cl_ship_data.push == 1)
                {
                    stop_flg |= (m_stop_count > 0);
                    stop_flg |= (opposite_ship.m_cl_ship_data.push_block == 1);
                }
                if (stop_flg)
                {
                    this.Stop();
                    SeManager.PlaySE("BTL_24");
                    SetVeloShake(0.1f, 0.1f);
                }
                EndTransport();
            }
            m_clashed = true;
        }
        return;
    }

    public void SetClashTargetShip(Ship m_tgt_ship )
    {
        // The target is stored on the move controller, so Init's reset of m_ship_move decides
        // whether it survives a new sortie.
        m_ship_move.m_clash_tgt_ship = m_tgt_ship;
    }

    public Ship GetClashTargetShip()
    {
        return m_ship_move.m_clash_tgt_ship;
    }   

    public void Stop()
    {
        m_ship_move.Stop();
    }

    /// <summary>
    /// Replaces the plane constraints from AddRigidbody with a full lock.
    /// </summary>
    public void Freeze()
    {
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

    public void EndTransport()
    {
        m_transported = true;
    }

    /// <summary>
    /// These wrap ShipClashPattern: MoveReayToNearestShip feeds AddClashEnemy with attacker
    /// positions, and MoveToNearestShip later reads GetClashPostion for its own index.
    /// </summary>
    public void ClearClashPattern()
    {
        m_clash_pattern.Clear();
    }

    public void AddClashEnemy(int en_ship_index, Vector3 en_ship_pos)
    {
        m_clash_pattern.AddEnemy(en_ship_index, en_ship_pos);
    }

    public void CalcClashPattern()
    {
        m_clash_pattern.Calc();
    }

    public Vector3 GetClashPostion(int en_ship_index)
    {
        return m_clash_pattern.GetClashPostion(en_ship_index);
    }

    /// <summary>
    /// Moves first, then releases every non-null barrack, passing on whether character AI stops
    /// should be lifted.
    /// </summary>
    public void MoveStart(Vector3 dist, bool relase_chara_ai_stop = false)
    {
        Move(dist);

        foreach (Barrack barrack in m_barrack)
        {
            if (barrack != null) barrack.GoShip(relase_chara_ai_stop);
        }
    }

    public void MoveReady()
    {
        delgMoveReady.Invoke();
    }

    public void Move(Vector3 dist)
    {
        delgMove.Invoke(dist);
    }

    /// <summary>
    /// Measured from the bow: head at (10,0,0) with dist (20,0,0) targets (30,0,0).
    /// </summary>
    public void MoveToDistance(Vector3 dist)
    {
        Vector3 tgt_pos = this.GetHeadPosition() + dist;
        MoveToTarget(tgt_pos);
    }

    /// <summary>
    /// dist is ignored; the target is the clash position the enemy ship assigned to this ship's
    /// index. Nothing happens unless MoveReady has already set a clash target.
    /// </summary>
    void MoveToNearestShip(Vector3 dist)
    {
        Ship tgt_ship = GetClashTargetShip();
        if (tgt_ship == null)
        {
            return;
        }
        MoveToTarget(tgt_ship.GetClashPostion(m_index));
    }

    /// <summary>
    /// For NEAREST_SHIP it picks the enemy nearest the front line from the bow, registers with that
    /// ship's clash pattern and remembers it as the target.
    /// </summary>
    void MoveReayToNearestShip()
    {
        switch (m_cl_ship_data.move_type)
        {
            case SHIP_MOVE_TYPE.NEAREST_SHIP:
                Ship tgt_ship = m_en_player.m_ship_manager.GetNearestShipByFrontLine(GetHeadPosition());
                if (tgt_ship == null)
                {
                    return;
                }
                tgt_ship.AddClashEnemy(m_index, GetShipPosition());
                SetClashTargetShip(tgt_ship);
                break;
        }
    }


    /// <summary>
    /// Finds the nearest enemy in the requested line, projects its bow onto the enemy's forward
    /// line and shifts this ship's bow by the gap to its own front line. The one-shot flag is
    /// cleared only when a target exists, so a failed attempt is retried on the next Move.
    /// </summary>
    private void MoveToAnyLine(BTL_SORTIE_LINE_TYPE move_to_line)
    {
        Ship target_ship = m_en_player.m_ship_manager.GetNearestShipByAnyLine(GetHeadPosition(), move_to_line);
        if (target_ship == null)
        {
            return;
        }

        Vector3 overlap_pos = m_en_player.m_ship_manager.CalcPosOnForwardLine(target_ship.GetHeadPosition());
        Vector3 my_move_pos = overlap_pos - m_my_player.m_ship_manager.CalcMyFrontLine();
        Vector3 tgt_pos = GetHeadPosition() + my_move_pos;
        MoveToTarget(tgt_pos);
        m_can_move_to_any_line = false;
    }

    private bool IsOverByLimitLine(Vector3 limit_line)
    {
        Vector3 dist = limit_line - GetHeadPosition();
        return !IsAtkForward(dist);
    }

    public void MoveToTarget(Vector3 tgt_pos)
    {
        //
        // 船首を移動目標地点から移動がtgt位置を過ぎた際のチェック
        // -> 移動目標位置に到着したとみなして次の指令に移る
        //
        Vector3 dist = tgt_pos - GetHeadPosition();
        if (m_ship_move.IsArrived(dist))
        {
            return;
        }

        //
        // 行進方向とは逆側に戻ろうとしていた場合は動かさない。
        // -> 自然体の状態になるため、次の指令に移る
        // -> この処理はデリゲートの都合上実装するためここにある
        //    本来Ships<Ship>向けのコードであるためここに位置する
        //
        if (IsAtkForward(dist) == false)
        {
            return;
        }


        // The height is flattened and the object reactivated before the move controller receives
        // the target.
        tgt_pos.y = 0;
        gameObject.SetActive(true);


        m_ship_move.MoveToTarget(tgt_pos);

        //移動開始時に波エフェクトを切り替える
        SwithWakeEffect();

        if (eventMoveStart != null) eventMoveStart(tgt_pos);

        //
        // 衝突
        //
        m_clashed = false;


        // 出撃
        //
        m_spawned = true;


        //WorldPosにY座標は掛け合わせない
        m_stop_pos = tgt_pos - GetPartOffset(SHIP_PART_TYPE.Head);//Height方向には算出しない
    }

    private bool IsInBoundsSortieArea()
    {
        //-10000 は戦闘とは関係がない数値のため、10000であれば陸地として判定されることはない
        var bounds = -10000;
        return m_ship_all_data.atk_pos_x > bounds && m_ship_all_data.atk_pos_y > bounds;
    }

    /// <summary>
    /// Marks a range_w by range_h block of row-major cells centred on pos's cell. With 20 columns,
    /// cell 105 and a 3 by 3 range, the start is 105 - 1 - 20 = 84, which covers cells 84–86,
    /// 104–106 and 124–126. Even sizes lean toward lower indices: width 2 covers the cell and its
    /// left neighbour.
    /// </summary>
    public void UpdatePathGridSolidity(Vector3 pos, int range_w, int range_h, bool is_solid = false)
    {
        if (range_w < 1 || range_h < 1)
        {
            //のるなしにより、範囲数が0になっているオブジェクトのみ
            return;
        }
        if (Grid.CellCount == 1)
        {
            //回転しないダミーオブジェクト(Fort_Grider_Dmm用)ならば
            return;
        }

        if (PathGrid != null)
        {
            //船の座標が船タイプの無し位置なら-1が帰ってくるので船ごとに判定できないので、if文で分ける
            int grid_index = Grid.GetCellIndex(pos);
            if (grid_index == -1)
            {
                BtlFunc.DEBUG_WARNING(String.Format("UpdatePathGridSolidity is Failed. ship_id:{0} lv:{1}",m_ship_id,m_level));
                BtlFunc.DEBUG_BREAK();
                return;
            }
            int index_w = Mathf.FloorToInt(range_w / 2f);
            int index_h = Mathf.FloorToInt(range_h / 2f);
            int colmn = Grid.ColumnCount;
            int start_index = (grid_index - index_w) - (index_h * colmn);
            for (int h = 0; h < range_h; ++h)
            {
                for (int w = 0; w < range_w; ++w)
                {
                    int cnt = start_index + ((h * colmn) + w);
                    PathGrid.SetSolidity((cnt), is_solid);
                }
            }
        }
    }



    /// <summary>
    /// Removes the grid tilt, then offsets the result by the path finder's transform position.
    /// </summary>
    public Vector3 ConvertBtlWorldToPathFind(Vector3 pos)
    {
        Vector3 conv_pos = m_grid.ConvertToNoTilt(pos);
        Vector3 world_pos = m_path_finder.transform.position + conv_pos;

        return world_pos;
    }

    /// <summary>
    /// Subtracts the path finder position, rotates by the grid base angle and adds the grid origin.
    /// At 90 degrees, sin 1 and cos 0 turn the offset (x, z) into (z, -x).
    /// </summary>
    public Vector3 ConvertPathFindToBtlWorld(Vector3 pos)
    {
        Vector3 move_pos = pos - m_path_finder.transform.position;
        float rotY = m_grid.GetGridBaseRotY();
        float sin_rot = Mathf.Sin(BtlFunc.DEGtoRAD(rotY));
        float cos_rot = Mathf.Cos(BtlFunc.DEGtoRAD(rotY));
        Vector3 origin = m_grid.Origin;
        origin.x += move_pos.z * sin_rot + move_pos.x * cos_rot;
        origin.z += move_pos.z * cos_rot - move_pos.x * sin_rot;

        return origin;
    }

    /// <summary>
    /// Live enemies count when their direction from this ship lies within 5 degrees of the world +x
    /// axis, measured by Atan2(z, x); the nearest by squared distance wins. For example, an offset
    /// of (10,0,0.5) is about 2.9 degrees and counts, while (10,0,1), at about 5.7 degrees, does
    /// not.
    /// </summary>
    public Ship GetForwardEnemy()
    {
        Ship enemy_ship = null;

        //直線内で最も近い敵
        foreach (Ship current_enemy in m_en_player.m_ship)
        {
            if (current_enemy.IsLive())
            {
                Vector3 diff = current_enemy.GetShipPosition() - GetShipPosition();
                var rad = Mathf.Atan2(diff.z, diff.x);
                float angle = BtlFunc.RADtoDEG(rad);
                float range = 5;//1.5度では判定が小さすぎていないものとして捌かれるケースがあったので、5度にして調整しました(最も近い敵がいないものとして判定されてしまう)
                if (BtlFunc.BtlAbsF(angle) < range)
                {
                    if (enemy_ship == null)
                    {
                        enemy_ship = current_enemy;
                    }
                    else
                    {
                        Vector3 target_diff = enemy_ship.GetShipPosition() - GetShipPosition();
                        if (target_diff.sqrMagnitude > diff.sqrMagnitude)
                        {
                            enemy_ship = current_enemy;
                        }
                    }
                }
            }
        }

        return enemy_ship;
    }

    /// <summary>
    /// Has effect only before the ship is spawned; it merely sets the flag.
    /// </summary>
    public void ShowRouteLine()
    {
        if (IsSpawned())
        {
            return;
        }
        m_show_route = true;
    }

    public void HideRouteLine()
    {
        m_route_line.Hide();
        m_show_route = false;
    }


    //
    // 内部処理
    //
    protected virtual void SetupPathFinder()
    {
        // Each player and ship index gets its own path finder from the manager, set up on this
        // ship's grid.
        m_path_finder = BtlMain.GetBtlMain().m_path_find_manager.GetPathFinder(m_pl_idx, m_index);
        m_path_finder.Setup(m_grid);
    }

    protected virtual void LoadEffectPlayController()
    {
        m_eff_play_controller = new EffectPlayController();
        m_eff_play_controller.Load(EFFECT_PLAY_STOCK_MAX);
    }

    //開始時の風
    protected virtual void LoadSail()
    {
        // Only the first three mast nodes are checked, and missing nodes are skipped. Each sail
        // takes its transparency range from the ship data.
        for (int i = 0; i < 3; ++i)
        {
            Transform mast_trans = m_mast_node_trans[i];
            if (mast_trans == null)
            {
                continue;
            }
            Sail sail = mast_trans.gameObject.AddComponent<Sail>();
            sail.m_transparent_start = m_cl_ship_data.sail_transparent_start;
            sail.m_transparent_end = m_cl_ship_data.sail_transparent_end;
        }
    }

    /// <summary>
    /// Overridable factories so that subclasses can attach other ShipObject types to basic and
    /// added nodes.
    /// </summary>
    protected virtual ShipObject LoadShipObjectBasic(GameObject add_obj)
    {
        return add_obj.AddComponent<ShipObjectBasic>();
    }

    protected virtual ShipObject LoadShipObjectAdd(GameObject add_obj)
    {
        return add_obj.AddComponent<ShipObject>();
    }

    /// <summary>
    /// Up to five basic facilities are loaded from nodes whose level data has a positive id. Server
    /// objects follow; a ram uses the next ram node, and other objects use the node at their data
    /// index minus the rams placed so far. Data [ram at 0, normal at 1] puts the ram on ram node 0
    /// and the normal object on ship node 0. Each object marks its grid cells solid.
    /// </summary>
    protected virtual void LoadShipObject()
    {
        int index = 0;

        List<ShipObject> ship_obj_list = new List<ShipObject>();

        for (int base_obj_index = 0; base_obj_index < 5; ++base_obj_index)
        {
            Transform base_obj_node_trans = m_base_obj_node_trans[base_obj_index];
            if (base_obj_node_trans == null)
            {
                continue;
            }

            int base_obj_id = m_cl_level_data.base_obj[base_obj_index];
            if (base_obj_id <= 0)
            {
                continue;
            }

            ShipObject ship_obj = LoadShipObjectBasic(base_obj_node_trans.gameObject);
            ship_obj.Load(this, base_obj_id, m_pl_idx, index, -1, -1, m_level, 0, 0);
            ship_obj_list.Add(ship_obj);
            ++index;

            int W = ship_obj.GetGridRangeWidth();
            int H = ship_obj.GetGridRangeHeight();
            UpdatePathGridSolidity(ship_obj.GetPosition(), W, H, true);
        }

        SvShipObjectOne[] data_obj_tbl = m_ship_all_data.objdata;
        if (data_obj_tbl != null)
        {
            int ram_node_idx = 0;
            for (int i = 0, max = data_obj_tbl.Length; i < max; ++i)
            {
                //segfaultなのでnullチェック
                if (data_obj_tbl[i] == null)
                {
                    continue;
                }
                // 0 は未設定
                int data_obj_id = data_obj_tbl[i].obj_id;
                if (data_obj_id <= 0)
                {
                    continue;
                }

                //衝角の場合は専用の座標に取り付け
                var index_ship_node = data_obj_tbl[i].index - ram_node_idx;
                bool is_ram = ShipObject.IsRam(data_obj_id);
                Transform ship_obj_node_trans;
                if (is_ram)
                {
                    //参照エラーの可能性があるので、衝角用ノードが足りているかの確認
                    if (m_ram_node_trans.Length > ram_node_idx)
                    {
                        ship_obj_node_trans = m_ram_node_trans[ram_node_idx];
                        ram_node_idx++;
                    }
                    else
                    {
                        // Falls back to the regular node for this index after logging a warning
                        // and pausing the editor.
                        Debug.LogWarning(string.Format(
                            "衝角があるのに,衝角用ノードが存在しません. ship_id:{0} ship_mdl_name:{1}",
                            m_ship_id,
                            m_cl_level_data.base_mdl));
                        Debug.Break();
                        ship_obj_node_trans = m_ship_obj_node_trans[index_ship_node];
                    }
                }
                else
                {
                    //通常の場合は通常通り取り付けを行う
                    ship_obj_node_trans = m_ship_obj_node_trans[index_ship_node];
                }
                // Unity's null check skips missing nodes, and index then stays unchanged, so
                // indices stay contiguous.
                if (ship_obj_node_trans)
                {
                    ShipObject ship_obj = null;
                    if (is_ram)
                    {
                        // A ram's component goes on the ram node itself; other objects get a new
                        // GameObject that is parented under their node below.
                        ship_obj = ship_obj_node_trans.gameObject.AddComponent<ShipObject>();
                    }
                    else
                    {
                        GameObject obj = new GameObject("ShipObject");
                        ship_obj = LoadShipObjectAdd(obj);
                    }

                    ship_obj.Load(
                        this,
                        data_obj_id,
                        m_pl_idx,
                        index,
                        -1,
                        -1,
                        data_obj_tbl[i].level,
                        data_obj_tbl[i].hp,
                        data_obj_tbl[i].atk
                    );

                    //衝角は親子付けしない
                    if (!is_ram)
                    {
                        ship_obj.transform.parent = ship_obj_node_trans;
                        ship_obj.transform.localPosition = Vector3.zero;
                        ship_obj.transform.localRotation = Quaternion.identity;
                    }
                    ship_obj_list.Add(ship_obj);
                    index++;

                    int W = ship_obj.GetGridRangeWidth();
                    int H = ship_obj.GetGridRangeHeight();
                    UpdatePathGridSolidity(ship_obj.GetPosition(), W, H, true);
                }
            }
        }
        m_ship_object = ship_obj_list.ToArray();
    }

    /// <summary>
    /// Creates one team per soldier entry, passing the team index and this ship's index.
    /// </summary>
    protected virtual void LoadTeam()
    {
        SvSoldierTeamObj[] soldiers = m_ship_all_data.soldiers;
        m_team = new Team[soldiers.Length];
        for(int i=0; i<m_team.Length; ++i)
        {
            m_team[i] = new Team();
            m_team[i].Setup(i, m_index, soldiers[i]);
        }
    }

    /// <summary>
    /// Each team's node is chosen in order: hero node i, then the first barrack-facility object
    /// without a Barrack, then any object without one. Adding a Barrack removes that object from
    /// later searches; if nothing is left, the entry stays null.
    /// </summary>
    protected virtual void LoadBarrack()
    {
        m_barrack = new Barrack[m_team.Length];
        for (int i = 0; i < m_barrack.Length; ++i)
        {
            Transform hero_node_trans = null;

            if (i < m_hero_node_trans.Length)
            {
                hero_node_trans = m_hero_node_trans[i];
            }

            if (hero_node_trans == null)
            {
                foreach (ShipObject ship_obj in GetShipObject())
                {
                    if (ship_obj.m_cl_ship_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.BARRACK)
                    {
                        if (ship_obj.GetComponent<Barrack>() == null)
                        {
                            hero_node_trans = ship_obj.transform;
                            break;
                        }
                    }
                }
            }
            if (hero_node_trans == null)
            {
                foreach (ShipObject ship_obj in GetShipObject())
                {
                    if (ship_obj.GetComponent<Barrack>() == null)
                    {
                        hero_node_trans = ship_obj.transform;
                        break;
                    }
                }
            }
            if (hero_node_trans != null)
            {
                m_barrack[i] = hero_node_trans.gameObject.AddComponent<Barrack>();
                m_barrack[i].Load(i, this, m_team[i]);
            }
        }
    }

    protected virtual void LoadCannonManager()
    {
        // The cannon manager is added to the ship's own GameObject and loaded with the level's
        // cannon data and cannon nodes.
        m_ship_cannon_manager = gameObject.AddComponent<ShipCannonManager>();
        m_ship_cannon_manager.Load(this, m_cl_level_data.cannon, m_cannon_node_trans);
        return;
    }

    protected virtual void AddRigidbody()
    {
        // Gravity is off and the height and tilt axes are frozen, so physics moves the ship only
        // in the sea plane and turns it only about y; ExecShake tilts the transform itself.
        gameObject.AddComponent<Rigidbody>();
        rigidbody.useGravity = false;
        rigidbody.mass = m_sv_ship_data.mass;
        rigidbody.drag = 0.1f;
        rigidbody.angularDrag = 0.1f;
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        rigidbody.constraints = RigidbodyConstraints.FreezePositionY |
                                RigidbodyConstraints.FreezeRotationX |
                                RigidbodyConstraints.FreezeRotationZ;
    }

    protected virtual void AddShipTapCollider()
    {
        // The tap collider is parented under the model at its origin, built around the grid centre
        // and kept disabled until Init.
        Vector3 center_pos_2d = GetCenterPos();
        GameObject tap_collider_base_obj = new GameObject("ship_col");
        tap_collider_base_obj.transform.parent = m_model_ship.m_mdl.transform;
        tap_collider_base_obj.transform.localPosition = Vector3.zero;
        tap_collider_base_obj.layer = 9;
        m_tap_collider = tap_collider_base_obj.AddComponent<ShipTapCollider>();
        m_tap_collider.SetOwner(this);
        m_tap_collider.CreateCollider(center_pos_2d);
        m_tap_collider.SetColliderEnabled(false);
    }

    protected virtual void AddShipHitCollider()
    {
        // The hit collider is built around the same grid centre and, like the tap collider, stays
        // disabled until Init.
        m_hit_collider = gameObject.AddComponent<ShipHitCollider>();
        m_hit_collider.SetOwnerShip(this);
        m_hit_collider.CreateCollider(GetCenterPos());
        m_hit_collider.SetColliderEnabled(false);
    }

    protected virtual void AddShipMoveController()
    {
        m_ship_move = gameObject.AddComponent<ShipMoveController>();
        m_ship_move.Load();
        // The lambda reads eventStoped when it runs, so handlers added later in RegistStopedEvent
        // still run.
        m_ship_move.eventStoped += () =>
        {
            if (eventStoped != null) eventStoped();
            return;
        };

        //
        // 加速度セット
        //
        m_ship_move.SetAccelration(m_sv_ship_data.speed);
    }

    protected virtual Vector3 GetCenterPos()
    {
        return m_grid_center_node.position;
    }

    /* 出撃位置取得 */
    protected virtual void SetInitPos()
    {
        // The test form places the ship by sortie line and subtracts the head offset so that the
        // bow sits on the line. Normal battles add the data offset to the player's origin, with
        // pos_y going into z.
        if (m_my_player != null)
        {
            Vector3 pos = Vector3.zero;

            if (BtlDef.TEST_FORCE_SHIPFORM)
            {
                //ShipOneでデータだけ手打ちしてあるlinedetailから出撃位置を探してくる
                pos = m_my_player.m_line_manager.GetLinePos(m_cl_ship_data.sortie_line_type, m_forward);
                //各船の進行方向を加味してoffsetさせてしまう
                pos -= GetPartOffset(SHIP_PART_TYPE.Head);
            }
            else
            {
                //普通のバトルで展開済み座標を所得
                pos = m_my_player.InitPos();
                pos.x += m_ship_all_data.pos_x;
                pos.z += m_ship_all_data.pos_y;
            }

            //移動開始位置設定
            transform.position = pos;

            //ストップ位置のセットは必ず初期化
            m_stop_pos = pos;
        }
    }

    /* 出撃向き取得 */
    protected virtual void SetInitDir()
    {
        if (m_my_player != null)
        {
            float angle = m_my_player.InitDir();

            if (BtlFunc.IsEnemy(m_pl_idx))
            {
                angle += DEFFAULT_ENEMY_DIR;
            }
            SetRotation(angle);
        }
    }

    protected virtual void PlaySinkingSE()
    {
        SeManager.PlaySE("BTL_23");
    }

    /// <summary>
    /// A ship whose HP rate is above zero returns with its state still NONE, so ExecSinking calls
    /// this again next frame. At zero it picks a full-broken effect and animation, turns off the
    /// colliders and wake effects, calls Dead and then enters SINKING.
    /// </summary>
    protected virtual void PlaySinking()
    {
        float hp_rate = GetHPRate();
        BTL_CAM_MOT_ID cam_mot = BTL_CAM_MOT_ID.NONE; //再生するカメラアニメーションのID
        string ship_mot = String.Empty; //再生するアニメーション名
        if (hp_rate <= 0)
        {
            m_ship_broken_state = SHIP_BROKEN_STATE.COMPLETE_DESTRUCTION;
            PlayEffect(m_cl_ship_data.eff_full_broken, 0, m_model_ship.m_mdl.transform, 1f);
            cam_mot = BTL_CAM_MOT_ID.CAMERA_FULL_BROKEN;
            int full_broken_index = BtlFunc.BTL_RAND_I() % (FULL_BROKEN_ANIMATION.Length);
            ship_mot = FULL_BROKEN_ANIMATION[full_broken_index];
        }
        else
        {

            return;
        }

        //実行
        if (BtlMain.GetBtlMain().IsMotherShip(m_pl_idx, m_index))
        {
            BtlMain.GetBtlMain().m_btl_camera.SetCameraAnimation(cam_mot);
        }
        m_tap_collider.SetColliderEnabled(false);
        m_hit_collider.SetColliderEnabled(false);
        StopEffect(m_cl_level_data.eff_move_wake);
        StopEffect(m_cl_level_data.eff_stop_wake);
        if (m_model_ship.m_mdl.animation != null)
        {
            m_model_ship.m_mdl.animation.Play(ship_mot);
        }
        PlaySinkingSE();

        if (m_ship_broken_state == SHIP_BROKEN_STATE.COMPLETE_DESTRUCTION)
        {
            Dead();
        }
        m_sinking_state = SHIP_SINKING_STATE.SINKING;
    }

    /// <summary>
    /// Player ships are marked dead in the selector; an enemy mother ship instead destroys the mast
    /// in the game parameters. Listeners are notified before the target mark is cleared.
    /// </summary>
    protected virtual void Dead()
    {

        BtlUI.Instance.defeatInfo.SetDefeatTextShip(m_last_atk_object, this);
        if (BtlFunc.IsPlayer(m_pl_idx))
        {
            BtlUI.Instance.shipSelector.SetShipDead(m_index);
        }
        else if (m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MOTHER)
        {
            BtlMain.GetBtlMain().m_game_param.DestroyMast(m_pl_idx);
        }

        if(eventDead != null)
        {
            eventDead();
        }

        // 最後の船を倒した場合に送られるターゲットマーク消去
        BtlMain.GetBtlMain().m_sprite_manager.ResetConditionTargetMark(this.gameObject);
    }

    /// <summary>
    /// In NONE it starts sinking, in SINKING it waits for the animation to finish before stopping
    /// and hiding the ship, and in SINKED it does nothing.
    /// </summary>
    protected virtual void ExecSinking()
    {
        switch (m_sinking_state)
        {
            case SHIP_SINKING_STATE.NONE:
                PlaySinking();
                break;
            case SHIP_SINKING_STATE.SINKING:
                if (!IsPlaySinking())
                {
                    Stop();
                    gameObject.SetActive(false);
                    m_sinking_state = SHIP_SINKING_STATE.SINKED;
                }
                break;
            case SHIP_SINKING_STATE.SINKED:
                break;
        }
    }

    /// <summary>
    /// A damped spring pulls m_shake_now back to zero. Each frame the speed gains -now × stiffness
    /// × dt and loses speed × (1 - gensui) × dt, and now advances by speed × DEBUG_YURE_SPEED × dt.
    /// With gensui 0.9 the speed loses 10% of itself per unit of frame time.
    /// </summary>
    protected virtual void ExecShake()
    {
        m_shake_base_x = BtlDebugParam.DBGPRM.SHAKE_BANE_X / 100f;
        m_shake_base_z = BtlDebugParam.DBGPRM.SHAKE_BANE_Z / 100f;
        m_shake_gensui = BtlDebugParam.DBGPRM.SHAKE_GENSUI;
        float DEBUG_YURE_SPEED = BtlDebugParam.DBGPRM.DEBUG_YURE_SPEED;

        m_shake_speed.x += (0 - m_shake_now.x) * m_shake_base_x * GetFrameTime();
        m_shake_speed.z += (0 - m_shake_now.z) * m_shake_base_z * GetFrameTime();

        float gensui = 1 - m_shake_gensui;
        m_shake_speed.x -= m_shake_speed.x * gensui * GetFrameTime();
        m_shake_speed.z -= m_shake_speed.z * gensui * GetFrameTime();

        m_shake_now += m_shake_speed * DEBUG_YURE_SPEED * GetFrameTime();

        float rot_y = GetShipRotY();
        transform.rotation = Quaternion.Euler(m_shake_now.z, rot_y, -m_shake_now.x);

        //沈み方用
        m_sink_speed -= m_sink_speed * gensui * GetFrameTime();
    }

    /// <summary>
    /// The velocity is capped first, then multiplied by the static friction factor while stopped or
    /// the dynamic one while moving, once per physics step.
    /// </summary>
    protected virtual void ExecFriction()
    {
        LimitVelocity();

        if (rigidbody.velocity.sqrMagnitude > 0)
        {
            var ship_static_friction = IsStop() ? BtlDef.SHIP_STATIC_FRICTION : BtlDef.SHIP_DYNAMIC_FRICTION;
           
            rigidbody.velocity *= ship_static_friction;
        }
        if (rigidbody.angularVelocity.sqrMagnitude > 0)
        {
            var ship_static_friction_rot = IsStop() ? BtlDef.SHIP_STATIC_FRICTION_ROT : BtlDef.SHIP_DYNAMIC_FRICTION_ROT;
            rigidbody.angularVelocity *= ship_static_friction_rot;
        }
    }


    /// <summary>
    /// While moving, the controller steers toward its target; otherwise the ship is held at
    /// m_stop_pos.
    /// </summary>
    protected virtual void ExecMove()
    {
        if (IsMove())
        {
            //到着地点を計算して移動用delegate呼び出し
            m_ship_move.Exec();
        }
        else
        {
            KeepStopPos();
        }
    }

    /// <summary>
    /// Counts down in physics steps by GetFrameTime, and fires once when the timer crosses zero
    /// before clearing both fields.
    /// </summary>
    protected virtual void ExecAddVelocity()
    {
        if (m_reserve_add_v_timer > 0)
        {
            m_reserve_add_v_timer -= GetFrameTime();
            if (m_reserve_add_v_timer <= 0)
            {
                AddVelocity(m_reserve_add_v);
                m_reserve_add_v_timer = 0;
                m_reserve_add_v = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// An id of 0 means no effect. An effect that is already playing is not restarted, and the
    /// alpha is fixed at 1.
    /// </summary>
    protected void PlayEffect(int eff, float rot_y, Transform node_trans, float chara_scale)
    {
        if (eff == 0)
        {
            return;
        }
        if (m_eff_play_controller.IsEffectPlay(eff))
        {
            return;
        }
        float eff_alpha = 1;
        m_eff_play_controller.SetEffectPlay(eff, rot_y, node_trans, chara_scale, eff_alpha);
    }

    /// <summary>
    /// Ignored for id 0 or for effects that are not playing, so repeated calls do nothing.
    /// </summary>
    protected void StopEffect(int eff)
    {
        if (eff == 0)
        {
            return;
        }
        if (!m_eff_play_controller.IsEffectPlay(eff))
        {
            return;
        }
        m_eff_play_controller.EndEffectPlay(eff);
    }

    protected void PlayEffectAnimation(int eff, bool is_reverse)
    {
        if (eff == 0)
        {
            return;
        }
        m_eff_play_controller.PlayAnimation(eff, is_reverse);
    }

    /// <summary>
    /// Each stop marks the transport done, switches the wake effect, counts the stop and releases
    /// boarding AI on every ship of the PLAYER side, whichever side this ship is on.
    /// </summary>
    void RegistStopedEvent()
    {
        eventStoped += EndTransport;
        eventStoped += SwithWakeEffect;
        eventStoped += () => { m_stop_count++; };
        eventStoped += () => {
            foreach (Ship ship in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_ship_manager.Ships)
            {
                ship.SetBoardingAIStopOff();
            }
        };
    }

    /// <summary>
    /// Move types not listed here leave both delegates unassigned.
    /// </summary>
    void RegistMoveDelegate()
    {
        switch (m_cl_ship_data.move_type)
        {
            case SHIP_MOVE_TYPE.STRAIGHT:
                delgMoveReady = () => { };
                delgMove = MoveToDistance;
                break;
            case SHIP_MOVE_TYPE.NEAREST_SHIP:
                delgMoveReady = MoveReayToNearestShip;
                delgMove = MoveToNearestShip;
                break;
            case SHIP_MOVE_TYPE.STRAIGHT_TO_ANY_LINE:
                delgMoveReady = () => { };
                delgMove = (Vector3 dist) =>
                {
                    if (m_can_move_to_any_line)
                    {
                        MoveToAnyLine(m_cl_ship_data.move_to_line);
                    }
                    else
                    {
                        MoveToDistance(dist);
                    }
                };
                break;
        }
    }

    /// <summary>
    /// Above 80, the velocity is multiplied by 6400 over its squared magnitude; a speed of 100
    /// gives a factor of 0.64 and becomes 64. Angular velocity is scaled the same way.
    /// </summary>
    private void LimitVelocity()
    {
        //移動速度が制限を超えた際に警告を出す
        if (rigidbody.velocity.sqrMagnitude >= 80.0f * 80.0f)
        {
            BtlFunc.DEBUG_WARNING("船の移動が速度制限を超えてます." + rigidbody.velocity);
            float clam = 80.0f * 80.0f / rigidbody.velocity.sqrMagnitude;

            rigidbody.velocity = rigidbody.velocity * clam;
        }

        //回転速度が制限を超えた際に警告を出す
        if (rigidbody.angularVelocity.sqrMagnitude >= 80.0f * 80.0f)
        {
            BtlFunc.DEBUG_WARNING("船の回転速度が制限を超えてます." + rigidbody.angularVelocity);
            var raterot = 80.0f * 80.0f / rigidbody.angularVelocity.sqrMagnitude;
            rigidbody.angularVelocity = rigidbody.angularVelocity * raterot;
        }
    }

    /// <summary>
    /// Acts only when the ship is nearly still (speed at most about 0.32) and more than 5 units
    /// from m_stop_pos; it then accelerates toward that point at 5.
    /// </summary>
    void KeepStopPos()
    {
        if (rigidbody.velocity.sqrMagnitude <= 0.1f)
        {
            float add_power_set = 5;
            float stop_dist = 5;
            Vector3 add_force = Vector3.zero;
            add_force = m_stop_pos - GetShipPosition();
            if (add_force.sqrMagnitude > stop_dist * stop_dist)
            {
                m_ship_move.AddForce(add_force.normalized * add_power_set, ForceMode.Acceleration);
            }
        }
    }

    TargetGetData GetTargetGetData()
    {
        m_last_tgt_get_data.atk_type = ATK_TYPE.LONG;
        m_last_tgt_get_data.atk_move_type = BTL_MOVE_TYPE.SHIP_OBJ;
        m_last_tgt_get_data.search_type = SEARCH_TYPE.NEAREST;
        m_last_tgt_get_data.tgt_type = BTL_TGT_TYPE.ANY;
        m_last_tgt_get_data.tgt_any = true;
        m_last_tgt_get_data.find_type = OBJ_FIND_TYPE.ALL;

        m_last_tgt_get_data.search_range_out = -1;
        m_last_tgt_get_data.search_range_in = -1;
        m_last_tgt_get_data.search_h_max = 1000;
        m_last_tgt_get_data.search_h_min = -1000;

        m_last_tgt_get_data.deg = -1;
        m_last_tgt_get_data.my_rot_y = 0;

        return m_last_tgt_get_data;
    }

    /// <summary>
    /// Does nothing once sinking has begun. The wake effect matching the movement state is started,
    /// and each wake's animation flag is set so that exactly one of the two is true.
    /// </summary>
    void SwithWakeEffect()
    {
        if(m_sinking_state != SHIP_SINKING_STATE.NONE)
        {
            return;
        }

        bool start_move_waveeffect = false;
        bool start_brake_waveeffect = false;

        int move_wake_eff = m_cl_level_data.eff_move_wake;
        int stop_wake_eff = m_cl_level_data.eff_stop_wake;

        if (IsMove())
        {

            start_move_waveeffect = true;

            PlayEffect(move_wake_eff, 0, transform, 1);
        }
        else
        {
            start_brake_waveeffect = true;

            PlayEffect(stop_wake_eff, 0, transform, 1);
        }

        // 移動/停止時の波エフェクトをAnimator使って切り替える
        PlayEffectAnimation(move_wake_eff, start_move_waveeffect);
        PlayEffectAnimation(stop_wake_eff, start_brake_waveeffect);
    }

    /// <summary>
    /// Returns true as soon as any object carries a weapon, whether it is alive or not;
    /// HasAttackableShipObject checks liveness.
    /// </summary>
    bool HasWeapon()
    {
        foreach (ShipObject ship_obj in m_ship_object)
        {
            if (ship_obj.m_has_weapon)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only heroes whose recorded ship and player match this ship are switched to fighting.
    /// </summary>
    public void SetBoardingAIStopOff()
    {
        foreach (CharaHero hero in AssignHeroes.Values)
        {
            if (hero.m_ship_pl_idx == m_pl_idx && hero.m_ship_idx == m_index)
            {
                hero.SetFight();
            }
        }
    }

    /// <summary>
    /// Only defence-side ships counter; every live hero that accepts this attack type targets the
    /// attacker.
    /// </summary>
    public void SetDefenseCounter(BtlObject atk_object, ATK_TYPE atk_type)
    {
        if (m_ad_type != AD_TYPE.DEFENSE)
        {
            return;
        }

        foreach (CharaHero hero in AssignHeroes.Values)
        {
            if (hero.IsLive() && hero.IsCounter(atk_object, atk_type))
            {
                hero.m_tgt_object = atk_object;
            }
        }
    }

    /// <summary>
    /// Uses the same first live basic facility as SetSkillAttack and returns null if there is none.
    /// </summary>
    public ShipObjectWeaponSkill GetShipObjectWeaponSkill(int ship_skill_attack_idx)
    {
        for (int i = 0; i < GetShipObjectCount(); i++)
        {
            ShipObject current_ship_obj = m_ship_object[i];
            if (!current_ship_obj)
            {
                continue;
            }
            if (!current_ship_obj.IsLive())
            {
                continue;
            }
            if (!current_ship_obj.IsBasicFacility)
            {
                continue;
            }

            return current_ship_obj.GetShipObjectWeaponSkill(ship_skill_attack_idx);
        }
        return null;
    }

    /// <summary>
    /// This and the two methods below select the first live basic facility in object order; they
    /// differ only in what they return.
    /// </summary>
    public ShipObject GetBasicFacility()
    {
        foreach (ShipObject ship_obj in m_ship_object)
        {
            if (!ship_obj.IsLive())
            {
                continue;
            }
            if (!ship_obj.IsBasicFacility)
            {
                continue;
            }
            return ship_obj;
        }
        return null;
    }

    public BtlObject GetIsBasicFacilityTarget()
    {
        foreach (ShipObject ship_obj in m_ship_object)
        {
            if (!ship_obj.IsLive())
            {
                continue;
            }
            if (!ship_obj.IsBasicFacility)
            {
                continue;
            }
            return ship_obj.GetTargetObject();
        }
        return null;
    }

    public BtlObject GetBasicFacilityObject()
    {
        foreach (ShipObject ship_obj in m_ship_object)
        {
            if (!ship_obj.IsLive())
            {
                continue;
            }
            if (!ship_obj.IsBasicFacility)
            {
                continue;
            }
            return ship_obj;
        }
        return null;
    }

    /// <summary>
    /// Notifies death listeners without Dead's UI and mast handling, then tells each live non-null
    /// object that the enemy gave up.
    /// </summary>
    public void SetEnemyGiveup()
    {
        if( eventDead != null)
        {
            eventDead();
        }
        ShipObject[] objs = GetShipObject();
        foreach (ShipObject obj in objs)
        {
            if (obj == null)
            {
                continue;
            }
            if (!obj.IsLive())
            {
                continue;
            }
            obj.SetEnemyGiveup();
        }
    }
}
