/*
 * Handles one yard on a mast branch. Load collects the set nodes under the branch. Yard tickets
 * are issued one at a time, and Exec sends opposing soldiers up the mast one after another.
 */
using System.Collections.Generic;
using UnityEngine;

public class MastYard
{
    public int m_pl_idx;

    public int m_ship_idx;

    public int m_mast_idx;

    public int m_index;

    /// <summary>
    /// Transform of the branch node this yard was built from.
    /// </summary>
    public Transform m_branch_node_trans;

    /// <summary>
    /// Set nodes found under the branch, in hierarchy order.
    /// </summary>
    public Transform[] m_set_node_trans;

    public float m_go_up_wait_timer;

    /// <summary>
    /// Last ticket number handed out; Init sets it to -1, so the first ticket issued is 0.
    /// </summary>
    public int m_numbered_ticket_no;

    /// <summary>
    /// True when no ticket is pending; IssueNumberedTicket clears it and Exec sets it again once no
    /// waiting soldier remains.
    /// </summary>
    public bool m_ticket_all_end;

    public void Load(int pl_idx, int ship_idx, int mast_idx, int index, Transform branch_node, GameObject parent_obj)
    {
        m_pl_idx = pl_idx;
        m_ship_idx = ship_idx;
        m_mast_idx = mast_idx;
        m_index = index;
        m_branch_node_trans = branch_node;

        var set_node_trans_name = MastNodeConst.s_mast_yard_set_node_name;

        var trans = branch_node.GetComponentsInChildren<Transform>(true);

        var temp_set_node_trans = new List<Transform>(trans.Length);

        foreach (var node_trans in trans)
        {
            // The test inside does not depend on j and breaks after the first add, so each node is
            // added at most once.
            for (int j = 0; j < (int)MastNodeConst.MAST_BRANCH_NODE.MAX; j++)
            {
                var my_node_name = node_trans.name;
                // The name must start with the set prefix and be longer than it; "_mast_set_01"
                // qualifies, while the bare prefix does not.
                if (my_node_name.Length > set_node_trans_name.Length && my_node_name.Substring(0, set_node_trans_name.Length) == set_node_trans_name)
                {
                    temp_set_node_trans.Add(node_trans);
                    break;
                }
            }
        }

        m_set_node_trans = temp_set_node_trans.ToArray();
    }

    public void Init()
    {
        m_go_up_wait_timer = 0.0f;
        m_numbered_ticket_no = -1;
        m_ticket_all_end = true;
    }

    public void Exec()
    {
        if (!m_ticket_all_end)
        {
            // While the timer runs, only the countdown happens, which spaces successive climbers
            // at least MAST_GO_UP_WAIT_TIME apart.
            if (m_go_up_wait_timer > 0.0f)
            {
                m_go_up_wait_timer -= BtlFunc.GetFrameTime();
            }
            else
            {
                var target_idx = -1;

                var opponent_pl_idx = BtlFunc.GetOppositePlIdx(m_pl_idx);

                var opponent_player = BtlMain.GetBtlMain().m_player[opponent_pl_idx];

                // Asks the opposing player for a soldier holding a ticket for this ship, mast and
                // yard index; -1 means none is left.
                target_idx = opponent_player.GetNearestNumberedTicketCharaIdx(m_ship_idx, m_mast_idx, m_index);

                if (target_idx == -1)
                {
                    m_ticket_all_end = true;
                }
                else
                {
                    var target = opponent_player.m_soldier[target_idx];

                    target.m_move_controller.StartGoUpMast();

                    m_go_up_wait_timer = BtlDef.MAST_GO_UP_WAIT_TIME;
                }
            }
        }
    }

    public int IssueNumberedTicket()
    {
        m_numbered_ticket_no++;
        m_ticket_all_end = false;
        return m_numbered_ticket_no;
    }
};
