/// <summary>
/// Passive-skill weapon that fires only after SetSkillAttackOneshot(true): IsAttackReadyOK returns
/// that flag, which Init and ShotEnd clear, so each setting allows one normal shot. Its fly objects
/// aim at their targets when the attack data allows it.
/// </summary>
public class ShipObjectWeaponSkillPsv : ShipObjectWeapon {
    public ShipObjectWeaponSkillPsv() {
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

    public override bool IsFlyObjectRotYTarget()
    {
        AttackData attack_data = DataTableManager.GetData<AttackData>(m_wepn_data.attack);
        if (CharaSkillController.IsRotFlyObjectTarget(attack_data)) {
            return true;
        } else {
            return false;
        }
    }

    private bool m_skill_attack_oneshot;
}
