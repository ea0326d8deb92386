/// <summary>
/// Item kinds with their own use action. ItemUtil switches on them together with plain int ids,
/// so they are int constants with the ItemDef values.
/// </summary>
public static class ITEM_KIND
{
	public const int SHIP_DRAWING = ItemDef.SHIP_DESIGN_DRAWING;
	public const int HERO_WANTED_POSTER = ItemDef.HERO_WANTED_POSTER;
}
