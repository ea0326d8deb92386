/// <summary>
/// Names the nodes that Mast and MastYard search for: one flag node, ten branch nodes, and the
/// prefix of yard set nodes. The enum's ten members line up with the branch names, so MAX equals
/// the array length, 10.
/// </summary>
public class MastNodeConst
{
    public static string s_mast_node_name = "_mast_flag_";
    public static string[] s_mast_branch_node_name = new string[]{
        "_mast_branch_01_",
        "_mast_branch_02_",
        "_mast_branch_03_",
        "_mast_branch_04_",
        "_mast_branch_05_",
        "_mast_branch_06_",
        "_mast_branch_07_",
        "_mast_branch_08_",
        "_mast_branch_09_",
        "_mast_branch_10_",
    };

    public static string s_mast_yard_set_node_name = "_mast_set_";

    public enum MAST_BRANCH_NODE
    {
        BRANNCH_NULL1 = 0,
        BRANNCH_NULL2,
        BRANNCH_NULL3,
        BRANNCH_NULL4,
        BRANNCH_NULL5,
        BRANNCH_NULL6,
        BRANNCH_NULL7,
        BRANNCH_NULL8,
        BRANNCH_NULL9,
        BRANNCH_NULL10,
        MAX,
    }
};
