using UnityEngine;

// 演出再生オブジェクトタイプ
public enum SIM_PERFORMANCE_OBJ
{
	/// <summary>
	/// MAX counts the performer types.
	/// </summary>
	SHIP,	// 船
	HERO,	// ヒーロー
	CREW,	// クルー
	//~
	MAX,
}
