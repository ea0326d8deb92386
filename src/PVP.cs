/// <summary>
/// Plain data for player-versus-player battles: an opponent summary with ships, point gains and
/// losses for a win or a loss, a leader hero, attack and defence log entries, and before and after
/// ranks and points from a result. The attack and defence logs share the same fields except for
/// their id name and the defence log's extra revenge_type.
/// </summary>
public class SvPvPBattleData
{
    public SvOpponentParam param;
    /// <summary>
    /// Reuses SvShipAllData, the same per-ship record that the attack and defence log parties hold.
    /// </summary>
    public SvShipAllData[] ships;
};

public class SvPvPPointData
{
    public int win_my_rank_point;
    public int lose_my_rank_point;
    public int win_my_deco_point;
    public int lose_my_deco_point;
};

public class SvOpponentParam
{
    public int user_id;
    public string user_name;
    public int level;
    public int gold;
    public int food;
};

public class SvPvPLeaderData
{
    public int hero_id;
	public int hero_level;
	public int hero_rarity;
	public int hero_awakening;
};

public class SvPvPBattleAttackLog
{
    public long attack_log_id;
    public string name;
    public int user_id;
    public int level;
    public int rank_point;
    public int is_succeed;
    public int gold;
    public int food;
    public int star;
    /// <summary>
    /// Stored alongside rank_point rather than derived from it.
    /// </summary>
    public int rank_point_changed;
    public int is_new;
    public long battle_date;
    public SvShipAllData[] party;
};

public class SvPvPBattleDefenceLog
{
    public long defence_log_id;
    public string name;
    public int user_id;
    public int level;
    public int rank_point;
    public int is_succeed;
    public int gold;
    public int food;
    public int star;
    public int rank_point_changed;
    public int is_new;
    public long battle_date;
    public SvShipAllData[] party;
	public int revenge_type;
};

/// <summary>
/// Each _before field pairs with its current value, so a change is their difference. For example,
/// my_rank_point_before 1200 and my_rank_point 1230 give +30.
/// </summary>
public class SvPvPResultData
{
    public int opponent_rank_point_before;
    public int opponent_rank_point;
    public int opponent_rank;
    public int my_deco_point;
    public int my_deco_point_before;
    public int my_rank_before;
    public int my_rank;
    public int my_rank_point_before;
    public int my_rank_point;
};
