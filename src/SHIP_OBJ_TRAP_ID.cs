using UnityEngine;

// 船上の設置物ID
public enum SHIP_OBJ_TRAP_ID
{
	/// <summary>
	/// NONE is -1, so TRAP_BOMB is 0 and MAX counts the traps.
	/// </summary>
	NONE = -1,
	TRAP_BOMB,				// トラップ爆弾（小）
	TRAP_BOMB_L,			// トラップ爆弾（大）
	FORT_BOMB_S,			// 要塞クエスト専用爆弾
	FORT_BOMB_M,			// 要塞クエスト専用爆弾
	FORT_BOMB_L,			// 要塞クエスト専用爆弾
	FORT_PARALYSIS_BOMB_00,	// タイダルウェイブ要塞クエスト専用爆弾
	//~
	MAX,
}
