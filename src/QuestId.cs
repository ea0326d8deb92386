/// <summary>
/// Quests after which the map plays a tutorial step. SCOUT_1 (104) and START_RESOURCE_00 (204) are
/// the quests the scout and resource-ship tutorials follow. The ids of the others are not known
/// here; they keep declaration order below the first quest id (101), so they match no quest.
/// </summary>
public enum QuestId
{
	SCOUT_0,
	SORTTIE_SELECT_3,
	RESOURCE_0,
	BATTLE_8,
	BATTLE_14,
	BATLLE_27,
	RESOURCE_21,
	BATTLE_19,
	BATTLE_31,
	BOSS_16,
	SORTTIE_SELECT_9,
	RESUPPLY_19,

	SCOUT_1				= 104,
	START_RESOURCE_00	= 204,
}
