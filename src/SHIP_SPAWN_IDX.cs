/*
 * Named index into ship spawn data; SHIP_IDX, at 0, is its only entry.
 */
using UnityEngine;

public enum SHIP_SPAWN_IDX
{
	SHIP_IDX,

}
