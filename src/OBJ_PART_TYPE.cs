/*
 * Object part positions; BODY and HEAD are aliases of BOTTOM and TOP, values 0 and 2.
 */
using UnityEngine;

public enum OBJ_PART_TYPE
{
	BOTTOM,
	CENTER,
	TOP,
	//~
	MAX,
	BODY = BOTTOM, HEAD = TOP,
}
