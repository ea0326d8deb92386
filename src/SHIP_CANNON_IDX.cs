using UnityEngine;

public enum SHIP_CANNON_IDX
{
	/// <summary>
	/// Each member is a slot index within one cannon command record, in this order.
	/// </summary>
	SHIP_PL_IDX,	// 味方・敵
	SHIP_IDX,		// 船ID
	CANNON_IDX,		// 大砲ID
}
