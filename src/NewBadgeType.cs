/// <summary>
/// New-badge bits SimNewBadgeManager.InvalidateBadge takes as ints; DECK is the PvP (defence
/// deck) battle log.
/// </summary>
public static class NewBadgeType
{
	public const int DECK = UserDataManager.NEW_BADGE_LOG;
}
