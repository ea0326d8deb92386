/*
 * Ship course sides; MAX equals 2, the number of directions.
 */
using UnityEngine;

public enum SHIP_COURSE_TYPE
{
	RIGHT,
	LEFT,
	//~
	MAX,
}
