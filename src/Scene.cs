/// <summary>
/// Scene identifiers; None is 0, the default value, and the rest follow it.
/// </summary>
public enum Scene
{
	None,
	compose,
	event_map,
	expedition_map,
	gacha,
	map,
	scout,
	sim,
	opening,
}
