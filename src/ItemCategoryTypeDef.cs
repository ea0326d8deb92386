/// <summary>
/// Reward categories the free gacha draws: heroes and crew (ItemDef ids).
/// </summary>
public enum ItemCategoryTypeDef
{
	Hero = ItemDef.HERO,
	Crew = ItemDef.CREW,
}
