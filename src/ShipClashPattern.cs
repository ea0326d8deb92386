/*
 * Assigns each enemy ship a contact point on the owner ship's hull. Enemies registered through
 * AddEnemy are ranked by Calc, highest z first, and GetClashPostion uses the number of ranked
 * enemies to pick a row of a pattern table and the enemy's rank to pick that row's part set, whose
 * position comes from the owner. Between battles the expected order is Clear, then AddEnemy for
 * each enemy, then Calc, then GetClashPostion.
 */
using System.Collections.Generic;
using UnityEngine;
using LinqWrapper;

public class ShipClashPattern
{
    /// <summary>
    /// Indexed first by ranked-enemy count minus one (rows for 1 to 5 enemies), then by rank; each
    /// entry is the part set handed to GetPartPosition, so more than five ranked enemies has no
    /// row.
    /// </summary>
    private static readonly List<SHIP_PART_TYPE[][]> CLASH_PATTERN = new List<SHIP_PART_TYPE[][]>()
    {
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
        },
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left }, 
        },
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail }, 
        },
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail }, 
        },
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail }, 
        },
    };
    /// <summary>
    /// Same layout, used when the owner is a MOTHER ship; its rows for three and four enemies carry
    /// no Tail part.
    /// </summary>
    private static readonly List<SHIP_PART_TYPE[][]> CLASH_PATTERN_MOTHER = new List<SHIP_PART_TYPE[][]>()
    {
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
        },
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left }, 
        },
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left }, 
        },
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left }, 
        },
        new SHIP_PART_TYPE[][]
        {
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left }, 
            new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail }, 
        },
    };

    private Ship m_owner;
    /// <summary>
    /// Enemy ship index to rank, where rank 0 is the enemy with the greatest z.
    /// </summary>
    private Dictionary<int, int> m_pattern_dict;
    /// <summary>
    /// Enemy ship index to the position given to AddEnemy.
    /// </summary>
    private Dictionary<int, Vector3> m_enemy_dict;

    public ShipClashPattern(Ship owner)
    {
        m_owner = owner;
        m_enemy_dict = new Dictionary<int, Vector3>(5);
        m_pattern_dict = new Dictionary<int, int>(5);
    }

    public void Clear()
    {
        m_enemy_dict.Clear();
        m_pattern_dict.Clear();
    }

    public void AddEnemy(int en_ship_index, Vector3 en_ship_pos)
    {
        // Dictionary.Add throws on a repeated key, so each enemy index may be added once between
        // Clear calls.
        m_enemy_dict.Add(en_ship_index, en_ship_pos);
    }

    public void Calc()
    {
        // With no enemies or a non-ship owner the rank table stays empty, and GetClashPostion then
        // returns the owner's own position.
        if (m_enemy_dict.Count < 1)
        {
            return;
        }
        if (! m_owner.IsShip())
        {
            return;
        }
        int pattern_dict_index = 0;
        // Calc never empties m_pattern_dict itself, so Clear must come before a second Calc.
        // Example: enemy 7 at z=4 and enemy 3 at z=9 give enemy 3 rank 0 and enemy 7 rank 1.
        foreach (var enemy_data in m_enemy_dict.OrderByDescending(n => n.Value.z).ToList<KeyValuePair<int, Vector3>>())
        {
            m_pattern_dict.Add(enemy_data.Key, pattern_dict_index++);
        }
    }

    public Vector3 GetClashPostion(int en_ship_index)
    {
        if (m_pattern_dict.Count < 1)
        {
            return m_owner.GetShipPosition();
        }
        // Example with two ranked enemies: row 1, so rank 0 gets Right and rank 1 gets Left.
        int path = m_pattern_dict.Count - 1;
        // An enemy index that was never ranked makes this indexer throw KeyNotFoundException.
        int stage = m_pattern_dict[en_ship_index];
        List<SHIP_PART_TYPE[][]> pattern = (m_owner.GetShipType() == BTL_SHIP_TYPE.MOTHER) ? CLASH_PATTERN_MOTHER : CLASH_PATTERN;
        SHIP_PART_TYPE[] part_type = pattern[path][stage];
        return m_owner.GetPartPosition(part_type);
    }
}
