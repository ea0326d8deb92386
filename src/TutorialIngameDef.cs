/// <summary>
/// In-game tutorial IDs with explicit codes, grouped by the RTS, SIM and MAP prefixes and running
/// from 2 to 41 with no gaps. MAX takes the value after RTS_Color, 42, because an implicit value
/// follows the previous member. FIRST_BATTLE is declared after MAX with code 1, so it leaves MAX
/// unchanged, and None is 0.
/// </summary>
public enum TutorialIngameDef
{
	None				= 0,
	RTS_CrewDrop		= 2,
	RTS_WantedPoster	= 3,
	RTS_ShipDesignDrawing = 4,

	SIM_TreatCrew		= 5,
	SIM_Scout			= 6,
	SIM_RaiseResource	= 7,
	SIM_ShipObj			= 8,
	SIM_HeroType		= 9,
	SIM_Awakening		= 10,
	SIM_Training		= 11,
	SIM_Landmark		= 12,
	SIM_DailyMission	= 13,
	SIM_Chat			= 14,
	SIM_DefenseSetting	= 15,

	MAP_SortieSelect	= 16,
	MAP_EarnResource	= 17,
	MAP_PvP				= 18,
	
	RTS_Fort			= 19,
	RTS_Monster			= 20,
	RTS_TreasureShip	= 21,
	MAP_EventArea		= 22,
	MAP_ShareQuest		= 23,
	MAP_Expedition		= 24,
	MAP_Resource		= 25,
	MAP_SortieSelect2	= 26,
	MAP_SortieSelect3	= 27,
	MAP_ResourceShip	= 28,

	SIM_ShipDesignDrawing = 29,
	SIM_Evolution		= 30,
	SIM_CanEvolve		= 31,

	MAP_Scout			= 32,
	SIM_EarnResource	= 33,
	SIM_ResourceShip	= 34,
	RTS_Lose			= 35,
	SIM_Scout2			= 36,
	SIM_TreatCrew2		= 37,
	SIM_ResourceShip2	= 38,
	MAP_WeeklyQuest		= 39,
	RTS_BossArea01		= 40,
	RTS_Color			= 41,

	MAX,
	FIRST_BATTLE		= 1,	// the unused 1: before the first battle (UIButtonLock_Tutorial)
}
