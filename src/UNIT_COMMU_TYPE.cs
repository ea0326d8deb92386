using UnityEngine;

public enum UNIT_COMMU_TYPE
{
	/// <summary>
	/// Starts at 1, so zero is not a type.
	/// </summary>
	HERO_LEVEL = 1, 	// ヒーロレベル
	HERO_HP,			// HP
	HERO_ATK,			// 攻撃力
	CREW_TOTAL_LEVEL,	// 乗組員レベル
	AGITO_LEVEL,		// 拠点レベル
	PLAYER_LEVEL,		// プレイヤーレベル
	QUEST,				// クエスト
	RTS_RANDOM,			// RTSランダム
	AWAKENING,			// 覚醒回数
	ENCOUNTER,			// 出会い
}
