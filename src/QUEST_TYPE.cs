/// <summary>
/// Quest types (SvQuestData.type) the battle start checks: type 9 quests are expeditions.
/// </summary>
public enum QUEST_TYPE
{
	EXPEDITION = 9,
}
