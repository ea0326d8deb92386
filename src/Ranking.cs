/// <summary>
/// Plain data for a ranking row with the player's leading hero, and for a reward tier spanning
/// start_rank to end_rank with its items.
/// </summary>
public class SvRankingPlayer
{
	public int user_id;
	public string name;
	public int level;
	public int point;
	public long last_attack_time;
	public int rank;
	public int hero_id;
	public int hero_rarity;
	public int hero_level;
	public int hero_awakening;
}
public class SvRankingReward
{
	public int start_rank;
	public int end_rank;
	public SvItemData[] items;
}
