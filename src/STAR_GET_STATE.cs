/*
 * Star conditions stored as bit flags; MAX combines all three and equals 7.
 */
using UnityEngine;

[System.Flags]
public enum STAR_GET_STATE
{
	NONE = 0,

	GET_FLAG	= (1 << 0),	// クリアしたら獲得条件
	HP_HALF		= (1 << 1),	// HPが半分以上で獲得条件
	HP_FULL		= (1 << 2),	// HPが満タン以上で獲得条件

	MAX = GET_FLAG | HP_HALF | HP_FULL,
}
