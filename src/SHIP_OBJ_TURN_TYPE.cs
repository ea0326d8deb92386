using UnityEngine;

// オブジェクトの回転タイプ
public enum SHIP_OBJ_TURN_TYPE
{
	/// <summary>
	/// NONE is 0, the default for no turning.
	/// </summary>
	NONE,		// 回転しない
	HEAD,		// 上（頭）だけ回転
	ALL,		// 全て回転
}
