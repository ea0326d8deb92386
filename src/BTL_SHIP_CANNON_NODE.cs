/// <summary>
/// CANNON01 to CANNON14 map to 0 through 13, so MAX is 14.
/// </summary>
public enum BTL_SHIP_CANNON_NODE
{
	CANNON01 = 0,
	CANNON02,
	CANNON03,
	CANNON04,
	CANNON05,
	CANNON06,
	CANNON07,
	CANNON08,
	CANNON09,
	CANNON10,
	CANNON11,
	CANNON12,
	CANNON13,
	CANNON14,

	MAX,
}
