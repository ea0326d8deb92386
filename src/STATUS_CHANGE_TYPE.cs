using UnityEngine;

public enum STATUS_CHANGE_TYPE
{
	/// <summary>
	/// NONE is 0; MAX counts all change types.
	/// </summary>
	NONE,
	SLEEP,
	MUTEKI,
	ATK_CHANGE,
	SPD_CHANGE,
	ATK_SPD_CHANGE,
	GUARD,
	RANGE_CHANGE,
	HIT_RANGE_CHANGE,
	/// <summary>
	/// Members from here carry comments on their effect.
	/// </summary>
	CHANGE_TGT_TYPE,	// 狙うタグを変更する
	PARALYSIS,			// 麻痺する（動けなくなる）
	CLEAR_DEBUFF,		// 毒と麻痺回復
	AI_STOP,			// Aiの停止
	PROVOKE,			// 挑発状態（護衛タグを敵に狙わせる）
	POISON,				// 毒
	/// <summary>
	/// The ONCE members each block one effect a single time.
	/// </summary>
	PARALYSIS_INVALID_ONCE,	// 一度だけ麻痺を無効化する
	POISON_INVALID_ONCE,	// 一度だけ毒を無効化する
	DEBUFF_INVALID_ONCE,	// 一度だけデバフ系（毒、麻痺、Aiストップ等）の効果を無効化する
	//~
	MAX,
}
