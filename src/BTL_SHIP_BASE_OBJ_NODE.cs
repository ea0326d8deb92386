/// <summary>
/// BASE_OBJ01 to BASE_OBJ05 map to 0 through 4, so MAX is 5.
/// </summary>
public enum BTL_SHIP_BASE_OBJ_NODE
{
	BASE_OBJ01 = 0,
	BASE_OBJ02,
	BASE_OBJ03,
	BASE_OBJ04,
	BASE_OBJ05,

	MAX,
}
