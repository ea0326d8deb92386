/// <summary>
/// Formation editing modes for selecting or moving ships and building or moving templates.
/// </summary>
public enum FormationSetMode
{
	NONE,
	SELECT_SHIP,
	MOVE_SHIP,
	BUILD_TEMP,
	DRAG_BUILD,
	MOVE_TEMP
}
