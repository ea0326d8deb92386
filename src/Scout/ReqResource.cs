namespace Scout
{
	/// <summary>
	/// Currency a scout lineup is bought with. The server's resource_type is cast straight to this,
	/// so the values are the item ids of ItemDef (gold 1, food 2, gem 3).
	/// </summary>
	public enum ReqResource
	{
		Gold		= ItemDef.GOLD,
		Food		= ItemDef.FOOD,
		Gem			= ItemDef.CP,
		GachaPoint	= ItemDef.FREE_GACHA_POINT,
		DecoPoint	= ItemDef.DECORATION_POINT,
	}
}
