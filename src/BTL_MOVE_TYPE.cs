/// <summary>
/// JUMP, BRIDGE, FLY and SHIP_OBJ take 0 to 3; there is no MAX member.
/// </summary>
public enum BTL_MOVE_TYPE
{
	JUMP = 0,
	BRIDGE,
	FLY,
	SHIP_OBJ,
}
