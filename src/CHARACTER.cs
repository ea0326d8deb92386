/// <summary>
/// Special character ids of a drama talker: EMPTY (-1) is no character, CREW the placeholder for
/// the entering crew member (DramaDef.DYNAMIC_CHARA_CREW_ID).
/// </summary>
public enum CHARACTER
{
	EMPTY	= DramaDef.INVALID_CHARA_ID,
	CREW	= DramaDef.DYNAMIC_CHARA_CREW_ID,
}
