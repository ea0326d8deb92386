/// <summary>
/// One present entry: item rewards, title and body text, new and received flags, and received and
/// limit times as longs.
/// </summary>
public class SvPresent
{
    public long user_present_id;
    public int is_new;
    public SvItemData[] reward_list;
    public int is_received;
    public string title;
    public string body;
    public long received_time;
    public long limit_time;
};
