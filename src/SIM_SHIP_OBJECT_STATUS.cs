/// <summary>
/// Slot values of a ship level's obj_list: 0 marks a slot that is still locked at that level.
/// </summary>
public enum SIM_SHIP_OBJECT_STATUS
{
	LOCK = 0,
}
