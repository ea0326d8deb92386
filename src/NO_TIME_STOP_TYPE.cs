using UnityEngine;

// 時間が止まらないオブジェクトタイプなど
public enum NO_TIME_STOP_TYPE
{
	/// <summary>
	/// Picks how much of an object keeps running while game time is stopped.
	/// </summary>
	NONE,		// 全て止まる
	MOTION_ONLY,	// モーション（アニメーション）の時だけ止まる
	ALL,		// 全て止まらない
}
