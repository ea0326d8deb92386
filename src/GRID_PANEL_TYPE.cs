/// <summary>
/// Grid panel kinds: ship, the OSEAN value, or outside the grid.
/// </summary>
public enum GRID_PANEL_TYPE
{
	SHIP,
	OSEAN,
	OUT
}
