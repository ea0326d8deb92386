/*
 * Ship part nodes from top to bottom; MAX equals 3, their count.
 */
using UnityEngine;

public enum SHIP_PART_NODE
{
	SHIP_TOP,
	SHIP_CENTER,
	SHIP_BOTTOM,
	//~
	MAX,
}
