/// <summary>
/// OFF is 0 and ON is 1; the enum has no other members.
/// </summary>
public enum CHARA_EXIST
{
	OFF = 0,
	ON,
}
