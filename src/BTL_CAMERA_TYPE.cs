/// <summary>
/// Holds only NORMAL at 0, so MAX is 1 as the count.
/// </summary>
public enum BTL_CAMERA_TYPE
{
	NORMAL = 0,

	MAX
}
