/// <summary>
/// Declares the master record types that BaseData stores: heroes, crews, unit types, quests, ships,
/// landmarks, maps, shop and chat settings. Each is a plain class of public fields with no
/// behaviour. Several types hold nested level arrays in which every element carries its own
/// level_id. Nothing ties that level_id to the element's position in the array. No type here
/// validates ranges or links ids across tables.
/// </summary>
public class SvHeroData {
	public int id;
	public int personal_id;
	public int growth_type;
	/// <summary>
	/// Each init_ and max_ pair bounds one stat. Both ends are stored, but nothing interpolates
	/// between them or checks that init stays at or below max.
	/// </summary>
	public int max_hp;
	public int init_hp;
	public int init_atk;
	public int max_atk;
	public int init_rarity;
	public int init_cannon_skill;
	public int max_cannon_skill;
	public int init_cannon_interval;
	public int max_cannon_interval;
	public int wanted_poster;
	public int color;
	/// <summary>
	/// Skill references come as an array, while tokusei_data is a single entry of the same
	/// SkillOneData shape.
	/// </summary>
	public SkillOneData[] skill_data;
	public SkillOneData tokusei_data;
	public int is_mob;
	public int sp_pid;
	public int sp_add;
};

public class SkillOneData
{
	public int skill_id;
	public int awaken;
	public int level;
};

public class SvHeroSkillData {
	public int id;
    public string name;
    public string explanation;
};
public class SvHeroPersonalData {
    public int id;
    public string encount_drama;
    public int awaken_level;
    public string awaken_drama;
    public int awaken_start_quest_id;
    public int name_text_id;
    public string nickname;
    public string nickname_awakening;
    public string description;
    public int is_story_chara;
};
/// <summary>
/// One growth curve: a growth_type value plus its level rows, each giving req_exp for a level_id.
/// </summary>
public class SvHeroGrowthTypeData {
    public int growth_type;
    public SvHeroLevelData[] level;
};
/// <summary>
/// Holds one rarity row: a level cap, evolution cost fields and four float stat coefficients.
/// init_slot_num and max_slot_num are separate bounds, with no check between them.
/// </summary>
public class SvHeroRarityData {
    public int id;
    public int levelcap;
    public float material_coefficient;
    public int evolve_req_resource;
    public int evolve_req_num;
    public float atk_coefficient;
    public float hp_coefficient;
    public float cannon_skill_coefficient;
    public float cannon_interval_coefficient;
    public int init_slot_num;
    public int max_slot_num;
};
public class SvHeroEvolutionData {
    public int id;
    public float atk_coefficient;
    public float hp_coefficient;
    public float cannon_skill_coefficient;
    public float cannon_interval_coefficient;
};

public class SvCrewData {
    public int id;
    public int crew_type_id;
    public int unit_type_id;
    public int growth_type;
    public int init_hp;
    public int max_hp;
    public int init_atk;
    public int max_atk;
};
public class SvCrewGrowthTypeData {
    public int growth_type;
    public SvCrewLevelData[] level;
};
/// <summary>
/// The outer value here is rarity_type, and each inner row adds two float coefficients for one
/// rarity_id.
/// </summary>
public class SvCrewRarityTypeData {
    public int rarity_type;
    public SvCrewRarityData[] rarity;
};
/// <summary>
/// Movement and targeting parameters. The search_ and attack_ groups each store a range, a low
/// value and a height value as floats, while speed alone is an int.
/// </summary>
public class SvUnitTypeData {
    public int id;
    public string name;
    public int speed;
    public float mast_speed;
    public float search_range;
    public float search_low;
    public float search_height;
    public float attack_range;
    public float attack_low;
    public float attack_height;
    public float attack_time;
    public float def_range;
    public float rand_tgt_range;
};

public class SvUnitSellingData {
    public int id;
    public int hero_price;
    public int crew_price;
};

public class SvQuestData {
    public int id;
    public int area_id;
    public int position_id;
    public int type;
    public string title_text;
    public string detail_text;
    public string serif_text;
    public int character_id;
    public int rts_id;
    public string name_text;
    public int max_sortie;
    public int achive_condition;
    public int time_limit;
    public int potential;
    public string bg_model;
    public string bgm_name;
    public int enemy_attack;
    public SvItemData[] reward_list;
    public int win_gold;
    public int win_food;
    public int win_gem;
    public int win_ship;
    public int win_sp_item_kind;
    public int win_sp_item_id;
    /// <summary>
    /// An int array sits beside the single win_ship int. Either may be left at its default value,
    /// which is null for the array and 0 for the int.
    /// </summary>
    public int[] win_ship_list;
    public int win_landmark;
    public string start_drama_name;
    public string end_drama_name;
    public int activate_condition;
    public int activate_parameter;
    public int cultivate_id1;
    public int cultivate_id2;
    public int cultivate_id3;
    public int cultivate_map_id;
    public int awaken_hero_personal_id;
    public int enable_map_object;
    public int is_repeatable;
    public long start_time;
    public long end_time;
    public int stamina_cost;
    public int gold_ship_num;
    public int food_ship_num;
    public int req_cp_continue;
    public int req_cp_recovery;
    public int enemy_giveup;
};
/// <summary>
/// A generic item entry, reused by quest rewards, shop products, ranking rewards, achievements,
/// daily missions, presents and login bonuses across these files.
/// </summary>
public class SvItemData {
    public int category;
    public int id;
    public int num;
    public int max;
    public int total_num;
};
/// <summary>
/// Ship levels are an array of SvShipLevelData rows, each with cost, build time, object ids, and
/// storage and plunder caps. level_max and num_max are separate int arrays, and no length relation
/// to those rows is stated.
/// </summary>
public class SvShipData {
    public int id;
    public int mass;
    public int speed;
    public float bounciness;
    public string ship_name;
    public int[] level_max;
    public int[] num_max;
    public SvShipLevelData[] level;
    public int color;
};
public class SvShipLevelData {
    public int level_id;
    public int gold;
    public int req_drawings;
    public int time;
    public int[] obj_list;
    public int gold_max;
    public int food_max;
    public int plunder_gold_max;
    public int plunder_food_max;
};
public class SvHeroLevelData {
    public int level_id;
    public int req_exp;
};
public class SvCrewLevelData {
    public int level_id;
    public int req_food;
    public int req_food_lv;
    public int req_food_fire;
};
public class SvCrewRarityData {
    public int rarity_id;
    public float level_up_coefficient;
    public float fire_coefficient;
};
/// <summary>
/// can_levelup and need_button are int flags rather than bools. Each level row stores cost, time, a
/// float coefficient and an int additional.
/// </summary>
public class SvLandmarkData {
    public int id;
    public string landmark_name;
    public int can_levelup;
    public int need_button;
    public int type;
    public SvLandmarkLevelData[] level;
};
public class SvLandmarkLevelData {
    public int level_id;
    public int gold;
    public int time;
    public float coefficient;
    public int additional;
};
public class SvShipObjectData {
    public int id;
    public string obj_name;
    public int has_effect;
    public SvShipObjectLevelData[] level;
};
public class SvShipObjectLevelData {
    public int level_id;
    public int gold;
    public int time;
    public int hp;
    public int atk;
    public int add_ammo;
    public float passiveCoefficient;
    public float supportCoefficient;
};
public class SvShipCannonData {
    public int id;
    public string cannon_name;
    public SvShipCannonLevelData[] level;
};


/// <summary>
/// Cannon levels mix int values (atk, ammo_init, attack_frame) with float reload and search-range
/// values. search_range_out and search_range_in are kept as separate floats.
/// </summary>
public class SvShipCannonLevelData {
    public int level_id;
    public int atk;
    public int ammo_init;
    public float reload_sec;
    public float search_range_out;
    public float search_range_in;
    public float search_range_height;
    public float search_range_low;
    public float random_range;
    public int attack_frame;
};
public class SvMapData {
    public int area_id;
    public int is_enable;
};
public class SvMapHubData {
    public int area_id;
    public int hub_id;
    public int type;
    public string title_text;
    public int product_gold;
    public int product_food;
};
public class SvResCodeData {
    public int res;
    public int state;
};
public class SvResourceExchangeData {
    public int id;
    public string name;
    public int rate;
};
public class SvResourceCpRateData {
    public int resource;
    public int cp;
};
public class SvScoutLineupData {
	public int id;
	public int scout_category_type;
	public int resource_type;
	public int group_id;
	public int price;
};
/// <summary>
/// The value is always a float, so an integer setting arrives as a float and must be converted by
/// the reader. Duplicate keys are not prevented.
/// </summary>
public class SvDefine {
    public string key;
    public float value;
};
public class SvUserLevelData {
    public int level_id;
    public int req_exp;
    public int pvp_cost_max;
    public int stamina_max;
    public int friend_max;
};
public class SvUnitCommuData {
    public int id;
    public int serif_set_id;
    public int commu_type;
    public int progress;
    public int threshold;
    public int text_id;
    public int item_category;
    public int item_id;
    public int item_num;
};

public class SvShopProduct {
    public int product_id;
    public SvItemData item;
    public int req_gem;
};

public class SvInAppProductData {
	public string product_id;
	public string product_name;
	public int cp;
	public int gold;
	public int food;
};

/// <summary>
/// Unlike most tables here, this one has no id field, and BaseData keeps it as an array.
/// </summary>
public class SvCrewSkillData {
    public int skill;
    public int effect_param;
    public int explain_text_id;
    public int skill_text_id;
    public int effect_id;
    public float fighting_coefficient;
};

public class SvChatData {
    public int id;
    public int channel_range;
};

public class SvRotationBanner {
    public int group_id;
    public string banner_file_name;
    public string action_url;
    public int caption_text_id;
    public float timer;
    public int flag;
    public long start_time;
    public long end_time;
};

/// <summary>
/// These two item tables carry item_category plus item_id instead of a single id field, and
/// BaseData keeps both as arrays.
/// </summary>
public class SvItemTrainingData {
    public int item_category;
    public int item_id;
    public string name;
    public string explanation;
    public string flavor;
    public int rarity;
    public int effect_val;
    public string icon_s_name;
	public string icon_ll_name;
};

public class SvItemResourceTicketData {
	public int item_category;
	public int item_id;
	public string name;
	public string explanation;
	public int resource_val;
};
