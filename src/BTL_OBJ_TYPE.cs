/// <summary>
/// CHARA is 0 through MOTHER_CANNON at 3; NONE is -1 and there is no MAX.
/// </summary>
public enum BTL_OBJ_TYPE
{
	NONE = -1,
	CHARA = 0,
    SHIP_OBJ,
    MONSTER,
    MOTHER_CANNON,
}
