public enum BTL_SHIP_TYPE
{
	MOTHER = 0,		//母艦
	TRANS,			//輸送船
	FRIGATE,		//フリゲート
	RESOURCE_GOLD,	//資源船（お金）
	RESOURCE_FOOD,	//資源船（食料）

	MONSTER,		//モンスター

	FORT,			//要塞：本体
	FORT_SUB,		//要塞：帆船

	TREASURE,		//宝箱

	/// <summary>
	/// MAX counts all nine ship kinds.
	/// </summary>
	MAX,
}
