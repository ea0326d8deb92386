/*
 * Plays a monster as a Ship subtype. Motion is driven by a legacy Animation found under the
 * model's "root" child. The monster starts in its intro, then walks or idles with the ship's
 * movement, and queued follow-up motions play once the current clip ends. Attacks cycle through
 * the weapon ids of MonsterAttackPatternData, loaded by ship id. A special weapon replaces the
 * regular one whenever the sp timer runs out. ExecAttack waits for SetAttackReady before picking
 * again. Sinking runs once after death: colliders are disabled, effects are stopped, and the death
 * clip plays.
 */
using UnityEngine;

public class Monster : Ship
{
    /// <summary>
    /// Used below as the cross-fade length in SetAnimationPlay, 0.2.
    /// </summary>
    private const float DAMAGE_MOTION_HP_RATE = 0.2f;
    
    public const string MOT_NAME_IDLE = "idle";
    private const string MOT_NAME_DEATH = "death";
    private const string MOT_NAME_SKILL_ATTACK1 = "skill_attack1";
    private const string MOT_NAME_DAMAGE = "damage";
    private const string MOT_NAME_WALK = "walk";
    private const string MOT_NAME_INTRO = "intro";
    
    [SerializeField]
    private Animation m_anim;
    /// <summary>
    /// Name of the clip last started; SetAnimation compares requests against it, so a request for
    /// the same clip does not restart playback.
    /// </summary>
    [SerializeField]
    private string m_play_anim_name;
    [SerializeField]
    private MonsterAttackPatternData m_attack_pattern_data;
    [SerializeField]
    private int m_attack_pattern_no;
    /// <summary>
    /// Set to false when a weapon is handed out and set to true only by SetAttackReady.
    /// </summary>
    [SerializeField]
    private bool m_is_attack_ready;
    /// <summary>
    /// Counts down every attack update; when it reaches zero or below, the next weapon pick uses
    /// sp_weapon_id.
    /// </summary>
    [SerializeField]
    private float m_sp_timer;
    private float m_intro_se_time = 0.0f;
    [SerializeField]
    private string m_motion_id;
    /// <summary>
    /// Motion queued to start once nothing is playing; an empty string means none is queued.
    /// </summary>
    [SerializeField]
    private string m_next_motion_id;
    [SerializeField]
    private bool m_cross_fade;

    public float m_radius = 40.0f;

    // ロード
    public override void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data)
    {
        base.Load(my_player, en_player, ship_id, pl_idx, idx, ship_all_data);
        
        // Runs after base.Load because it reads m_model_ship, which must hold a loaded model.
        LoadAnimation();

        m_attack_pattern_data = DataTableManager.GetData<MonsterAttackPatternData>(ship_id);
    }

    // ShipObjectロード
	protected override ShipObject LoadShipObjectBasic(GameObject add_obj)
    {
        return add_obj.AddComponent<ShipObjectMonster>();
    }

    // ShipObjectロード
    protected override ShipObject LoadShipObjectAdd(GameObject add_obj)
    {
        return add_obj.AddComponent<ShipObjectMonster>();
    }

    // node取得
    public Transform GetNodeTransform(BTL_NODE node)
    {
        // IK対象はhip
        if (node == BTL_NODE.KOSI)
        {
            // The hip node "j_kosi" is looked up by name here instead of through the model's node
            // table.
            foreach (Transform trans in m_all_node_trans)
            {
                if (trans.name == "j_kosi")
                {
                    return trans;
                }
            }
        }
        
        return m_model_ship.GetNodeTransform(node);
    }

    // 移動・プレイヤー行動
    public override void Exec()
    {
        base.Exec();
        // While the intro clip plays, only the intro sound timer runs; motion switching and
        // attacks wait until the intro ends.
        if (IsPlayingIntro())
        {
            ExecIntro();
        }
        else
        {
            ExecMotion();
            ExecAttack();
        }
    }

    // 初期化（船）
    public override void Init()
    {
        base.Init();
        m_motion_id = MOT_NAME_INTRO;
        m_next_motion_id = string.Empty;
        ChangeMotion(m_motion_id, false);
        m_attack_pattern_no = 0;
        m_is_attack_ready = true;
        if (m_attack_pattern_data != null)
        {
            // Both timers come from the pattern data through ChangeFrame2Sec with the Excel frame
            // rate; without pattern data they keep their previous values.
            m_sp_timer = BtlFunc.ChangeFrame2Sec(m_attack_pattern_data.sp_time, BtlDef.EXCEL_FRAME_RATE);
            m_intro_se_time = BtlFunc.ChangeFrame2Sec(m_attack_pattern_data.intro_se_time, BtlDef.EXCEL_FRAME_RATE);
        }
        PlayWakeEffect();
    }

    // マテリアル読み込み
    protected override void LoadMaterial()
    {
    }
    
    // マテリアル変更
    public override void ChangeMaterial(bool is_over)
    {
    }
    
    // モンスターか
    public override bool IsMonster()
    {
        return true;
    }

    // 撃沈演出中か
    public override bool IsPlaySinking()
    {
        if (m_sinking_state == SHIP_SINKING_STATE.NONE)
        {
            return false;
        }

        if (m_sinking_state == SHIP_SINKING_STATE.SINKING)
        {
            return true;
        }

        // In the SINKED state the monster counts as sinking only while a clip is still playing.
        return IsPlayAnimation();
    }

    // イントロ中か
    public override bool IsPlayingIntro()
    {
        return m_anim.IsPlaying(MOT_NAME_INTRO);
    }

    // イントロ終了
    public override void EndIntro()
    {
        ChangeMotion(MOT_NAME_IDLE, true);
    }

    // 撃沈演出の実行処理
    protected override void ExecSinking()
    {
        switch (m_sinking_state)
        {
            case SHIP_SINKING_STATE.NONE:
                // PlaySinking sets the state to SINKING once the monster is dead, so this call
                // runs the death sequence only once.
                PlaySinking();
                break;
            
            case SHIP_SINKING_STATE.SINKING:
                break;
            
            case SHIP_SINKING_STATE.SINKED:
                break;
        }
    }

    // ShipObject共通の当たり判定を追加
    protected override void AddShipTapCollider()
    {
        var tap_object = new GameObject("monster_tap_col");
        tap_object.transform.parent = m_model_ship.m_mdl.transform;
        tap_object.transform.localPosition = Vector3.zero;
        m_tap_collider = tap_object.AddComponent<MonsterTapParentCollider>();
        m_tap_collider.SetOwner(this);
        m_tap_collider.CreateCollider(GetCenterPos());
        // The tap collider starts disabled.
        m_tap_collider.SetColliderEnabled(false);
    }
    
    // ShipObjectの初期位置
    protected override void SetInitPos()
    {
        if (m_my_player != null)
        {
            var pos = Vector3.zero;
            pos = m_my_player.InitPos();
            // The data's pos_y is an offset on the ground plane and goes to z; a player position
            // of (100,0,50) with offsets 10 and 20 gives (110,0,70).
            pos.x += m_ship_all_data.pos_x;
            pos.z += m_ship_all_data.pos_y;
            transform.position = pos;
            m_stop_pos = pos;
        }
    }

    // 中心位置取得
    protected override Vector3 GetCenterPos()
    {
        foreach (Transform trans in m_all_node_trans)
        {
            if (trans.name == "j_kosi")
            {
                return trans.position;
            }
        }

        return transform.position;
    }

    // 撃沈演出
    protected override void PlaySinking()
    {
        if (IsLive())
        {
            // Nothing happens while alive, so ExecSinking may call this every frame until death.
            return;
        }

        // 当たり判定を消す
        m_tap_collider.SetColliderEnabled(false);
        m_hit_collider.SetColliderEnabled(false);

        // 波エフェクト停止
        StopEffect(m_cl_level_data.eff_move_wake);
        StopEffect(m_cl_level_data.eff_stop_wake);

        // 撃沈アニメーション
        ChangeMotion(MOT_NAME_DEATH, true);
        // Clearing the queue keeps ExecMotion from replacing the death clip once it finishes.
        SetNextMotion(string.Empty);

        // 撃沈SE
        PlaySinkingSE();

        // 撃沈エフェクト
        PlayEffect(m_cl_ship_data.eff_full_broken, 0.0f, m_model_ship.m_mdl.transform, 1.0f);

        foreach (var obj in GetShipObject())
        {
            BtlMain.GetBtlMain().m_fly_manager.CancelWaitFlyObject(obj);
            obj.EndEffectPlayAll();
        }

        Dead();

        m_sinking_state = SHIP_SINKING_STATE.SINKING;
    }

    // 振動（ダミー）
    protected override void ExecShake()
    {
    }

    // モーションの制御
    public void ExecMotion()
    {
        MoveMotion();

        // Queued motions start only after the current clip ends; a dead monster stops its
        // animation instead.
        if (!IsPlayAnimation())
        {
            if(!IsLive())
            {
                m_anim.Stop();
            }
            else
            {
                if (m_next_motion_id != string.Empty && m_motion_id != m_next_motion_id)
                {
                    ChangeMotion(m_next_motion_id, m_cross_fade);
                    m_next_motion_id = string.Empty;
                }
            }
        }
    }

    // モーション切り替え
    public void ChangeMotion(string motion_id, bool cross_fade)
    {
        SetAnimation(motion_id, cross_fade);
        m_motion_id = string.Empty;
    }

    // 経過時間取得
    public float GetMotionTimer()
    {
        if (IsPlayAnimation())
        {
            // Playback time of the current clip state; 0 is returned when nothing plays.
            return m_anim[m_play_anim_name].time;
        }
        
        return 0;
    }

    // アニメーション読み込み
    private void LoadAnimation()
    {
        // The monster's Animation component sits on the child named "root" of the model, not on
        // the model itself.
        m_anim = m_model_ship.m_mdl.transform.FindChild("root").animation;
    }

    // アニメーション再生中か
    private bool IsPlayAnimation()
    {
        if (m_anim == null)
        {
            return false;
        }

        return m_anim.isPlaying;
    }

    // 航跡エフェクト再生
    private void PlayWakeEffect()
    {
        var move_effect = m_cl_level_data.eff_move_wake;
        var stop_effect = m_cl_level_data.eff_stop_wake;

        // 一旦停止
        StopEffect(move_effect);
        StopEffect(stop_effect);
    }
    
    // ダメージモーション再生
    public void SetDamageMotion(BtlObject atk_object)
    {
        // Only cannon hits play the damage motion, and idle is queued with a cross fade to follow
        // it.
        if (atk_object is ShipCannon)
        {
            ChangeMotion(MOT_NAME_DAMAGE, false);
            SetNextMotion(MOT_NAME_IDLE, true);

            foreach (var obj in GetShipObject())
            {
                BtlMain.GetBtlMain().m_fly_manager.CancelWaitFlyObject(obj);
                obj.EndEffectPlayAll();
            }
        }
    }

    // アニメーション登録
    private void SetAnimation(string motion_id, bool cross_fade)
    {
        m_motion_id = motion_id;
        // If the requested clip is already the current one, playback is not restarted.
        if (m_motion_id != m_play_anim_name)
        {
            m_play_anim_name = m_motion_id;
            SetAnimationPlay(cross_fade);
        }
    }

    // アニメーションを制御する
    private void SetAnimationPlay(bool cross_fade)
    {
        // A missing clip is reported and nothing is played, but m_play_anim_name already holds the
        // requested name.
        if (m_anim.GetClip(m_play_anim_name) == null)
        {
            BtlFunc.DEBUG_WARNING("そのアニメーションはありません。" + m_play_anim_name);
            BtlFunc.DEBUG_BREAK();
        }
        else
        {
            if (cross_fade)
            {
                m_anim.CrossFade(m_play_anim_name, DAMAGE_MOTION_HP_RATE);
            }
            else
            {
                m_anim.Play(m_play_anim_name);
            }
        }
    }

    // 次のアニメーションを登録する
    public void SetNextMotion(string motion_id, bool cross_fade = false)
    {
        // A request equal to m_motion_id is ignored, so the queue keeps its previous entry.
        if (motion_id != m_motion_id)
        {
            m_next_motion_id = motion_id;
            m_cross_fade = cross_fade;
        }
    }

    // モンスターHPの割合を取得する
    private float GetMonsterHPRate()
    {
        int max_hp = CalcMaxHP();
        int current_hp = 0;

        for (int ship_obj_idx = 0; ship_obj_idx < GetShipObjectCount(); ship_obj_idx++)
        {
            ShipObject ship_obj = m_ship_object[ship_obj_idx];
            // Only live parts whose data has no_hp equal to 0 count toward current HP.
            if (ship_obj && ship_obj.IsLive() && ship_obj.m_cl_ship_obj_data.no_hp == 0)
            {
                current_hp += ship_obj.m_param.hp;
            }
        }

        // With 300 of 1000 HP left this gives 0.3; the division is in float, so a max of 0 yields
        // infinity or NaN instead of throwing.
        float rate = (float)(current_hp) / (float)(max_hp);
        
        return rate;
    }

    // イントロ中
    private void ExecIntro()
    {
        // The sound plays only once, on the frame where the remaining time first drops to zero or
        // below.
        if (m_intro_se_time > 0.0f)
        {
            m_intro_se_time -= BtlFunc.GetFrameTime();
            if (m_intro_se_time <= 0.0f)
            {
                SeManager.PlaySE(m_attack_pattern_data.intro_se_id);
            }
        }
    }

    // 攻撃（実験中）
    private void ExecAttack()
    {
        if (m_attack_pattern_data == null)
        {
            return;
        }
      
        // The special-attack timer keeps running even while no attack is ready.
        m_sp_timer -= BtlFunc.GetFrameTime();
        
        if (m_is_attack_ready)
        {
            var weapon_id = GetNextMonsterAttackWeapon(m_attack_pattern_no);
            
            if (weapon_id > 0)
            {
                m_is_attack_ready = false;
                ++m_attack_pattern_no;
                // The pattern index wraps at the array length; with weapon ids [5,7,0] the picks
                // are 5, 7, then index 2 holds 0, so the pick resets to index 0 and returns 5,
                // leaving the index at 1.
                if (m_attack_pattern_no >= m_attack_pattern_data.weapon_id.Length)
                {
                    m_attack_pattern_no = 0;
                }
            
                foreach (var obj in GetShipObject())
                {
                    // The chosen weapon is sent to every ShipObjectMonster part of this ship.
                    if (obj is ShipObjectMonster)
                    {
                        ShipObjectMonster monster_obj = (ShipObjectMonster)obj;
                        if (monster_obj != null)
                        {
                            monster_obj.SetAttackMonsterWeapon(weapon_id);
                        }
                    }
                }
            }
        }
    }

    // MonsterAttackPatternDataから次の攻撃武器IDを取得。
    private int GetNextMonsterAttackWeapon(int attack_pattern_no)
    {
        var weapon_id = m_attack_pattern_data.weapon_id[attack_pattern_no];

        // A non-positive entry marks the end of the used pattern, so selection restarts from the
        // first entry.
        if (weapon_id <= 0)
        {
            m_attack_pattern_no = 0;
            weapon_id = GetNextMonsterAttackWeapon(m_attack_pattern_no);
        }

        // 特技
        if (m_sp_timer <= 0)
        {
            m_sp_timer = BtlFunc.ChangeFrame2Sec(m_attack_pattern_data.sp_time, BtlDef.EXCEL_FRAME_RATE);
            weapon_id = m_attack_pattern_data.sp_weapon_id;
        }

        return weapon_id;
    }

    public void SetAttackReady()
    {
        m_is_attack_ready = true;
    }

    protected override void PlaySinkingSE()
    {
        SeManager.PlaySE("BTL_45");
    }

    private void MoveMotion()
    {
        // Walking and idle switch only from each other, so other motions such as damage or death
        // are not interrupted here.
        if (m_ship_move.IsMove)
        {
            if(m_play_anim_name == MOT_NAME_IDLE)
            {
                ChangeMotion(MOT_NAME_WALK, true);
                SetNextMotion(MOT_NAME_WALK);
            }
        }
        else
        {
            if(m_play_anim_name == MOT_NAME_WALK)
            {
                ChangeMotion(MOT_NAME_IDLE, true);
            }
        }
    }
}
