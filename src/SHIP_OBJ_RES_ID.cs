/*
 * Resource tank identifiers start at 0; NONE is -1 and MAX is 4.
 */
using UnityEngine;

public enum SHIP_OBJ_RES_ID
{
	NONE = -1,
	RESOURCE_GOLD_TANK,
	RESOURCE_FOOD_TANK,
	RESOURCE_GOLD_TANK10,
	RESOURCE_FOOD_TANK10,
	//~
	MAX,
}
