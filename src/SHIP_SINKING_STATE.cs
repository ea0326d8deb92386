using UnityEngine;

public enum SHIP_SINKING_STATE
{
	/// <summary>
	/// NONE is 0, the normal afloat default.
	/// </summary>
	NONE,		// 沈没ステータスなし（浮いている通常状態のこと）
	SINKING,	// 沈没中
	SINKED,		// 沈没完了
}
