/*
 * Scope of a unit AI stop: none, attack, defence, or all.
 */
using UnityEngine;

// ユニットのAiが停止するタイプ
public enum UNIT_AI_STOP
{
	NONE,
	ATTACK,
	DEFENSE,
	ALL,
}
