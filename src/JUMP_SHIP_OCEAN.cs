/// <summary>
/// Jump routes between ship and ocean, each naming where the jump starts and where it ends.
/// </summary>
public enum JUMP_SHIP_OCEAN
{
	SHIP_TO_SHIP,
	SHIP_TO_OCEAN,
	OCEAN_TO_SHIP,
}
