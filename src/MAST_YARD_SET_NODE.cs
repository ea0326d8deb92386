/*
 * Yard set node indices run from 0 through 9, and MAX equals 10, the number of nodes.
 */
using UnityEngine;

public enum MAST_YARD_SET_NODE
{
	MAST_YARD_SET_NULL0,
	MAST_YARD_SET_NULL1,
	MAST_YARD_SET_NULL2,
	MAST_YARD_SET_NULL3,
	MAST_YARD_SET_NULL4,
	MAST_YARD_SET_NULL5,
	MAST_YARD_SET_NULL6,
	MAST_YARD_SET_NULL7,
	MAST_YARD_SET_NULL8,
	MAST_YARD_SET_NULL9,
	//~
	MAX,
}
