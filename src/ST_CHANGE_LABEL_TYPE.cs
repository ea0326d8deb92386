/*
 * Label kinds for status changes: NONE at 0, followed by five stats.
 */
using UnityEngine;

public enum ST_CHANGE_LABEL_TYPE
{
	NONE,
	ATTACK,
	SPEED,
	RANGE,
	GUARD,
	HP,
}
