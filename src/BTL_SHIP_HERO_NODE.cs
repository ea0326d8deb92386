/// <summary>
/// HERO_POS01 to HERO_POS05 map to 0 through 4, so MAX is 5.
/// </summary>
public enum BTL_SHIP_HERO_NODE
{
	HERO_POS01 = 0,
	HERO_POS02,
	HERO_POS03,
	HERO_POS04,
	HERO_POS05,

	MAX,
}
