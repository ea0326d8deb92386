using UnityEngine;

public enum SKILL_ATTACK_RANGE_TYPE
{
	/// <summary>
	/// Each member names its shape and whether it tests hit range or attack range.
	/// </summary>
	NONE_HIT,				// 球のヒットレンジのみ
	NONE_RANGE,				// 射程
	CIRCLE_HIT,				// ヒットレンジ（球）
	CIRCLE_HIT_TARGET,		// ヒットレンジ（球、攻撃対象判定用ステータス使用）
	CIRCLE_RANGE,			// 射程（球）
	CIRCLE_RANGE_TARGET,	// 射程（球、攻撃対象判定用ステータス使用）
	LINE_HIT,				// ヒットレンジ（直線）
	LINE_RANGE,				// 射程（直線）
	/// <summary>
	/// XZ variants ignore height when deciding if a target is in range.
	/// </summary>
	LINE_RANGE_XZ,			// 射程（直線、ｘｚ平面で射程内ならあたり判定）
	/// <summary>
	/// GRAD variants lower y as z grows, a downhill line.
	/// </summary>
	LINE_RANGE_GRAD,		// 射程（下り坂パターン）（直線、zに進むにつれてyは減る）
	LINE_RANGE_GRAD_XZ,		// 射程（下り坂パターン）（直線、zに進むにつれてyは減る、ｘｚ平面で射程内ならあたり判定）
}
