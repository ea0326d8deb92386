/*
 * Indices of the seven maps; MAX comes after them and equals 7, so it can serve as the map count.
 */
using UnityEngine;

public enum MAP_ID
{
	MAP01,
	MAP02,
	MAP03,
	MAP04,
	MAP05,
	MAP06,
	MAP07,
	//~

	MAX,
}
