/// <summary>
/// Ticket ids of a gacha pack's point; they are item ids (ItemDef). COIN is gold.
/// </summary>
public enum PointKind
{
	COIN				= ItemDef.GOLD,
	FOOD				= ItemDef.FOOD,
	CP					= ItemDef.CP,
	MULTI_GACHA_TICKET	= ItemDef.GACHA_TICKET,
	FREE_GACHA_TICKET	= ItemDef.FREE_GACHA_POINT,
}
