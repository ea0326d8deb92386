/// <summary>
/// Members are numbered from 1, so 0 matches no member. They run 1 through 21, skip 22, then go 23
/// through 25. Adding a member among the implicit ones shifts every later number up to
/// CREW_LEVELUP_DISCOUNT_RATE and can collide with 23.
/// </summary>
public enum CampaignTypeDef
{
	QUEST_HIGH_RARITY_CREW_DROP_RATE = 1,
	QUEST_SHIP_DRAWING_DROP_RATE,
	QUEST_HERO_WANTED_POSTER_DROP_RATE,
	QUEST_PVP_DECO_POINT_RATE,
	QUEST_EXP_RATE,
	SIM_RESOURCE_SHIP_RATE,
	SCOUT_GROUP_RATE,
	SCOUT_RESET_DISCOUNT_RATE,
	STAMINA_DISCOUNT_RATE,
	PVPCOST_DISCOUNT_RATE,
	DAILY_MISSION_REWARD_RATE,
	QUEST_REQ_STAMINA_RATE,
	QUEST_RESOURCE_REWARD_RATE,
	QUEST_WEEKLY_FORCE_OPEN,
	QUEST_ITEM_DROP_RATE,
	QUEST_CREW_DROP_RATE,
	SCOUT_RATE,
	COMBINE_BIG_SUCCESS_RATE,
	EXPEDITION_RESET_COUNT,
	QUEST_SP_SHIP_APPEAR_RATE,
	CREW_LEVELUP_DISCOUNT_RATE,
	SHARED_QUEST_RATE = 23,
	AREA_TRAVEL_OPEN,
	AREA_ADVENT_OPEN
}
