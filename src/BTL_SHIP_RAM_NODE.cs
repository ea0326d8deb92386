/// <summary>
/// Only RAM01 at 0 exists, so MAX equals 1 as the count.
/// </summary>
public enum BTL_SHIP_RAM_NODE
{
	RAM01 = 0,

	MAX,
}
