/// <summary>
/// Plain data for one achievement: progress values, a receivable flag, item rewards and texts, plus
/// gpgsid as a separate string.
/// </summary>
public class SvAchievement
{
    public int achievement_id;
    public long val;
    public long next_val;
    public int progress;
    public int progress_max;
    public int is_receivable;
    public SvItemData[] reward_list;
    public string title_text;
    public string explain_text;
	public string gpgsid;
};
