/*
 * Keeps a fixed array of PathAgent objects, finds one by player and ship index, and passes Load
 * and Init through to each agent's path finder. It is marked obsolete in favour of PathAgentPool.
 */
using System;
using UnityEngine;

/// <summary>
/// PathAgentPoolを使用するため不要になったクラスです.
/// </summary>
[System.Obsolete("PathAgentPoolを使用するため不要になるクラスです.")]
public class PathAgentManager : MonoBehaviour {

    public              PathAgent[]         m_agent;

    /// <summary>
    /// PathAgentの検索
    /// </summary>
	public PathAgent GetPathAgent(int pl_idx, int ship_idx)
	{
        // Linear search that returns the first agent whose two indices match. m_agent must not be
        // null.
        for (int i = 0; i < m_agent.Length; i++)
        {
            PathAgent   finder = m_agent[i];
            if (finder.m_pl_idx == pl_idx && finder.m_ship_idx == ship_idx)
            {
                return finder;
            }
        }
        // When nothing matches, it logs the two indices, triggers a debug break and returns null.
        BtlFunc.DEBUG_LOG("PathAgentManager.GetPathAgent is error. pl_idx or ship_idx is illegal. pl_idx : " + pl_idx + " ship_idx:" + ship_idx);
        BtlFunc.DEBUG_BREAK();
        return null;
	}

    public void Load()
    {
        for (int i = 0; i < m_agent.Length; i++)
        {
            m_agent[i].m_path_finder.Load();
        }
    }

    /// <summary>
    /// Every agent gets the same pl_idx and index, whatever its own indices are.
    /// </summary>
    public void Init(int pl_idx, int index)
    {
        for (int i = 0; i < m_agent.Length; i++)
        {
            m_agent[i].m_path_finder.Init(pl_idx, index);
        }
    }

}
