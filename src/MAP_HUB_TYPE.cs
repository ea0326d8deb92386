using UnityEngine;

/// <summary>
/// Starts at 1, so a default-initialised field of this type holds 0, which names no member.
/// </summary>
public enum MAP_HUB_TYPE
{
	HUB = 1,		// ハブ（宿屋）
	TREASURE,		// 宝箱
	TOWN,			// 街（無いけど）
	PVP,			// 対人戦
	TREASURE_GOLD,		// 金宝箱
	TREASURE_GOLD_LARGE,	// 黄金宝箱
	FRIEND_SHARE,		// フレンド貸出
}
