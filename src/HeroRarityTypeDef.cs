/// <summary>
/// Hero rarity grades. Golden (3) and above count as high rarity, as selling asks twice from 3.
/// </summary>
public enum HeroRarityTypeDef
{
	Golden = 3,
}
