using UnityEngine;

public enum SHIP_FIND_TYPE
{
	/// <summary>
	/// MAX counts the types and stays last.
	/// </summary>
	NONE,			// 何もしないタイプ
	FIND_NEAREST,	// 一番近くにいる敵船を狙うタイプ
	FORWARD_ONLY,	// 前方に追従しているタイプ
	MAX,			// ~
}
