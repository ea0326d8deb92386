public enum AD_TYPE
{
	ATTACK = 0,
	DEFENSE,
}
