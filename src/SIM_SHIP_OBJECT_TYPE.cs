using UnityEngine;

// 設置物の設置タイプ別
public enum SIM_SHIP_OBJECT_TYPE
{
	/// <summary>
	/// BASE is 0 and so the default placement.
	/// </summary>
	BASE,		// 置き換えタイプ
	ADD,		// 付与タイプ
	ADD_FIX,	// 動かない付与タイプ
	ADD_NULL,	// 位置を取得するだけのタイプ
}
