/// <summary>
/// Reward categories the map result merges into its first three slots: gold, food and coin (gems).
/// </summary>
public enum CATEGORY
{
	GOLD = ItemDef.GOLD,
	FOOD = ItemDef.FOOD,
	COIN = ItemDef.CP,
}
