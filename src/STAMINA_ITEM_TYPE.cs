using UnityEngine;

public enum STAMINA_ITEM_TYPE
{
	/// <summary>
	/// FULL is 0 and the default.
	/// </summary>
	FULL,	// スタミナ全回復
	VALUE,	// スタミナ固定回復
}
