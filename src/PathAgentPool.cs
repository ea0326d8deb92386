/*
 * Builds the object pool of path agents from the agent objects that PathFindManager creates, with
 * one pool entry for each path finder. LoadPoolObject has to run after PathFindManager.Load,
 * because it reads m_prefab_agent and GetPathFinderCount. The static GetPathAgent takes an agent
 * out by player and ship index and re-initialises its path finder, and Release deactivates the
 * agent and clears the caller's reference. If no pool instance exists, every static call does
 * nothing and GetPathAgent returns null.
 */
using UnityEngine;

/// <summary>
/// パスエージェントのプール.
/// </summary>
public class PathAgentPool : ObjectPoolBase<PathAgentPool>
{
    [SerializeField]
    private int m_agent_pool_count = 20;

    //------------------------------------------------------------------------
    /// <summary>
    /// プールオブジェクトをロードして、プールを作成.
    /// </summary>
    //------------------------------------------------------------------------
    public override void LoadPoolObject()
    {
        // The pool array is sized to the number of path finders, which already includes the
        // special treasure ships.
        int player_count = BtlMain.GetBtlMain().m_path_find_manager.GetPathFinderCount();
        PoolData[] pool_datas = new PoolData[player_count];
        int sp_count = BtlMain.GetBtlMain().GetSPTreasureShipCount();
        int plus_sp_each_player = 0;
        // The walk goes players in order, normal ships first and then, for every player after the
        // first, the special ships. This is the same order PathFindManager.LoadPathFinder fills
        // m_prefab_agent, so plus_sp_each_player points at the matching agent object.
        for (int pl_count = 0; pl_count < BtlDef.PLAYER_MAX; pl_count++)
        {
            int ship_count = BtlMain.GetBtlMain().m_start_data.player_data[pl_count].ship_data.Length;
            for (int sh_count = 0; sh_count < ship_count; sh_count++)
            {
                GameObject obj = BtlMain.GetBtlMain().m_path_find_manager.m_prefab_agent[plus_sp_each_player];
                PathAgent path_agent = obj.GetComponent<PathAgent>();
                // The indices are written onto the template object, so every copy the pool makes
                // from it carries the same player and ship index.
                path_agent.m_pl_idx = pl_count;
                path_agent.m_ship_idx = sh_count;
                PoolData pd = new PoolData();
                pd.prefab = obj;
                pd.max_count = m_agent_pool_count;
                // Nothing is pre-created here: prepare_count is 0, so agents are only made when
                // they are asked for.
                pd.prepare_count = 0;
                pool_datas[plus_sp_each_player] = pd;
                plus_sp_each_player++;
            }
            if (pl_count > 0 && sp_count > 0)
            {
                if ( pl_count > 0 && sp_count > 0 ) {
                    int ship_sp_count = ship_count;
                    // Special ships take the ship indices that follow the normal ones. With 2
                    // normal ships and 1 special ship, the special one gets ship index 2.
                    for ( int j = ( ship_sp_count ), max_j = ( ship_sp_count ) + sp_count; j < max_j; j++ ) {
                        GameObject obj = BtlMain.GetBtlMain().m_path_find_manager.m_prefab_agent[plus_sp_each_player];
                        PathAgent path_agent = obj.GetComponent<PathAgent>();
                        path_agent.m_pl_idx = pl_count;
                        path_agent.m_ship_idx = j;
                        PoolData pd = new PoolData();
                        pd.prefab = obj;
                        pd.max_count = m_agent_pool_count;
                        pd.prepare_count = 0;
                        pool_datas[plus_sp_each_player] = pd;
                        plus_sp_each_player++;
                    }
                }
            }
        }
        // m_pool_data is filled before the base class builds the pools from it.
        this.m_pool_data = pool_datas;
        base.LoadPoolObject();
    }


    //------------------------------------------------------------------------
    /// <summary>
    /// パスエージェントをロード.
    /// </summary>
    //------------------------------------------------------------------------
    public static void Load()
    {
        if (ObjectPoolBase<PathAgentPool>.Instance)
        {
            ObjectPoolBase<PathAgentPool>.Instance.LoadPoolObject();
        }
    }


    //------------------------------------------------------------------------
    /// <summary>
    /// プールからパスエージェントの取得.
    /// </summary>
    //------------------------------------------------------------------------
    public static PathAgent GetPathAgent(int pl_idx, int ship_idx)
    {
        PathAgent ret = null;
        if (ObjectPoolBase<PathAgentPool>.Instance)
        {
            // The base class turns the pair of indices into a pool slot, and the pooled object
            // comes from that slot.
            GameObject obj = ObjectPoolBase<PathAgentPool>.Instance.GetPooledObject(ObjectPoolBase<PathAgentPool>.GetPoolIndex (pl_idx, ship_idx));
            if (obj)
            {
                ret = obj.GetComponent<PathAgent>();
                // Each time an agent is taken out, its path finder is re-initialised with the
                // requested indices, so state from an earlier use is reset.
                ret.m_path_finder.Init (pl_idx, ship_idx);
            }
            else
            {
                // A null object means that slot ran out. The method warns and returns null.
                BtlFunc.DEBUG_WARNING ("PathAgentの数がたりません. pl_idx : " + pl_idx + "  ship_idx : " + ship_idx);
            }
        }
        return ret;
    }


    //------------------------------------------------------------------------
    /// <summary>
    /// パスエージェントを再びプールに入れて待機状態.
    /// </summary>
    //------------------------------------------------------------------------
    public static void Release(ref PathAgent agent)
    {
        if (ObjectPoolBase<PathAgentPool>.Instance)
        {
            // The agent goes back to the pool by being deactivated. Setting the ref parameter to
            // null clears the caller's variable as well. With no pool instance, the reference is
            // left unchanged.
            agent.gameObject.SetActive(false);
            agent = null;
        }
    }
}
