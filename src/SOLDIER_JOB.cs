/*
 * Soldier jobs; none are listed, so MAX is 0, right after NONE at -1.
 */
using UnityEngine;

public enum SOLDIER_JOB
{
	NONE = -1,
	MAX,
}
