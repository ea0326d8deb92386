/*
 * Targets a status change can reach: all units, or the next unit.
 */
using UnityEngine;

public enum STATUS_CHANGE_TARGET_TYPE
{
	ALL_UNIT,		// 全てのユニット（PASSIVE_TGT.csと同じ書き方）
	NEXT_UNIT,		// 次に生成されるユニット（スキル発動後に生成しても効果がある）
}
