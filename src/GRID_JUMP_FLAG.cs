/// <summary>
/// Grid jump flag with no jump, start, or end states.
/// </summary>
public enum GRID_JUMP_FLAG
{
	NONE,
	START,
	END
}
