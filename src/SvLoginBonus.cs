/// <summary>
/// One login bonus entry with its seq_no, month, type, rewards, and received and featured flags.
/// </summary>
public class SvLoginBonus
{
    public int seq_no;
    public int month;
    public int type;
    public SvItemData[] reward_list;
    public int is_received;
    public int is_featured;
};
