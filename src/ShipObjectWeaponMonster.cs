/*
 * Monster weapon that fires only on command. SetAttackMonsterWeapon readies the weapon whose ID
 * matches, with a zero timer, and stops every other one. While it is not readied, the timer still
 * counts down and, once it runs out, tells the monster it may attack. A readied weapon takes the
 * normal ExecAttack path, and SetAttacked clears the readiness after one shot.
 */
using UnityEngine;
using System;

public class ShipObjectWeaponMonster : ShipObjectWeapon {
    public ShipObjectWeaponMonster() {
        return;
    }

    public override void Init(int ship_idx)
    {
        base.Init(ship_idx);

        m_stop = false;
        m_oneshot_ok = false;
    }

    public void SetStop()
    {
        m_stop = true;
        m_oneshot_ok = false;
    }

    public void SetReady()
    {
        m_stop = false;
        m_oneshot_ok = true;
        m_attack_timer = 0.0f;
    }

    public override void ExecAttack()
    {
        if (m_stop) {
            return;
        }

        if (m_oneshot_ok) {
            base.ExecAttack();
        } else {
            if (IsAttackReadyOK()) {
                Monster monster = (Monster)m_ship_obj.m_owner;
                if (monster != null) {
                    monster.SetAttackReady();
                }
            }
        }
    }

    public override void SetAttackMotion()
    {
        Monster monster = (Monster)m_ship_obj.m_owner;
        // An empty motion name plays no motion; after the attack motion the monster returns to
        // idle.
        if (monster != null && m_wepn_data.atk_motion != String.Empty) {
            monster.ChangeMotion(m_wepn_data.atk_motion, true);
            monster.SetNextMotion("idle", true);
        }
    }

    public void SetAttackMonsterWeapon(int weapon_id)
    {
        if (m_weapon_id == weapon_id) {
            SetReady();
        } else {
            SetStop();
        }
    }

    public override void SetAttacked(float atk_rot_y)
    {
        base.SetAttacked(atk_rot_y);
        m_oneshot_ok = false;
    }

    public override float GetMotionTimer()
    {
        Monster monster = (Monster)m_ship_obj.m_owner;
        if (monster != null) {
            return monster.GetMotionTimer();
        }
        return 0.0f;
    }

    protected override int GetWeaponRotationFrameTime()
    {
        return 20;
    }

    private bool m_stop;
    private bool m_oneshot_ok;
}
