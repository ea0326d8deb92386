/// <summary>
/// Quest result payloads: resource wins and takes, ship and item rewards, crew ids as longs, and a
/// separate victory-condition target record.
/// </summary>
public class SvQuestResultData
{	
    public int win_gold;
    public int win_food;
    public int win_cp;
    public int[] win_ship_list;
    public int win_landmark;
    public int take_gold;
    public int take_food;
    public int awakening_personal_id;
    public SvItemData[] reward_list;
	public long[] crew_list;
};

public class SvVictoryCondition {
	public int cond_tgt;
	public int ship_index;
	public int tgt_index;
};
