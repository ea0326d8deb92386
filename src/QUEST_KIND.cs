using UnityEngine;

public enum QUEST_KIND
{
	/// <summary>
	/// NONE is 0 so an unset field reads as no kind.
	/// </summary>
	NONE = 0,
	MAIN,		// メイン：本編
	SUB,		// サブ：サブイベント
	SPECIAL,	// スペシャル：特殊
	CHARACTER,	// キャラクター：海賊生活
	FREE,		// フリー：自由出撃
	EVENT,		// イベント
	//~
	MAX,
	// Names QuestUtil uses for these kinds (GameDef.QUEST_*).
	NORMAL = MAIN, EXTRA = SPECIAL, ADD_LINK = CHARACTER, FREE_MISSION = FREE, TRAVEL_EVENT = EVENT,
	FRIEND_SHARE = GameDef.QUEST_FRIEND_SHARE, EXPEDITION = GameDef.QUEST_EXPEDITION,
}
