/// <summary>
/// Item type ids as the scout shop sees them; ScoutCell switches on them as ints, so they are
/// constants with the ItemDef values.
/// </summary>
public static class ItemTypeDef
{
	public const int ITEM_GOLD = ItemDef.GOLD;
	public const int ITEM_FOOD = ItemDef.FOOD;
	public const int ITEM_GEM = ItemDef.CP;
	public const int ITEM_ID_GACHA_POINT = ItemDef.FREE_GACHA_POINT;
	public const int ITEM_DECO_POINT = ItemDef.DECORATION_POINT;

	/// <summary>
	/// Premium items exchanged for points: a hero exchange shows the hero, a crew exchange no item.
	/// </summary>
	public const int ITEM_POINT_DEFINE_HERO_EXCHANGE = ItemDef.HERO;
	public const int ITEM_POINT_DEFINE_CREW_EXCHANGE = ItemDef.CREW;
}
