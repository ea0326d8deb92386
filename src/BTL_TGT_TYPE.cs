public enum BTL_TGT_TYPE
{
	ANY = 0,								//誰でもターゲットになる
	UNIT,									//ユニットがターゲットになる
	SHIP_OBJECT,							//船の物体がターゲットになる
	WEAPON,									//設置兵器がターゲットになる
	RESOURCE,								//資源がターゲットになる
	MAST,									//船のマストがターゲットになる
	SOLDIER,								//上陸して兵士となったユニット
	HERO,									//上陸して傭兵となったユニット
	RANGE_LONG,								//遠距離攻撃時にターゲットになる船
	RANGE_CLOSE,							//近距離攻撃時にターゲットになる船
	HEAL,									//治療
	HEAL_UNIT,								//治療：ユニット
	HEAL_SHIP,								//治療：船
	/// <summary>
	/// NONE here means the user itself, not an absent target.
	/// </summary>
	NONE,									//自分自身

	/// <summary>
	/// Entries from here on match by ship type; they come after the general kinds, so their values
	/// depend on the count above.
	/// </summary>
	BTL_SHIP_TYPE_MOTHER,					//BattleShipTypeが母艦
	BTL_SHIP_TYPE_TRANS,					//BattleShipTypeが輸送船
	BTL_SHIP_TYPE_FRIGATE,					//BattleShipTypeがフリゲート
	BTL_SHIP_TYPE_ARMOR,					//BattleShipTypeが装甲船
	BTL_SHIP_TYPE_SUPPORT,					//BattleShipTypeがサポート船
	BTL_SHIP_TYPE_RESOURCE,					//BattleShipTypeが資源船
	BTL_SHIP_TYPE_TRAP,						//BattleShipTypeがトラップ
	BTL_SHIP_TYPE_MONSTER,					//BattleShipTypeがモンスター船
	BTL_SHIP_TYPE_FORT,
	FLY,									//飛んでいる対象

	MAX,
}
