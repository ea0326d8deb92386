/// <summary>
/// SHAKE_NONE is 0, SHAKE_1 to SHAKE_5 follow, and MAX equals 6.
/// </summary>
public enum BTL_CAMERA_SHAKE
{
	SHAKE_NONE = 0,
	SHAKE_1,
	SHAKE_2,
	SHAKE_3,
	SHAKE_4,
	SHAKE_5,

	MAX
}
