using UnityEngine;

public enum SEARCH_TYPE
{
	/// <summary>
	/// Implicit ordinals; NEAREST_LINE was placed last so earlier values keep their numbers.
	/// </summary>
	NEAREST,		// 一番近いTxコンポーネント
	FARTHEST,		// 一番遠いTxコンポーネント
	RANDOM,			// ランダム
	MAX_HP,			// HPが最大
	MIN_HP,			// HPが最小
	ALL,			// 全て
	NEAREST_LINE,	// 味方のレーンでの最寄り
}
