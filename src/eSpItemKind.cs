/// <summary>
/// Item kinds of special rewards, as item ids for ItemUtil: a ship won on the map.
/// </summary>
public enum eSpItemKind
{
	eShip = ItemDef.SHIP,
}
