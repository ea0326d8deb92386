/*
 * Map series codes are numbered from 1, so zero matches no series.
 */
using UnityEngine;

public enum MAP_SERIES
{
	NORMAL		= 1,
	EVENT		= 2,
	EXPEDITION	= 3,
}
