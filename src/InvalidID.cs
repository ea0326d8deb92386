/*
 * Names 0 as the invalid value for every kind of ID, both master data IDs and run-time IDs. Every
 * entry is a const set to 0, so an ID equal to its entry means no ID, and valid IDs of any kind
 * are nonzero. As consts, the values are compiled into each place that uses them.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////
///**
 //* 各IDの無効値を定義.
 //*/
/////////////////////////////////////////////////////////////////////////////////
public class InvalidID{
	////////////////////////////////////////////////////////////////////////////////
	///**
	 //* マスタ.
	 //*/
	////////////////////////////////////////////////////////////////////////////////
	//// プレイヤー.
	public const int USER				= 0;
	//// ユニット.
	public const int UNIT				= 0;
	//// 船戦艦.
	public const int SHIP				= 0;
	// 船オブジェクト
	public const int SHIP_OBJECT		= 0;
	// 船オブジェクト
	public const int SHIP_OBJECT_WEAPON = 0;
	//// スキル.
	public const int SOLDIER_SKILL		= 0;
	//// 配置拡張.
	public const int PLACEMENT_EX		= 0;

	////////////////////////////////////////////////////////////////////////////////
	///**
	 // * 実行時.
	 // */
	////////////////////////////////////////////////////////////////////////////////
	//// エフェクト.
	public const int EFFECT				= 0;
	//// 攻撃情報.
	public const int ATTACK				= 0;
	//// 飛翔体.
	public const int ATTACK_FLY			= 0;
	//// 攻撃判定.
	public const int ATTACK_HIT			= 0;
	//// 状態変化エフェクト.
	public const int STATUS_CHANGE		= 0;
	// グリッド
	public const int GRID				= 0;
	/// <summary>
	/// Like every other entry, these two are 0.
	/// </summary>
	public const int ITEM_KIND			= 0;
	public const int EFFECT_PLAY		= 0;

	/// <summary>
	/// Also 0, so a colour type or character ID of 0 counts as unset.
	/// </summary>
	public const int COLOR_TYPE			= 0;
	public const int CHARACTER 			= 0;
}
