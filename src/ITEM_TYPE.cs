/// <summary>
/// Item kind of the ship design drawings (the "draught" a ship upgrade needs), as an int for
/// GetItemData.
/// </summary>
public static class ITEM_TYPE
{
	public const int DRAUGHT = ItemDef.SHIP_DESIGN_DRAWING;
}
