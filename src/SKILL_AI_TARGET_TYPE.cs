using UnityEngine;

public enum SKILL_AI_TARGET_TYPE
{
	/// <summary>
	/// ALL is 0 and the default target filter.
	/// </summary>
	ALL,			// 全て
	HIT_RANGE,		// ヒットレンジ
	ATTACK_RANGE,	// 攻撃射程
	HIT_RANGE_MIKATA,	// ヒットレンジ味方
	ATTACK_RANGE_MIKATA,	// 攻撃射程味方
	CANNON_TARGET,
	NONE = ALL,	// no target needed
}
