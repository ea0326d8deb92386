/// <summary>
/// Filters for live battle objects: all, characters only or ship objects, by side.
/// </summary>
public enum GET_LIVE_BTL_OBJECT_TYPE
{
	ALL,
	ALL_CHARA,
	ALL_SHIPOBJ,
	ALL_MIKATA,
	ALL_MIKATA_CHARA,
	ALL_MIKATA_SHIPOBJ,
	ALL_TEKI,
	ALL_TEKI_CHARA,
	ALL_TEKI_SHIPOBJ
}
