/*
 * Stat kinds for a ship object, numbered 0 to 12 in declaration order.
 */
using UnityEngine;

public enum SHIP_OBJ_INFO_TYPE
{
	HP,
	ATTACK,
	PERCENT_ATTACK,
	RANGE,
	INTERVAL,
	RECOVERY,
	RESOURCE,
	HERO_HP,
	HERO_ATK,
	EXP,
	SKILL_RELOAD,
	HERO_SUPORT,
	DAMAGE_CUT,

}
