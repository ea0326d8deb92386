/// <summary>
/// SOLDIER is 0 and HERO is 1, so MAX is 2; NONE is -1.
/// </summary>
public enum BTL_CHARA_TYPE
{
	NONE = -1,
	SOLDIER = 0,
	HERO,

	MAX,
}
