/// <summary>
/// Item kinds the tutorials check for: ship design drawings and wanted posters (ItemDef ids).
/// </summary>
public enum C_ITEM_KIND
{
	SHIP_SKIN	= ItemDef.SHIP_DESIGN_DRAWING,
	WANTED		= ItemDef.HERO_WANTED_POSTER,
}
