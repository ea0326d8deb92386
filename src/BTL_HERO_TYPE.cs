/// <summary>
/// SWORD, ARCHER and SHIELD are 0 to 2, making MAX equal 3.
/// </summary>
public enum BTL_HERO_TYPE
{
	SWORD = 0,
	ARCHER,
	SHIELD,

	MAX,
}
