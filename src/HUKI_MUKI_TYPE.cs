/// <summary>
/// Speech-bubble facing modes: follow the character's rotation, or circle.
/// </summary>
public enum HUKI_MUKI_TYPE
{
	CHARA_ROT,
	CIRCLE
}
