/*
 * Skill-driven weapon that fires only while SetSkillAttackOneshot(true) is in effect.
 * IsAttackReadyOK returns just that flag, skipping the timer and the cannoneer motion, and ShotEnd
 * clears it after a normal shot. Its range is the shell's flying distance when the attack has fly
 * data, its turn time is 0 frames, and it may fire while moving and at moving ships.
 */
using UnityEngine;

public class ShipObjectWeaponSkill : ShipObjectWeapon {
    public ShipObjectWeaponSkill() {
        return;
    }

    public override void Init(int ship_idx)
    {
        base.Init(ship_idx);

        m_skill_attack_oneshot = false;
    }

    public override bool IsAttackReadyOK()
    {
        return m_skill_attack_oneshot;
    }

    public void SetSkillAttackOneshot(bool flag)
    {
        m_skill_attack_oneshot = flag;
    }

    public override void ShotEnd()
    {
        SetSkillAttackOneshot(false);
    }

    /// <summary>
    /// With cannoneers, the first hero's active skill decides: when IsRotSkillOK accepts it for
    /// this attack, the shot keeps the muzzle direction instead of aiming at the target. Without
    /// cannoneers it always aims at the target.
    /// </summary>
    public override bool IsCannonRotYTarget()
    {
        CharaHero[] cannoneers = GetCannoneers();
        if (cannoneers == null) {
            return true;
        }

        CharaHero cannoneer = cannoneers[0];
        AttackData attack_data = DataTableManager.GetData<AttackData>(m_wepn_data.attack);
        ClHeroSkillData skill_data = cannoneer.m_skill_controller.GetActiveSkill();
        if (CharaSkillController.IsRotSkillOK(skill_data, attack_data)) {
            return false;
        } else {
            return true;
        }
    }

    public override bool IsFlyObjectRotYTarget()
    {
        AttackData attack_data = DataTableManager.GetData<AttackData>(m_wepn_data.attack);
        if (CharaSkillController.IsRotFlyObjectTarget(attack_data)) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// When the weapon has an attack, drops an invalid target and searches for a new one.
    /// CalcSkillAttackRange may then replace the target, and only when recalc is false are the
    /// cannoneers and the muzzle turned to face it.
    /// </summary>
    public void ShowSkillAttackRange(ClHeroSkillData skill_data, bool recalc)
    {
        if (m_wepn_data.attack != 0) {
            if (!ExistTarget()) {
                m_attack_target = null;
            }

            if (m_attack_target == null) {
                m_attack_target = FindTarget();
            }
        }

        TargetGetData tgt_get_data = GetTargetGetData();
        m_attack_target = m_ship_obj.CalcSkillAttackRange(skill_data, m_wepn_data.attack, m_attack_target, tgt_get_data, recalc);
        if (recalc == false && m_attack_target != null) {
            SetTargetRotY(m_attack_target);
        }
        BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_ship_obj.gameObject);
    }

    protected override int GetWeaponRotationFrameTime()
    {
        return 0;
    }

    protected override bool IsInsideOfRange(BtlObject tgt_obj)
    {
        AttackData attack_data = DataTableManager.GetData<AttackData>(m_wepn_data.attack);

        AttackFlyData fly_data;
        bool fly = BtlObject.IsFlyAttack(out fly_data, attack_data);

        // The range is the shell's flying distance (or the base range without fly data), and the
        // heights come straight from the weapon data.
        float range = (fly_data == null) ? base.GetAttackRange() : FlyObject.GetFlyingDistance(fly_data);

        return BtlFunc.IsInsideOfRange(m_ship_obj.GetPosition(), tgt_obj.GetPosition(), range, m_wepn_data.search_range_in, m_wepn_data.search_range_height, m_wepn_data.search_range_low, m_wepn_data.attack_kaku, GetRotY());
    }

    /// <summary>
    /// Flying distance of the shell when fly data exists, otherwise the base scaled range; this
    /// value also feeds GetTargetGetData and the range circle.
    /// </summary>
    public override float GetAttackRange()
    {
        AttackData attack_data = DataTableManager.GetData<AttackData>(m_wepn_data.attack);

        AttackFlyData fly_data;
        bool fly = BtlObject.IsFlyAttack(out fly_data, attack_data);

        if (fly_data == null) {
            return base.GetAttackRange();
        }

        float range = FlyObject.GetFlyingDistance(fly_data);

        return range;
    }

    public override bool GetAtkDuringMoving()
    {
        return true;
    }

    public override bool GetAtkMovingShip()
    {
        return true;
    }

    private bool m_skill_attack_oneshot;
}
