/// <summary>
/// Three range kinds are numbered 0 to 2, and MAX follows them with value 3.
/// </summary>
public enum DEF_RANGE_TYPE
{
	MOVE_ALL_RANGE,
	TGT_DEAD_RETURN,
	MY_SHIP_ONLY,
	MAX
}
