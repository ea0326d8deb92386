/*
 * Unit classes are numbered from 0 with NONE at -1; MAX equals 10, their count.
 */
using UnityEngine;

public enum UNIT_TYPE
{
	NONE = -1,
	SWORD,
	GUNNER,
	GIANT,
	THIEF,
	FLY,
	CASTER,
	HEALER,
	KNIGHT,
	SHIELD,
	CANNONEER,
	MAX,
}
