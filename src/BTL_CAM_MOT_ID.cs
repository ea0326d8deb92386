/// <summary>
/// Four camera motions are numbered 0 to 3, MAX is 4, and NONE is -1.
/// </summary>
public enum BTL_CAM_MOT_ID
{
	NONE = -1,

	CAMERA_EXPLODE_SHAKE = 0,
	CAMERA_FULL_BROKEN,
	CAMERA_HALF_BROKEN,
	CAMERA_SHAKE,

	MAX,
}
