/// <summary>
/// Per-user quest state: time left, an optional expiration, accepted, cleared and new flags, a best
/// point and an array of text strings.
/// </summary>
public class SvQuestAllData
{
    public int quest_id;
    public int time_left;      
    public int has_expiration;        
    public long expiration_time;
    public int is_accepted;
    public int is_cleared;
    public int is_new;
    public int best_point;
    public string[] general_text;
};
