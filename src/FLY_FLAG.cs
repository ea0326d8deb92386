/// <summary>
/// Flight progress flags: none, waiting, playing, and ended.
/// </summary>
public enum FLY_FLAG
{
	NONE,
	WAIT,
	PLAY,
	END
}
