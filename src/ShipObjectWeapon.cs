/*
 * Drives one weapon mounted on a ship object. Load reads the weapon and attack tables by
 * m_weapon_id, Init resets the timers and picks the shot strategy, and Exec runs every frame while
 * the ship's AI is not stopped. ExecAttack counts m_attack_timer down, then either fires queued
 * passive-skill shots or calls AttackShot, which runs the chosen find step and then the chosen
 * attack step. Attack steps compute a target angle and hand a shot closure to WeaponRotation,
 * which turns the muzzle through ChangeMuzzleDirection. A shot spawns fly objects or tests a
 * direct hit, plays motion, effects and sound, and SetAttacked restarts the interval; cannoneer
 * heroes, where present, shorten that interval and play a motion as it runs out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LinqWrapper;

public class ShipObjectWeapon : ShipObjectComponent {
    public ShipObjectWeapon() {
        return;
    }
    /// <summary>
    /// Must be called before Load, which looks the weapon up by this ID and calls DEBUG_BREAK when
    /// it is zero or negative.
    /// </summary>
    public void SetWeaponID(int weapon_id) {
        m_weapon_id = weapon_id;
    }
    public override void Load() {
        base.Load();

        // The passive-shot lists and the reusable search data are created here, so AddPassiveShot
        // and GetTargetGetData need Load to have run first.
        m_eventPassiveShot = new List<Action>();
        m_passive_shot_idx = new List<int>();
        m_last_tgt_get_data = new TargetGetData();

        if (m_weapon_id <= 0) {
            BtlFunc.DEBUG_BREAK();
        }
        m_wepn_data = DataTableManager.GetData<ShipObjectWeaponData>(m_weapon_id);
        // An attack ID of 0 means the weapon has no attack: m_atk_data stays null, ExecAttack does
        // nothing and ObjectDestroy skips StopEffect.
        if (m_wepn_data.attack != 0) {
            m_atk_data = DataTableManager.GetData<AttackData>(m_wepn_data.attack);
            m_fly_atk = IsFlyAttack(m_atk_data);
            // Fly attacks are registered with the fly manager for this player index up front; this
            // is skipped when no battle main exists.
            if (m_fly_atk && BtlMain.GetBtlMain() != null) {
                BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(m_atk_data, m_pl_idx);
            }
        }

        // Init calls the rotation helper's Init and SetupAttackShot reads m_fly_atk, so Load has
        // to run before Init.
        m_weapon_rotaion = new WeaponRotation(ChangeMuzzleDirection, GetWeaponRotationFrameTime());
    }

    public override void Init(int ship_idx)
    {
        // Starting at 1 second delays the first shot; a target mark index of -1 means no mark is
        // held.
        m_attack_timer = 1.0f;
        m_find_timer = 0.0f;
        m_attack_target = null;
        m_tm_idx = -1;
        m_old_tgt_obj = null;
        m_cannoneer_mot_flag = false;
        m_atk_mot_flg = true;

        m_ship_obj.m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();

        hero_cannon_atk_spd_coefficient = BaseDataManager.GetDefineData(DefineDataType.HERO_CANNON_ATK_SPD_COEFFICIENT);

        // Cannoneer motion starts once m_attack_timer falls below this value: 0.75 s minus the
        // muzzle turn time, so a weapon that cannot turn (0 frames) starts it 0.75 s before the
        // shot.
        m_cannoer_motion_time = CANNONEER_MOT_TIME_BASE - BtlFunc.ChangeFrame2Sec(GetWeaponRotationFrameTime(), BtlDef.EXCEL_FRAME_RATE);

        m_weapon_rotaion.Init();

        // Chooses the find, attack and angle delegates once per Init from m_fly_atk and
        // m_wepn_data, which Load sets.
        SetupAttackShot();
    }

    public override void Exec()
    {
        // Nothing runs while the ship's AI is stopped, the muzzle turn included.
        if (!m_ship_obj.IsNotAiStop()) {
            return;
        }

        BtlFunc.PROFILE_START("SHIP OBJECT WEAPON ATTACK", BtlFunc.PROFILE_LV_DETAIL);

        // ExecAttack may call Ready on the rotation helper before ExecWeaponRotation advances it
        // in the same frame.
        ExecAttack();

        ExecWeaponRotation();

        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
    } 

    public override void ObjectDestroy()
    {
        // Releases a held target mark and ends any attack effects still playing when the object is
        // destroyed.
        if (m_tm_idx != -1) {
            BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(m_tm_idx);
            m_tm_idx = -1;
        }
        if (m_atk_data != null) {
            StopEffect();
        }
    }

    public override bool ExistTarget()
    {
        // A live target counts only if the weapon may shoot moving ships, or the target is not on
        // a ship (either index -1), or its ship is standing still.
        if (m_attack_target != null && m_attack_target.IsLive()) {
            if (GetAtkMovingShip() == false && m_attack_target.m_ship_pl_idx > -1 && m_attack_target.m_ship_idx > -1) {
                Ship tgt_ship = BtlMain.GetBtlMain().GetShip(m_attack_target.m_ship_pl_idx, m_attack_target.m_ship_idx);
                if (tgt_ship.IsMove()) {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    private BTL_TGT_TYPE GetTargetType()
    {
        BTL_TGT_TYPE tgt_type;
        // A forced target type on the ship object overrides the weapon's table value unless it is
        // NONE.
        if (m_ship_obj.m_force_tgt_type == BTL_TGT_TYPE.NONE) {
            tgt_type = m_wepn_data.tgt_type;
        } else {
            tgt_type = m_ship_obj.m_force_tgt_type;
        }
        return tgt_type;
    }

    /// <summary>
    /// Refills the fields of m_last_tgt_get_data on every call and returns it; the outer range is
    /// GetAttackRange, already scaled by the ship's range rate.
    /// </summary>
    public TargetGetData GetTargetGetData(bool use_fly_data_range = false)
    {
        m_last_tgt_get_data.atk_type = m_ship_obj.GetAttackType();
        m_last_tgt_get_data.atk_move_type = BTL_MOVE_TYPE.SHIP_OBJ;
        m_last_tgt_get_data.search_type = m_wepn_data.search_type;
        m_last_tgt_get_data.tgt_type = GetTargetType();
        m_last_tgt_get_data.tgt_any = m_wepn_data.tgt_any;
        m_last_tgt_get_data.find_type = m_wepn_data.find_type;
        m_last_tgt_get_data.find_color_type = ColorTypeDef.ALL;
        m_last_tgt_get_data.search_range_out = GetAttackRange();
        m_last_tgt_get_data.search_range_in = m_wepn_data.search_range_in;
        m_last_tgt_get_data.search_h_max = m_wepn_data.search_range_height;
        m_last_tgt_get_data.search_h_min = m_wepn_data.search_range_low;
        m_last_tgt_get_data.deg = m_wepn_data.attack_kaku;
        m_last_tgt_get_data.my_rot_y = GetRotY();

        // With fly ranges requested, the outer range becomes the largest result of GetFlyRange
        // over the non-zero fly slots (slots giving 12 and 18 yield 18), while the heights pass
        // through GetFlyRange slot by slot, each starting from the previous slot's result.
        if (use_fly_data_range == true && m_fly_atk == true) {
            float search_range_out_max = 0.0f;
            for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++) {
                if (m_atk_data.fly[i] != 0) {
                    AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(m_atk_data.fly[i]);
                    float search_range_out = GetAttackRange();
                    float search_h_min = m_last_tgt_get_data.search_h_min;
                    float search_h_max = m_last_tgt_get_data.search_h_max;
                    BtlObject.GetFlyRange(ref search_range_out, ref search_h_min, ref search_h_max, fly_data);

                    if (search_range_out > search_range_out_max) {
                        search_range_out_max = search_range_out;
                    }

                    m_last_tgt_get_data.search_h_min = search_h_min;
                    m_last_tgt_get_data.search_h_max = search_h_max;
                }
            }
            m_last_tgt_get_data.search_range_out = search_range_out_max;
        }

        return m_last_tgt_get_data;
    }

    public override BtlObject FindTarget()
    {
        Vector3 pos = m_ship_obj.GetPosition();

        // Which players to search is derived from this weapon's player index and its effective
        // target type.
        int find_target_num = BtlFunc.GetFindTargetPlayerIdx(m_pl_idx, GetTargetType());

        TargetGetData get_data = GetTargetGetData(true);

        BtlObject tgt_obj = BtlTargetSearch.GetDistAngleBtlObject(find_target_num, m_ship_obj, pos, get_data);

        return tgt_obj;
    }

    public void ShowAttackRange()
    {
        // Only weapons that search for targets show a circle; its radius is the fly-adjusted
        // search range multiplied by the ship's range rate.
        if (m_wepn_data.use_find_tgt == true) {

            float rate = m_ship_obj.GetAttackRangeRate();

            TargetGetData tgt_get_data = GetTargetGetData(true);

            float search_range_out = tgt_get_data.search_range_out * rate;

            AttackRangePool.ShowAttackRangeCircle(m_ship_obj.m_ship_idx, this.transform.position, search_range_out, m_wepn_data.search_range_in);
        }
    }

    /// <summary>
    /// Returns the interval in seconds between shots: attack_frame scaled by the first assigned
    /// cannoneer's speed when that hero is alive. For example, param 0.25 gives rate 1 / 1.25 =
    /// 0.8, so 60 frames become 48; the frame count is truncated to int before conversion.
    /// </summary>
    public float GetAttackTime()
    {
        float mag = BtlDef.SIM_PARAM_CHANGE_RATE;

        float frame_time = 1.0f;

        CharaHero[] cannoneers = GetCannoneers();
        if (cannoneers != null ) {
            CharaHero cannoneer = cannoneers[0];
            if (cannoneer.IsLive() == true) {
                float param = cannoneer.m_param.ship_atk_speed * cannoneer.m_passive_param.add_ship_atk_spd_rate * mag * hero_cannon_atk_spd_coefficient;
                float rate = 1.0f / (1.0f + param);
                frame_time *= rate;
            }
        }

        float frame = m_wepn_data.attack_frame * frame_time;

        return BtlFunc.ChangeFrame2Sec((int)frame, BtlDef.EXCEL_FRAME_RATE);
    }

    /// <summary>
    /// Returns the table's outer range scaled by the ship's attack range rate; the skill weapon
    /// overrides this.
    /// </summary>
    public virtual float GetAttackRange()
    {
        float rate = m_ship_obj.GetAttackRangeRate();
        return m_wepn_data.search_range_out * rate;
    }

    public virtual bool IsCannonRotYTarget()
    {
        return true;
    }

    public virtual bool IsFlyObjectRotYTarget()
    {
        return false;
    }

    public void AttackShot()
    {
        // While the rotation helper reports it is in use, no new search or shot starts.
        if (m_weapon_rotaion.IsUsing()) {
            return;
        }

        // Weapons not allowed to fire while their ship moves skip the whole shot, the target
        // search included.
        if (GetAtkDuringMoving() == false && m_ship_obj.m_owner.IsMove() == true) {
            return;
        }

        m_AttackShot_Find();

        m_AttackShot_Attack();
    }

    public virtual float GetMotionTimer()
    {
        return 0.0f;
    }

    /// <summary>
    /// Passes the table's yure value to SetVeloShakePosPow and its osi value to SetOsiPow at 180 +
    /// atk_rot_y, the angle opposite the shot. It then restarts the interval from GetAttackTime and
    /// re-arms the cannoneer motion for the next cycle.
    /// </summary>
    public virtual void SetAttacked(float atk_rot_y)
    {
        Ship ship = m_ship_obj.getShipObject();

        ship.SetVeloShakePosPow(m_ship_obj.GetPosition(), m_wepn_data.yure);
        ship.SetOsiPow(180.0f + atk_rot_y, m_wepn_data.osi);
        m_attack_timer = GetAttackTime();
        m_cannoneer_mot_flag = false;
    }

    public virtual void SetAttackMotion()
    {
        m_ship_obj.SetAnimation(m_wepn_data.atk_motion);
    }

    /// <summary>
    /// Once the timer has run out, queued passive shots take priority. Each queued index that names
    /// a registered non-null action fires it and restarts the timer, the queue is cleared, and the
    /// normal AttackShot and ShotEnd are skipped that frame.
    /// </summary>
    public virtual void ExecAttack()
    {
        if (m_wepn_data.attack != 0) {
            if (IsAttackReadyOK() == true) {
                if (0 < m_passive_shot_idx.Count) {
                    for (int i = 0; i < m_passive_shot_idx.Count; i++) {
                        int psv_shot_idx = m_passive_shot_idx[i];
                        if (m_eventPassiveShot.Count > psv_shot_idx && m_eventPassiveShot[psv_shot_idx] != null) {
                            m_eventPassiveShot[psv_shot_idx]();
                            m_attack_timer = GetAttackTime();
                        }
                    }
                    m_passive_shot_idx.Clear();
                } else {
                    AttackShot();
                    ShotEnd();
                }
            }
        }
    }

    protected virtual void ExecWeaponRotation()
    {
        m_weapon_rotaion.Exec();
    }

    /// <summary>
    /// Muzzle turn time in frames: 0 for objects whose turn type is NONE, otherwise 15.
    /// </summary>
    protected virtual int GetWeaponRotationFrameTime()
    {
        if (m_ship_obj.m_cl_ship_obj_data.ship_obj_turn_type == SHIP_OBJ_TURN_TYPE.NONE) {
            return 0;
        }
        return 15;
    }

    protected void ChangeMuzzleDirection(float rot_y)
    {
        m_ship_obj.ChangeMuzzleDirection(rot_y);
    }

    /// <summary>
    /// Facing used for angle checks: the object's own yaw for ALL, the head model's yaw for HEAD (0
    /// without a head), and 0 for any other turn type.
    /// </summary>
    protected float GetRotY()
    {
        float rot_y = 0.0f;

        switch (m_ship_obj_data.ship_obj_turn_type) {
        case SHIP_OBJ_TURN_TYPE.ALL:
            rot_y = this.transform.rotation.eulerAngles.y;
            break;
        case SHIP_OBJ_TURN_TYPE.HEAD:
            if (m_ship_obj.m_model_base_head != null) {
                rot_y = m_ship_obj.m_model_base_head.transform.rotation.eulerAngles.y;
            }
            break;
        default:
            break;
        }

        return rot_y;
    }

    /// <summary>
    /// True when any fly slot of the attack is non-zero.
    /// </summary>
    private bool IsFlyAttack(AttackData attack_data)
    {
        for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++) {
            if (attack_data.fly[i] != 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks the target against the weapon's own range and angle, combined with the fly-adjusted
    /// heights.
    /// </summary>
    protected virtual bool IsInsideOfRange(BtlObject tgt_obj)
    {
        TargetGetData get_data = GetTargetGetData(true);
        return BtlFunc.IsInsideOfRange(m_ship_obj.GetPosition(), tgt_obj.GetPosition(), GetAttackRange(), get_data.search_range_in, get_data.search_h_max, get_data.search_h_min, m_wepn_data.attack_kaku, GetRotY());
    }

    /// <summary>
    /// For each non-zero fly slot, searches targets inside that slot's fly range. With none found
    /// it launches one untargeted fly object along rot_y; otherwise it launches one per found
    /// target, aimed at that target when IsFlyObjectRotYTarget allows. Only the first fly index of
    /// the shot is kept.
    /// </summary>
    private void SetFlyObject(Vector3 pos, float rot_y)
    {
        for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++) {
            if (m_atk_data.fly[i] != 0) {
                AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(m_atk_data.fly[i]);

                // Range and heights are recomputed from the unadjusted search data for each slot,
                // so one slot's fly range does not carry into the next.
                TargetGetData tgt_get_data = GetTargetGetData(false);

                float search_range_out = GetAttackRange();
                float search_h_min = tgt_get_data.search_h_min;
                float search_h_max = tgt_get_data.search_h_max;
                BtlObject.GetFlyRange(ref search_range_out, ref search_h_min, ref search_h_max, fly_data);

                tgt_get_data.search_range_out = search_range_out;
                tgt_get_data.search_h_min = search_h_min;
                tgt_get_data.search_h_max = search_h_max;

                BtlObject[] find_tgts = BtlTargetSearch.GetFlyTargetObject(fly_data, m_ship_obj, m_ship_obj.GetPosition(), tgt_get_data, m_attack_target);
                int target_num = BtlFunc.CalcTargetObjectCount(find_tgts);

                if (target_num <= 0) {
                    int fly_idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_pl_idx, m_ship_obj, m_wepn_data.attack, m_atk_data.fly[i], pos, rot_y, m_ship_obj.IsNoTimeStop(), null, null, Vector3.zero, Vector3.zero, 0.0f);
                    SetFirstFlyIdx(fly_idx);
                } else {
                    for (int j = 0; j < find_tgts.Length; j++) {
                        if (find_tgts[j] == null) {
                            continue;
                        }

                        if (IsFlyObjectRotYTarget()) {
                            rot_y = BtlFunc.CalcTargetDeg(m_ship_obj.GetPosition(), find_tgts[j].GetPosition());
                        }

                        int fly_idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_pl_idx, m_ship_obj, m_wepn_data.attack, m_atk_data.fly[i], pos, rot_y, m_ship_obj.IsNoTimeStop(), find_tgts[j], null, Vector3.zero, Vector3.zero, 0.0f);
                        SetFirstFlyIdx(fly_idx);
                    } 
                }
            }
        }
    }

    /// <summary>
    /// Searches the same way as SetFlyObject and returns the angle to the first non-null target of
    /// the first slot that finds any; with no targets the given rot_y comes back unchanged.
    /// </summary>
    private float CalcFlyRotY(Vector3 pos, float rot_y)
    {
        for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++) {
            if (m_atk_data.fly[i] != 0) {
                AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(m_atk_data.fly[i]);

                TargetGetData tgt_get_data = GetTargetGetData(false);

                float search_range_out = GetAttackRange();
                float search_h_min = tgt_get_data.search_h_min;
                float search_h_max = tgt_get_data.search_h_max;
                BtlObject.GetFlyRange(ref search_range_out, ref search_h_min, ref search_h_max, fly_data);

                tgt_get_data.search_range_out = search_range_out;
                tgt_get_data.search_h_min = search_h_min;
                tgt_get_data.search_h_max = search_h_max;

                BtlObject[] find_tgts = BtlTargetSearch.GetFlyTargetObject(fly_data, m_ship_obj, m_ship_obj.GetPosition(), tgt_get_data, m_attack_target);
                int target_num = BtlFunc.CalcTargetObjectCount(find_tgts);

                if (target_num > 0) {
                    for (int j = 0; j < find_tgts.Length; j++) {
                        if (find_tgts[j] == null) {
                            continue;
                        }

                        return BtlFunc.CalcTargetDeg(m_ship_obj.GetPosition(), find_tgts[j].GetPosition());
                    }
                }
            }
        }
        return rot_y;
    }

    /// <summary>
    /// Starts only those non-zero attack effects that are not already playing, so repeated shots do
    /// not stack the same effect.
    /// </summary>
    private void PlayEffect(float rot_y)
    {
        for (int i = 0; i < BtlDef.ATTACK_EFF_ONE_MAX; i++) {
            int eff_play = m_atk_data.eff_play[i];
            if (eff_play != 0) {
                if (m_ship_obj.IsEffectPlay(eff_play) == false) {
                    m_ship_obj.SetEffectPlay(eff_play, rot_y, m_ship_obj.IsNoTimeStop(), false, -1.0f);
                }
            }
        }
    }

    private void StopEffect()
    {
        for (int i = 0; i < BtlDef.ATTACK_EFF_ONE_MAX; i++) {
            int eff_play = m_atk_data.eff_play[i];
            if (eff_play != 0) {
                if (m_ship_obj.IsEffectPlay(eff_play) == true) {
                    m_ship_obj.EndEffectPlay(eff_play);
                }
            }
        }
    }

    private void PlaySE()
    {
        for (int i = 0; i < m_atk_data.se_id.Length; i++) {
            // The string NONE marks an empty sound slot.
            if (m_atk_data.se_id[i] != "NONE") {
                SeManager.PlaySE(m_atk_data.se_id[i]);
            }
        }
    }

    /// <summary>
    /// When the target changes, the held mark is released and the old target's mark count is
    /// decremented; when the target becomes null, only the mark is released. The new target is
    /// remembered either way.
    /// </summary>
    private void SetTargetMark(BtlObject tgt_obj)
    {
        if (tgt_obj != null) {
            if (m_tm_idx != -1 && m_old_tgt_obj != null) {
                if (tgt_obj != m_old_tgt_obj) {
                    BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(m_tm_idx);
                    m_old_tgt_obj.m_target_mark_count--;
                    m_tm_idx = -1;
                }
            }
        } else {
            if (m_tm_idx != -1) {
                BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(m_tm_idx);
                m_tm_idx = -1;
            }
        }

        m_old_tgt_obj = tgt_obj;
    }

    /// <summary>
    /// Status changes from a hit steer targeting: CHANGE_TGT_TYPE drops the current target so the
    /// next search picks again, and PROVOKE locks the weapon onto the attacker. Any other hit
    /// changes nothing here.
    /// </summary>
    public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, float huki_rot_y)
    {
        if (hit_data.status_change != 0) {
            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(hit_data.status_change);
            if (st_data.st_type == STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE) {
                m_attack_target = null;
            }
            else if (st_data.st_type == STATUS_CHANGE_TYPE.PROVOKE) {
                m_attack_target = atk_object;
            }
        }
    }

    /// <summary>
    /// Returns the heroes assigned to the owning ship, but only for basic facilities. It returns
    /// null outside PvP for the listed quest IDs, for resource, monster, fort and treasure ships,
    /// and when no hero is assigned (after a debug warning); callers treat null as having no
    /// cannoneer.
    /// </summary>
    protected CharaHero[] GetCannoneers()
    {
        if (UseCannoneerMotion()) {
            if (!BtlMain.GetBtlMain().IsPvPBattle()) {
                SvQuestData last_quest = QuestUtil.GetLastBaseQuest();
                if (last_quest != null) {
                    if (last_quest.id == 501 || last_quest.id == 718 ||
                        last_quest.id == 720 || last_quest.id == 721 ||
                        last_quest.id == 11302) {
                        return null;
                    }
                }
            }
            if (m_ship_obj.m_owner.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD ||
                m_ship_obj.m_owner.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD ||
                m_ship_obj.m_owner.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MONSTER ||
                m_ship_obj.m_owner.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT ||
                m_ship_obj.m_owner.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.TREASURE) {
                return null;
            }
            else if (m_ship_obj.m_owner.AssignHeroes.Count > 0) {
                return m_ship_obj.m_owner.AssignHeroes.Values.ToArray();
            }
            else {
                BtlFunc.DEBUG_WARNING("武装船に英雄が乗っていません。");
                BtlFunc.DEBUG_BREAK();
            }
        }       

        return null;
    }

    private bool UseCannoneerMotion()
    {
        return m_ship_obj.IsBasicFacility;
    }

    /// <summary>
    /// Runs once per attack cycle, when a target exists and the remaining interval drops below
    /// m_cannoer_motion_time. Each hero able to play the cannoneer motion is turned to the shot
    /// angle and plays it, and its skills may queue passive shot indices for ExecAttack.
    /// </summary>
    private void CalcCannoneerMotion()
    {
        CharaHero[] cannoneers = GetCannoneers();
        if (cannoneers == null) {
            return;
        }

        if (ExistTarget() && !m_cannoneer_mot_flag && m_attack_timer < m_cannoer_motion_time) {
            for (int i = 0; i < cannoneers.Length; i++) {
                CharaHero cannoneer = cannoneers[i];

                if (cannoneer.IsCannoneerMotion()) {
                    m_cannoneer_mot_flag = true;
                    cannoneer.SetRotY(m_CalcAtkTargetRotY());
                    cannoneer.SetCannoneerMotion();

                    cannoneer.m_skill_controller.CalcPassiveSkillCannoneerShotIdx(m_passive_shot_idx);
                }                
            }
        }
    }

    /// <summary>
    /// Counts the interval down by frame time times the ship's attack speed rate and returns false
    /// on every counting frame, so the shot comes on the first call after the timer reaches 0 or
    /// below. For example, 0.1 s left at 0.05 s per frame and rate 2 reaches 0 on this call, and
    /// the shot fires on the next.
    /// </summary>
    public virtual bool IsAttackReadyOK()
    {
        if (m_attack_timer > 0) {
            m_attack_timer -= BtlFunc.GetFrameTime(false) * m_ship_obj.GetAttackSpeedRate();
            CalcCannoneerMotion();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Called after each normal shot; the base does nothing here, while skill weapons clear their
    /// one-shot flag.
    /// </summary>
    public virtual void ShotEnd()
    {
    }

    /// <summary>
    /// Registered actions are addressed by their position in the list, which is what the indices in
    /// m_passive_shot_idx refer to.
    /// </summary>
    public void AddPassiveShot(Action psv_shot)
    {
        m_eventPassiveShot.Add(psv_shot);
    }

    /// <summary>
    /// Turns every live cannoneer, and the muzzle with it, toward the target; a null target leaves
    /// them as they are.
    /// </summary>
    public void SetTargetRotY(BtlObject tgt_object)
    {
        if (tgt_object == null) {
            return;
        }

        CharaHero[] cannoneers = GetCannoneers();
        if (cannoneers != null) {
            for (int i = 0; i < cannoneers.Length; ++i) {
                CharaHero cannoneer = cannoneers[i];
                if (cannoneer.IsLive() == true) {
                    float rot = BtlFunc.CalcTargetDeg(m_ship_obj.GetPosition(), tgt_object.GetPosition());
                    cannoneer.transform.rotation = Quaternion.Euler(0, rot, 0);

                    m_ship_obj.ChangeMuzzleDirection(rot);
                }
            }
        }
    }

    /// <summary>
    /// Keeps only the first fly index since the last reset to -1.
    /// </summary>
    private void SetFirstFlyIdx(int fly_idx)
    {
        if (m_first_fly_idx < 0) {
            m_first_fly_idx = fly_idx;
        }
    }

    /// <summary>
    /// Fly weapons that search for targets find one and aim at it, or keep the muzzle direction
    /// when IsCannonRotYTarget is false. Fly weapons without a search, and direct weapons, aim
    /// along the ship manager's FowardRotY and skip the find step.
    /// </summary>
    private void SetupAttackShot()
    {
        if (m_fly_atk) {
            if (m_wepn_data.use_find_tgt) {
                m_CalcAtkTargetRotY = delegate() {
                    float rot_y;
                    if (IsCannonRotYTarget()) {
                        // A target found by the first fly slot replaces the straight angle to
                        // m_attack_target.
                        rot_y = BtlFunc.CalcTargetDeg(m_ship_obj.GetPosition(), m_attack_target.GetPosition());
                        rot_y = CalcFlyRotY(m_ship_obj.GetPosition(), rot_y);
                    } else {
                        rot_y = m_ship_obj.GetMuzzleDirection();
                    }
                    return rot_y;
                };
                m_AttackShot_Find = new Action(AttackShot_FindTarget);
                m_AttackShot_Attack = new Action(AttackShot_FlyAttack_To_FindTarget);
            } else {
                m_CalcAtkTargetRotY = () => { return m_ship_obj.m_my_player.m_ship_manager.FowardRotY; };
                m_AttackShot_Find = new Action(() => { return; });
                m_AttackShot_Attack = new Action(AttackShot_FlyAttack_To_Forward);
            }
        } else {
            m_CalcAtkTargetRotY = () => { return m_ship_obj.m_my_player.m_ship_manager.FowardRotY; };
            m_AttackShot_Find = new Action(() => { return; });
            m_AttackShot_Attack = new Action(AttackShot_DirectAttack);
        }
    }

    /// <summary>
    /// Keeps the current target while it is valid and in range, or whenever the ship is provoked.
    /// Otherwise it searches again, and after a failed search it waits FIND_INTERVAL_FRAME frames
    /// before trying once more.
    /// </summary>
    private void AttackShot_FindTarget()
    {
        if (m_find_timer > 0f) {
            m_find_timer -= BtlFunc.GetFrameTime(false);
            return;
        }

        bool exist = false;
        if (ExistTarget()) {
            if (IsInsideOfRange(m_attack_target)) {
                exist = true;
            }

            if (m_ship_obj.IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE)) {
                exist = true;
            }
        }
        if (exist == false) {
            m_attack_target = FindTarget();

            if (ExistTarget() == false) {
                m_find_timer = BtlFunc.ChangeFrame2Sec(FIND_INTERVAL_FRAME, BtlDef.EXCEL_FRAME_RATE);
            }
        }
    }

    /// <summary>
    /// Skips the shot when there is no valid target; the closure uses the angle computed here
    /// rather than reading the target again.
    /// </summary>
    private void AttackShot_FlyAttack_To_FindTarget()
    {
        if (ExistTarget()) {
            m_first_fly_idx = -1;

            float rot_y = m_CalcAtkTargetRotY();

            // SetAttacked comes last, restarting the interval and the cannoneer flag for the next
            // cycle.
            Action action = () => {
                SetFlyObject(m_ship_obj.GetPosition(), rot_y);

                SetAttackMotion();
                PlayEffect(rot_y);
                PlaySE();
                SetAttacked(rot_y);
            };

            m_weapon_rotaion.Ready(action, m_ship_obj.GetMuzzleDirection(), rot_y);
        }
    }

    /// <summary>
    /// Launches one untargeted fly object per non-zero slot along the forward angle, so no target
    /// is needed.
    /// </summary>
    private void AttackShot_FlyAttack_To_Forward()
    {
        m_first_fly_idx = -1;

        float rot_y = m_CalcAtkTargetRotY();

        Action action = () => {
            for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++) {
                if (m_atk_data.fly[i] != 0) {
                    int fly_idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_pl_idx, m_ship_obj, m_wepn_data.attack, m_atk_data.fly[i], m_ship_obj.GetPosition(), rot_y, m_ship_obj.IsNoTimeStop(), null, null, Vector3.zero, Vector3.zero, 0.0f);
                    SetFirstFlyIdx(fly_idx);
                }
            }

            SetAttackMotion();
            PlayEffect(rot_y);
            PlaySE();
            SetAttacked(rot_y);
        };

        m_weapon_rotaion.Ready(action, m_ship_obj.GetMuzzleDirection(), rot_y);
    }

    /// <summary>
    /// Motion, effect and sound play once per cycle, guarded by m_atk_mot_flg, while each call
    /// takes a new attack uniq and tests for a hit using the motion timer. Only a hit restarts the
    /// interval and re-arms the motion, so a miss leaves the timer expired and the hit test repeats
    /// without replaying the motion.
    /// </summary>
    private void AttackShot_DirectAttack()
    {
        float rot_y = m_CalcAtkTargetRotY();

        Action action = () => {
            if (m_atk_mot_flg) {
                SetAttackMotion();
                PlayEffect(rot_y);
                PlaySE();
                m_atk_mot_flg = false;
            }

            float mot_timer = GetMotionTimer();
            m_ship_obj.m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
            bool hit = m_ship_obj.CalcAttackHit(m_attack_target, m_atk_data, m_ship_obj.m_attack_uniq, mot_timer);
            if (hit) {
                SetAttacked(rot_y);
                m_atk_mot_flg = true;
            }
        };

        m_weapon_rotaion.Ready(action, m_ship_obj.GetMuzzleDirection(), rot_y);
    }

    //!< 船体移動中に、攻撃するかどうか
    public virtual bool GetAtkDuringMoving()
    {
        return (m_wepn_data.atk_during_moving == 1);    
    }

    //!< 移動中の船に対して、攻撃するかどうか
    public virtual bool GetAtkMovingShip()
    {
        return (m_wepn_data.atk_moving_ship == 1);
    }

    /// <summary>
    /// Seconds before a shot at which the cannoneer motion may begin, before the muzzle turn time
    /// is subtracted.
    /// </summary>
    private const float CANNONEER_MOT_TIME_BASE = 0.75f;
    /// <summary>
    /// Frames to wait after a search finds nothing.
    /// </summary>
    private const int FIND_INTERVAL_FRAME = 30;

    /// <summary>
    /// Sprite manager index of the target mark, -1 when none is held.
    /// </summary>
    [SerializeField]
    private int m_tm_idx;
    [SerializeField]
    private BtlObject m_old_tgt_obj;

    [SerializeField]
    private bool m_cannoneer_mot_flag;

    public int m_weapon_id;
    public ShipObjectWeaponData m_wepn_data;
    public AttackData m_atk_data;
    public BtlObject m_attack_target;
    /// <summary>
    /// Seconds left until the next shot may fire; SetAttacked resets it.
    /// </summary>
    public float m_attack_timer;
    public List<Action> m_eventPassiveShot;
    /// <summary>
    /// Positions in m_eventPassiveShot queued by a cannoneer's passive skills; ExecAttack fires and
    /// clears them.
    /// </summary>
    public List<int> m_passive_shot_idx;
    public bool m_fly_atk;
    /// <summary>
    /// Index of the first fly object of the latest fly shot, -1 right after a fly attack starts.
    /// </summary>
    public int m_first_fly_idx;
    protected WeaponRotation m_weapon_rotaion;

    private TargetGetData m_last_tgt_get_data;
    /// <summary>
    /// Remaining-interval threshold below which CalcCannoneerMotion starts.
    /// </summary>
    private float m_cannoer_motion_time;

    private float m_find_timer;
    private Func<float> m_CalcAtkTargetRotY;
    private Action m_AttackShot_Find;
    private Action m_AttackShot_Attack;

    /// <summary>
    /// True when the next direct shot should play its motion, effect and sound.
    /// </summary>
    private bool m_atk_mot_flg;

    /// <summary>
    /// Table coefficient applied to cannoneer attack speed in GetAttackTime.
    /// </summary>
    private float hero_cannon_atk_spd_coefficient;
}
