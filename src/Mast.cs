/*
 * Sets up one mast from a node hierarchy. Load stores the transform named by
 * MastNodeConst.s_mast_node_name as the flag node. It also creates a MastYard for each branch node
 * whose name matches an entry of s_mast_branch_node_name, keeping that entry's index. Init and
 * Exec forward to each yard that was created. IssueNumberedTicket requires a yard at the given
 * index.
 */
using UnityEngine;

public class Mast : MonoBehaviour
{
    public int m_pl_idx;

    public int m_ship_idx;

    public int m_index;

    public Transform m_start_trans;

    public Transform m_flag_trans;

    public MastYard[] m_yard;

    /// <summary>
    /// Set again in Load; both give the branch count from the enum, which is 10.
    /// </summary>
    private int branch_node_max = (int)MastNodeConst.MAST_BRANCH_NODE.MAX;

    public void Load(int pl_idx, int ship_idx, int index, GameObject node_top_obj)
    {
        m_pl_idx = pl_idx;
        m_ship_idx = ship_idx;
        m_index = index;

        // The search includes inactive transforms and node_top_obj itself.
        var trans = node_top_obj.gameObject.GetComponentsInChildren<Transform>(true);

        branch_node_max = (int)MastNodeConst.MAST_BRANCH_NODE.MAX;

        m_yard = new MastYard[branch_node_max];

        m_start_trans = this.transform;

        foreach (var node_trans in trans)
        {
            if (node_trans.name == MastNodeConst.s_mast_node_name)
            {
                m_flag_trans = node_trans;
            }
            else
            {
                for (int j = 0; j < branch_node_max; j++)
                {
                    if (node_trans.name == MastNodeConst.s_mast_branch_node_name[j])
                    {
                        // A slot with no matching node stays null, and every loop below skips null
                        // slots.
                        m_yard[j] = new MastYard();
                        m_yard[j].Load(pl_idx, ship_idx, m_index, j, node_trans, this.gameObject);
                    }
                }
            }
        }
    }

    public void Init()
    {
        for (int i = 0; i < branch_node_max; i++)
        {
            if (m_yard[i] != null)
            {
                m_yard[i].Init();
            }
        }
    }

    public void Exec()
    {
        for (int i = 0; i < branch_node_max; i++)
        {
            if (m_yard[i] != null)
            {
                m_yard[i].Exec();
            }
        }
    }

    public int IssueNumberedTicket(int yard_idx)
    {
        return m_yard[yard_idx].IssueNumberedTicket();
    }

    public int GetStartYardIdx()
    {
        // Returns the highest index that has a yard, since later matches overwrite earlier ones;
        // with yards at 0, 2 and 5 the result is 5, and with none it is -1.
        int start_yard_idx = -1;

        for (int i = 0; i < branch_node_max; i++)
        {
            if (m_yard[i] != null)
            {
                start_yard_idx = i;
            }
        }

        return start_yard_idx;
    }
};
