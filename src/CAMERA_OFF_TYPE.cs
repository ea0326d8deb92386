/// <summary>
/// Four values, NONE through XZ_SIZE_OFF, are numbered 0 to 3, with no MAX.
/// </summary>
public enum CAMERA_OFF_TYPE
{
    NONE = 0,
    XZ_OFF,
    SIZE_OFF,
    XZ_SIZE_OFF
}
