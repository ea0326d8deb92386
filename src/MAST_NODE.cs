/*
 * Mast node indices; MAX equals 3, the number of listed nodes.
 */
using UnityEngine;

public enum MAST_NODE
{
	MAST_NULL0,
	MAST_NULL1,
	MAST_NULL2,
	//~
	MAX,
}
