using UnityEngine;

// 狙われるオブジェクトタイプ
public enum OBJ_FIND_TYPE
{
	/// <summary>
	/// ALL is pinned to 0, so it is the default for an unset field.
	/// </summary>
	ALL = 0,	// 全て
	SAME_SHIP,	// 同じ船
	OPPOSITE_SHIP,	// 敵の船
	SHIP,		// 船
	MY_SHIP,	// 自分の船
}
