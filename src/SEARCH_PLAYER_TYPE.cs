using UnityEngine;

public enum SEARCH_PLAYER_TYPE
{
	/// <summary>
	/// Ordered from the narrowest group, the unit itself, to enemies.
	/// </summary>
	MYSELF,
	MYSHIP,			// 同じ船に乗っている味方
	MIKATA,			// 味方
	TEKI,			// 敵
}
