using UnityEngine;

public enum QUEST_CONDITION
{
	/// <summary>
	/// NONE is 1, so zero is outside the range and QUEST is 2.
	/// </summary>
	NONE = 1,
	QUEST,		// クエスト
	DRAMA,		// ドラマ
	AREA,		// エリア
	PORT,		// ポート
	WEEK,		// 期間限定報酬
	//~
	MAX,
}
