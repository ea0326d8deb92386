/*
 * Sim icon kinds; NONE is 0 and MAX, which is 4, bounds the list.
 */
using UnityEngine;

public enum SIM_ICON_TYPE
{
	NONE,
	PUB,
	HERO_LIST,
	TRAINING,
	//~
	MAX,
}
