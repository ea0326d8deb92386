/*
 * Spawns and holds one team's soldiers for a ship. Load binds the barrack to its index, owning
 * ship and Team, and must come first, because the other methods use m_team, m_owner and m_chara.
 * SpawnSoldierAll then draws soldiers from the Team until it reports the end and spawns each
 * through the owner's player. GoShip sends every spawned character to the ship.
 */
using System.Collections.Generic;
using UnityEngine;

public class Barrack : MonoBehaviour
{
    /// <summary>
    /// Half-width, in world units, of the square around the barrack where non-hero soldiers appear.
    /// </summary>
    private const float CREW_SPAWN_RANDOM_RANGE = 3f;

    private Ship m_owner;

    private Team m_team;

    private int m_index;

    private BtlObject m_attack_target;

    private List<CharaBase> m_chara;

    //============================================================================
    // PUBLIC.
    //============================================================================

    public void Load(int idx, Ship owner, Team team)
    {
        m_index = idx;
        m_owner = owner;
        m_team = team;
        m_chara = new List<CharaBase>(m_team.Member.Length);
    }

    public void Exec()
    {
    }

    public void SpawnSoldierAll()
    {
        // Each pass calls NextSoldier once, whether or not a character comes back.
        while (m_team.IsSpawnEnd == false)
        {
            CharaBase chara = SpawnSoldier();

            if (chara)
            {
                if (BtlFunc.IsPlayer(m_owner.m_pl_idx))
                {
                    // Soldiers of a player-owned ship start with their AI stopped; GoShip passes
                    // relase_chara_ai_stop on to each character.
                    chara.SetAIStop(true);
                }

                m_chara.Add(chara);

                CharaHero hero = chara as CharaHero;
                // The as-cast stores null when the spawned character is not a CharaHero.
                m_owner.AssignHeroes.Add(m_index, hero);
            }
        }
    }

    public void GoShip(bool relase_chara_ai_stop = false)
    {
        if (null != m_chara)
        {
            foreach (CharaBase chara in m_chara)
            {
                chara.GoShip(relase_chara_ai_stop);
            }
        }
    }

    public Team GetTeam()
    {
        return m_team;
    }

    //============================================================================
    // PRIVATE.
    //============================================================================

    private CharaBase SpawnSoldier()
    {
        BtlUnitOneData data = m_team.NextSoldier();

        Vector3 pos = this.transform.position;

        bool is_item_drop = false;

        // Only the hero spawns exactly at the barrack and can carry the team's item drop. Other
        // soldiers are scattered up to 3 units either way on x and z.
        if (data.id == m_team.Hero.id)
        {
            is_item_drop = m_team.IsItemDrop;
        }
        else
        {
            pos.x += Random.Range(-CREW_SPAWN_RANDOM_RANGE, CREW_SPAWN_RANDOM_RANGE);
            pos.z += Random.Range(-CREW_SPAWN_RANDOM_RANGE, CREW_SPAWN_RANDOM_RANGE);
        }

        return m_owner.m_my_player.AddCharaJob(data, m_owner.m_pl_idx, m_owner.m_index, -1, -1, -1, pos, null, 5f, m_team, m_index, 1f, is_item_drop);
    }
}
