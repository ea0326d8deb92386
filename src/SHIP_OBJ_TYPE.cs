using UnityEngine;

// オブジェクトのタイプ別
public enum SHIP_OBJ_TYPE
{
	/// <summary>
	/// Implicit ordinals from 0; ATTACK is the default.
	/// </summary>
	ATTACK,			// 攻撃系
	RESOURCE,		// 資源
	OBJECT,			// オブジェクト
	GENERATOR,		// HERO以外の出撃装置
	GENERATOR_HERO,	// HERO出撃装置
	TRAP,			// 設置トラップ
	NONE = ATTACK,
}
