/// <summary>
/// RIGHT is 0 and LEFT is 1, so MAX is 2 as the count.
/// </summary>
public enum BUKI_TYPE
{
	RIGHT = 0,
	LEFT,

	MAX,
}
