/// <summary>
/// Six members are numbered 0 to 5, with NONE as 0, the default value.
/// </summary>
public enum ColorTypeDef
{
	NONE,
	GREEN,
	BLUE,
	RED,
	ALL,
	WHITE
}
