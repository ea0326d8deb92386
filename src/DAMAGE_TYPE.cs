/// <summary>
/// Five damage kinds are numbered 0 to 4, with PHYSICAL as 0, the default value.
/// </summary>
public enum DAMAGE_TYPE
{
	PHYSICAL,
	KAIHUKU,
	GUIDE,
	DIRECT,
	PERCENT
}
