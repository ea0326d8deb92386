using UnityEngine;

public enum RETURN_SHIP_TYPE
{
	/// <summary>
	/// MAX counts the choices and stays last.
	/// </summary>
	MY_SHIP,		// 自分の船
	MOTHER_SHIP,	// マザーシップ
	NEAREST_SHIP,	// 一番近い船
	WAIT,			// 待機
	MAX,			// ~
}
