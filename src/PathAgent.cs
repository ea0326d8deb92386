/*
 * Holds the components one pathfinding-and-movement agent needs, plus the player and ship indices
 * that identify it. PathAgentPool writes the two indices when it builds the pool, and its
 * GetPathAgent hands out the agent and then calls Init on m_path_finder.
 */
using UnityEngine;
using STEER_AGT = SimpleAI.Steering.SteeringAgent;
using NAV_AGT   = SimpleAI.Navigation.NavigationAgent;
using PATH_FIND = SimpleAI.PathSystem.PathFinder;

/// <summary>
/// 経路探索・移動を行うエージェント
/// </summary>
public class PathAgent : MonoBehaviour {

    public              int                         m_pl_idx;       // プレイヤーのインデックス（攻撃側：０、防衛側：１、防衛側の砦船を含む複数に対応するためにintで大きな範囲にしている）
    /// <summary>
    /// Together with m_pl_idx, this is the key used when looking up an agent.
    /// </summary>
    public              int                         m_ship_idx;     // プレイヤ内の船のインデックス
    
    // コンポーネント
    public              PathAgentComponent          m_path_agent;
    public              SteeringAgentComponent      m_steering_agent;
    public              NavigationAgentComponent    m_navigation_agent;
    
    public              Interaction_PathFinder      m_path_finder;

}
