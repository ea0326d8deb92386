/// <summary>
/// Kinds of icon: units, ships and objects, plus items shown in several result contexts.
/// </summary>
public enum IconType
{
	Hero,
	Crew,
	Ship,
	SortieShip,
	Obj,
	Item,
	ItemRtsResult,
	ItemLoginBonus,
}
