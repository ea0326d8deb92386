using UnityEngine;

public enum SHIP_MOVE_TYPE
{
	/// <summary>
	/// Starts at 1, so zero is not a move type.
	/// </summary>
	STRAIGHT = 1,			// まっすぐに進むモード
	NEAREST_SHIP,			// 一番近い船についていくモード
	STRAIGHT_TO_ANY_LINE,	// 指定したレーンまでまっすぐ進むモード
}
