/// <summary>
/// Plain data for a friend's profile: level and name, one hero's rarity, level and stats, last play
/// time, status, rank, and a shared quest position with its own limit time.
/// </summary>
public class SvFriendProfileData
{
    public int user_id;
    public int level;
    public string name;
    public int hero_id;
    public int hero_rarity;
    public int hero_level;
    public int hero_awakening;
    public int hero_hp;
    public int hero_atk;
    public int hero_cannon_skill;
    public int hero_cannon_interval;
    public long last_play_time;
    public int status;
    public int is_new;
    public int rank;
    public int share_quest_position_id;
    public long share_quest_limit_time;
    public int wanted_count;
};
