/*
 * Skill AI kinds: NONE is 0, then three types, then MAX at 4 as the bound.
 */
using UnityEngine;

public enum SKILL_AI_TYPE
{
	NONE = 0,
	TYPE_1,
	TYPE_2,
	TYPE_3,
	MAX,
}
