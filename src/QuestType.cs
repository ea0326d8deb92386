/// <summary>
/// Quest types (SvQuestData.type): 8 is a friend-share quest with an expiry, 9 an expedition.
/// </summary>
public enum QuestType
{
	FRIEND		= 8,
	EXPEDITION	= 9,
}
