/// <summary>
/// Gacha type codes starting at one, so zero has no name and Stepup is six.
/// </summary>
public enum GachaTypeDef
{
	Tutorial = 1,
	Normal,
	Premium,
	Area,
	StartDash,
	Stepup
}
