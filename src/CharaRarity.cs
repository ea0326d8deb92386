/// <summary>
/// Hero rarity stars; MAX is the top rarity (five stars) a previewed hero is shown at.
/// </summary>
public enum CharaRarity
{
	MAX = 5,
}
