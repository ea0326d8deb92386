/// <summary>
/// Target selector with two values: none, or TEKI.
/// </summary>
public enum IKARI_TGT
{
	NONE,
	TEKI
}
