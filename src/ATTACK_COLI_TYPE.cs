/// <summary>
/// Lists SPHERE, CIRCLE, CAPSULE and BOX from 0; MAX equals 4, their count.
/// </summary>
public enum ATTACK_COLI_TYPE
{
	SPHERE = 0,
	CIRCLE,
	CAPSULE,
	BOX,

	MAX,
}
