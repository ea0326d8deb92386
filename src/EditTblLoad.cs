/*
 * Table loader for the edit tool. It maps each of its seven data file names to the row type the
 * file holds and exposes that map through DataDefine for the DataTableLoader base. Awake keeps the
 * loader alive across scene loads and then runs the base Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エディット用テーブルローダー.
/// </summary>
public class EditTblLoad : DataTableLoader
{
	//-------------------------------------------------------------------------
	// 変数定義.
	//-------------------------------------------------------------------------
	/// <summary>
	/// データ定義.
	/// </summary>
	readonly Dictionary<string, Type> datas = new Dictionary<string, Type>()
	{
		{ "ui_dialog_data.txt", typeof(UIDialogData) },
		{ "character_data.txt", typeof(CharacterData) },
		{ "unit_data.txt", typeof(BtlUnitData) },
		{ "placement_data.txt", typeof(BtlShipPlacementData) },
		{ "placement_ex_data.txt", typeof(BtlShipPlacementExData) },
		{ "formation_data.txt", typeof(BtlShipFormationData) },
		{ "formation_debug_data.txt", typeof(BtlShipFormationDebugData) },
	};

	//-------------------------------------------------------------------------
	// プロパティ.
	//-------------------------------------------------------------------------
	/// <summary>
	/// データ定義.
	/// </summary>
	public override Dictionary<string,Type> DataDefine { get{ return datas; } }

	//-------------------------------------------------------------------------
	// メソッド.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake()
	{
		// 非破棄設定.
		DontDestroyOnLoad(this);
		
		// DontDestroyOnLoad on a component keeps its whole GameObject, which Unity requires to be
		// a root object; the base Awake runs after that call.
		base.Awake();
	}
}
