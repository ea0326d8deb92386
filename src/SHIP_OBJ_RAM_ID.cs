/*
 * Ram identifiers; NONE is -1, so RAM_01 is 0 and MAX is 2.
 */
using UnityEngine;

public enum SHIP_OBJ_RAM_ID
{
	NONE = -1,
	RAM_01,
	RAM_02,
	//~
	MAX,
}
