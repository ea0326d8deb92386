/// <summary>
/// QUEST, PVP and TEST are 0 to 2; MAX is 3, and BOSS shares QUEST's value.
/// </summary>
public enum BATTLE_ID
{
	NONE = -1,

	QUEST,
	PVP,
	TEST,
	
	MAX,
	BOSS = QUEST,
}
