/// <summary>
/// Item kind of the ship design drawings, as an int for GetItemData.
/// </summary>
public static class ItemType
{
	public const int DRAWING = ItemDef.SHIP_DESIGN_DRAWING;
}
