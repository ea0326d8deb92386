using UnityEngine;

public enum SIM_RESOURCE_ICON_TYPE
{
	/// <summary>
	/// NONE is 0 so an unset icon shows no resource.
	/// </summary>
	NONE,
	FOOD,		// 食料
	GOLD,		// 金
	GEM,		// ダイヤ
}
