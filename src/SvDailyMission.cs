/// <summary>
/// Plain data for one daily mission, with val and max_val, completion and receipt flags, and item
/// rewards.
/// </summary>
public class SvDailyMission 
{
    public int mission_id;
    public int max_val;
    public int val;
    public int is_received;    
    public int is_completed;
    public SvItemData[] reward_list;
    public string title_text;
    public string explain_text;
}
