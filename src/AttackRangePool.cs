/*
 * Builds one pool slot of range-ring prefabs per ship, and exposes static calls that show or
 * release the ring for a ship index. The ship index doubles as the slot index, so it must be below
 * the slot count that LoadPoolObject sets. Each static call goes through the singleton Instance
 * and does nothing when that is absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackRangePool : ObjectPoolBase<AttackRangePool>
{
    //========================================================================

    [SerializeField]
    private GameObject m_circle_prefab;

    [SerializeField]
    private int m_circle_max;

	public override void LoadPoolObject()
	{	
        List<PoolData> pool_data = new List<PoolData>();

        // With no BtlMain the count falls back to BtlDef.SHIP_MAX. Otherwise it is the ship count
        // of player_data entry 1, so four ships give slots 0 to 3.
        int ship_count = BtlMain.GetBtlMain() == null ? BtlDef.SHIP_MAX : (BtlMain.GetBtlMain().m_start_data.player_data[1].ship_data.Length);

        for (int i = 0;i < ship_count; ++i)
        {
            PoolData pd = new PoolData();

            pd.prefab = m_circle_prefab;
            // Every slot gets the same prefab and the same m_circle_max limit.
            pd.max_count = m_circle_max;
            pd.prepare_count = 0;

            pool_data.Add(pd);
        }

        // The per-ship slot list is stored in the inherited m_pool_data before the base
        // LoadPoolObject runs.
        m_pool_data = pool_data.ToArray();

        base.LoadPoolObject();
	}

    //========================================================================
    //                      STATIC
    //========================================================================

    /// <summary>
    /// ロード
    /// </summary>
    public static void Load()
    {
        if (Instance)
        {
            Instance.LoadPoolObject();
        }
    }

    /// <summary>
    /// 攻撃範囲リングを表示
    /// </summary>
    /// <param name="pos">ポジション.</param>
    /// <param name="outer_range">外範囲.</param>
    /// <param name="inner_range">内範囲.</param>
    public static void ShowAttackRangeCircle(int ship_idx, Vector3 pos, float outer_range, float inner_range)
    {
        if (Instance != null)
        {
            GameObject go = Instance.GetPooledObject(ship_idx);

            // If GetPooledObject gives back nothing, no ring is shown. A pooled object must carry
            // an AttackRangeCircle component.
            if (go)
            {
                go.GetComponent<AttackRangeCircle>().Show(pos, outer_range, inner_range);
            }
        }
    }

    /// <summary>
    /// 攻撃範囲リングを隠す
    /// </summary>
    public static void HideAttackRangeCircle(int ship_idx)
    {
        if (Instance != null)
        {
            // Releases that ship's slot through the base pool; AttackRangeCircle.Hide is not
            // called here.
            Instance.Relase(ship_idx);
        }
    }

    /// <summary>
    /// 攻撃範囲リングを全て隠す
    /// </summary>
    public static void HideAttackRangeCircleAll()
    {
        if (Instance != null)
        {
            Instance.RelaseAll();
        }
    }
}
