/*
 * Drives a NavigationAgentComponent on a PathGrid, sending at most one path request at a time from
 * a start to a goal position. Load fetches the agent and must run before any request. Init arms
 * the completion flag, which RequestCalcPath clears and the success and failure handlers set
 * again.
 */
using UnityEngine;
using SimpleAI.Navigation;

[RequireComponent(typeof (NavigationAgentComponent))]
public class Interaction_PathFinder : MonoBehaviour {
    public Vector3 m_start_pos;
    public Vector3 m_goal_pos;
    public bool m_oneshot;
    public float m_replanInterval = 0.5f;

    public NavigationAgentComponent m_navigationAgent;
    /// <summary>
    /// Gate for one request in flight: cleared when MoveToPosition accepts a request, set again by
    /// either completion handler.
    /// </summary>
    bool m_bNavRequestCompleted;

    public int m_pl_idx;
    public int m_index;

    void Awake()
    {
    }

    void Start() {
    }


    public void Load()
    {
        //------ ナビ設定 -----------//
        m_navigationAgent = GetComponent<NavigationAgentComponent>();
        if (m_navigationAgent.PathTerrain == null || !(m_navigationAgent.PathTerrain is PathGrid)) {
            Debug.LogError("Interaction_Wander was built to work with a PathGrid terrain; can't use it on other terrain types.");
            return;
        }
    }

    /// <summary>
    /// The completion flag defaults to false, so until Init sets it true, RequestCalcPath never
    /// calls the agent.
    /// </summary>
    public void Init(int pl_idx, int index)
    {
        m_goal_pos = Vector3.zero;
        m_bNavRequestCompleted = true;
        m_pl_idx = pl_idx;
        m_index = index;
    }

    public void Update() {

        if (m_oneshot)
        {
            // Fires once with the stored positions, then clears itself so the request is not
            // repeated every frame.
            RequestCalcPath(m_start_pos, m_goal_pos);
            m_oneshot = false;   
        }
    }

    public void RequestCalcPath(Vector3 start_pos,Vector3 goal_pos) {
        m_goal_pos = goal_pos;
        m_start_pos = start_pos;

        // Positions are stored even when the request is skipped. If the agent rejects the call,
        // the flag stays true so a later call can retry.
        if (m_bNavRequestCompleted && m_navigationAgent.MoveToPosition(m_start_pos, m_goal_pos, m_replanInterval))
            m_bNavRequestCompleted = false;
    }

    public void CancelActiveRequest()
    {
        //途中の移動リクエストをキャンセル
        m_navigationAgent.CancelActiveRequest();
    }

    private void OnNavigationRequestSucceeded() {
        m_bNavRequestCompleted = true;
    }

    private void OnNavigationRequestFailed() {
        m_bNavRequestCompleted = true;
    }
}
