/// <summary>
/// Describes a gacha pack as nested plain data. The pack holds banner image names, two purchase
/// states, five float rates and a lineup. Each lineup entry has both a hero_data field and an
/// item_data field. No code ties the fields together, and nothing makes rate_1 to rate_5 add up to
/// any total.
/// </summary>
public class SvGachaPack
{
    public int id;
    public string name;
    public SvGachaBanner banner;
    public SvGachaState state_1;
    public SvGachaState state_2;
    public int num;
    public string message;
    public string term_message;
    public int disp_status;
    public int release_area;
    public int ticket_num;
    public int is_ticket_only;
    public int has_matome;
    public int priority;
    public int gacha_type;
    public int tab_type;
    public int group_gacha_id;
    public int group_enable_id;
    public int limit_count;
    public int left_count;
    public float rate_1;
    public float rate_2;
    public float rate_3;
    public float rate_4;
    public float rate_5;
    /// <summary>
    /// Without an assignment this array stays null, which follows from the field having no
    /// initializer.
    /// </summary>
    public SvGachaLineup[] lineup_list;
};

public class SvGachaBanner
{
    public string img_top;
    public string img_bg;
    public string img_1;
    public string img_2;
    public string img_3;
    public string img_4;
    public string img_5;
};

public class SvGachaLineup
{
    public long uniq_id;
    public int is_pickup;
    public int is_semi_pickup;
    public SvGachaHero hero_data;
    public SvItemData item_data;
};

public class SvGachaHero
{
    public int hero_id;
    public int rarity;
    public int level;
    public int atk;
    public int hp;
    public int cannon_skill;
    public int cannon_interval;
};

/// <summary>
/// Stores point and discounted_point side by side, so the reader chooses which price applies. No
/// relation between remain_count and the other counts is enforced.
/// </summary>
public class SvGachaState
{
    public int point_type;
    public int multi_num;
    public int point;
    public int discounted_point;
    public int remain_count;
    public int ticket_id;
};
