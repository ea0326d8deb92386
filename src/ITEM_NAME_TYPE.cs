/// <summary>
/// Categories that pick how an item's name is shown, covering heroes, ships and tickets.
/// </summary>
public enum ITEM_NAME_TYPE
{
	NAME,
	HERO,
	CREW,
	SHIP,
	SHIP_OBJECT,
	LANDMARK,
	STAMINA,
	PVP,
	HERO_WANTED_POSTER,
	SHIP_DRAWING,
	TRAINING_ITEM,
	RESOURCE_TICKET
}
