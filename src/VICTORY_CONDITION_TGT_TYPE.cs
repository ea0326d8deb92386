using UnityEngine;

public enum VICTORY_CONDITION_TGT_TYPE
{
	/// <summary>
	/// NONE is -1 so SHIP is 0.
	/// </summary>
	NONE = -1,
	SHIP,		// 船一隻
	CHARA,		// キャラ一体
	CHARA_ALL,	// すべてのキャラ
	SHIP_OBJECT,	// オブジェクト
}
