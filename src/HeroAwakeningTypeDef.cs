/// <summary>
/// Awakening states from -1 to 2; uppercase aliases share values, so ToString may return either
/// name.
/// </summary>
public enum HeroAwakeningTypeDef
{
	Unrecognize = -1,
	Normal,
	AwakeningQuest,
	Awakening,
	NORMAL = Normal, NO = Normal, AWOKEN = Awakening, COMPLETED = Awakening,
}
