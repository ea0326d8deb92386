/*
 * Makes a ship facility tappable in the edit scene. Basic facilities have their ShipObject on this
 * object and get a collider sized to the facility's grid footprint; added facilities may have it
 * on a child and get a fixed cube. Both loaders look up server data by facility ID (empty data in
 * the boot scene), store name, level and indices through EditTapObject.Load, and set the SIM_EDIT
 * layer. A tap hides the ship index's attack range circle, shows this facility's range, fills
 * EditInfoUI with a header and rows from CreateShipObjectInfo, and shows the victory condition UI
 * when that mode is on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦艦施設配置オブジェクトクラス.
/// </summary>
public class EditShipObject : EditTapObject
{
	//=========================================================================
	// 変数定義.
	//=========================================================================
	private ShipObject			m_ship_object;		// 戦艦施設（スクリプト）.
	private BoxCollider			m_tap_collider;		// タップ判定用コライダー.
	private SvShipObjectData	m_sv_ship_object_data;
	private Dictionary<string, string> m_info_dict = new Dictionary<string, string>();

	/// <summary>
	/// 読み込み(基本施設).
	/// </summary>
	public void LoadBasicFacility( int ship_index, int index )
	{
		// 戦艦施設（スクリプト）取得.
		m_ship_object = this.gameObject.GetComponent<ShipObject>();
		// Without a ShipObject the method returns before any base load runs, so no name, level or
		// index is stored and OnTapEvent ignores taps.
		if(m_ship_object == null)
		{
			return;
		}

		// サーバーデータ.
		m_sv_ship_object_data = EditMain.IsBootScene
			? new SvShipObjectData()
			: BaseDataManager.GetSvShipObjectData(m_ship_object.m_ship_obj_id);
		
		// 基底処理.
		Load(m_sv_ship_object_data.obj_name, m_ship_object.m_level, ship_index, index, TAP_OBJ_TYPE.SHIP_OBJECT);

		// タップ判定用コライダー.
		Vector3 size = Vector3.zero;
		if(m_ship_object != null)
		{
			// Width and depth are the footprint in cells times CELL_SIZE, and height is fixed at
			// 10; for a 3 by 2 footprint the box is 3 cells wide and 2 deep, and its center sits
			// at y 5.
			size.x = m_ship_object.m_cl_level_data.grid_range_w * BtlDef.CELL_SIZE;
			size.y = 10.0f;							// 船の上にあるので適当に高く.
			size.z = m_ship_object.m_cl_level_data.grid_range_h * BtlDef.CELL_SIZE;
		}
		AddCollider( size );

		// レイヤー設定.
		this.gameObject.layer = (int)GameDefine.LAYER.SIM_EDIT;
	}

	/// <summary>
	/// 読み込み(追加施設).
	/// </summary>
	public void LoadAddFacility( int ship_index, int index )
	{
		// 基底処理.
		base.Load(TAP_OBJ_TYPE.SHIP_OBJECT, index);
		// Runs after the base load so that the tap type and index are set even if no ShipObject is
		// found below; the five-argument Load further down repeats the base load with the name and
		// level.
		m_info_dict = new Dictionary<string, string>();

		// 戦艦施設（スクリプト）取得.
		m_ship_object = this.gameObject.GetComponentInChildren<ShipObject>();
		if(m_ship_object == null)
		{
			return;
		}

		// サーバーデータ.
		m_sv_ship_object_data = EditMain.IsBootScene
			? new SvShipObjectData()
			: BaseDataManager.GetSvShipObjectData(m_ship_object.m_ship_obj_id);

		// 基底処理.
		Load(m_sv_ship_object_data.obj_name, m_ship_object.m_level, ship_index, index, TAP_OBJ_TYPE.SHIP_OBJECT);

		// タップ判定用コライダー.
		Vector3 size = Vector3.one * SimDef.SHIP_OBJECT_ADD_SIZE * BtlDef.CELL_SIZE;
		AddCollider( size );

		// レイヤー設定.
		this.gameObject.layer = (int)GameDefine.LAYER.SIM_EDIT;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		// Does nothing until a loader has found a ShipObject.
		if(m_ship_object == null)
		{
			return;
		}

		m_ship_object.Init();
	}

	/// <summary>
	/// タップ判定用コライダー追加.
	/// </summary>
	private void AddCollider( Vector3 size )
	{
		// Each call adds another BoxCollider; the center is raised by half the height, so a height
		// of 10 gives a center y of 5.
		m_tap_collider = this.gameObject.AddComponent<BoxCollider>();
		m_tap_collider.size = size;
		Vector3 center = Vector3.zero;
		center.y = size.y / 2.0f;
		m_tap_collider.center = center;
	}

	//-------------------------------------------------------------------------
	// タップイベント関連.
	//-------------------------------------------------------------------------
	/// <summary>
	/// タップイベント.
	/// </summary>
	public override void OnTapEvent()
	{
		// In the boot scene the server data is a new object, so this check passes there as long as
		// the ShipObject exists.
		if(m_ship_object == null || m_sv_ship_object_data == null)
		{
			return;
		}

		// Hides the circles for this ship index first, then shows this facility's own range.
		AttackRangePool.HideAttackRangeCircle(m_ship_object.m_ship_idx);
		m_ship_object.ShowAttackRange();
		EditInfoUI info = EditMain.Instance.EditUI.Info;
		info.BeginInfo();
		info.AddInfoHeader(m_sv_ship_object_data.obj_name);
		info.AddInfoBody(CreateShipObjectInfo());
		info.EndInfo();

	
		// ShowVictoryUI checks victory mode itself, so outside that mode this call does nothing.
		ShowVictoryUI();
	}

	/// <summary>
	/// キャンセル.
	/// </summary>
	public override void Cancel()
	{
	}

	/// <summary>
	/// 配置補正OKかチェック.
	/// </summary>
	public override bool IsSetOK()
	{
		return true;
	}

	//-------------------------------------------------------------------------
	// 戦艦施設について.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 戦艦施設パラメータを作成.
	/// </summary>
	private Dictionary<string, string> CreateShipObjectInfo()
	{
		// One dictionary is reused per facility and handed back by reference, so each tap
		// overwrites the rows of the previous one.
		m_info_dict.Clear();

		m_info_dict.Add("ID", m_ship_object.m_ship_obj_id.ToString());
		m_info_dict.Add("LV", m_ship_object.m_level.ToString());
		m_info_dict.Add("施設タイプ", m_ship_object.IsBasicFacility ? "基本施設" : "追加施設");
		m_info_dict.Add("HP", m_ship_object.GetMaxHP().ToString());
		m_info_dict.Add("ATK", m_ship_object.m_sv_level_data.atk.ToString());

		// 攻撃施設.
		int weapon_id = m_ship_object.m_cl_ship_obj_data.weapon_id;
		// Zero or a negative value means there is no weapon; a positive ID must have a
		// ShipObjectWeaponData row, because data is used without a null check.
		if(weapon_id > 0)
		{
			ShipObjectWeaponData data = DataTableManager.GetData<ShipObjectWeaponData>(weapon_id);
			m_info_dict.Add("攻撃施設", weapon_id.ToString());
			m_info_dict.Add("索敵範囲(外)", data.search_range_out.ToString());
			m_info_dict.Add("索敵範囲(内)", data.search_range_in.ToString());
			m_info_dict.Add("索敵範囲(高)", data.search_range_height.ToString());
			m_info_dict.Add("索敵範囲(低)", data.search_range_low.ToString());
			m_info_dict.Add("攻撃間隔", data.attack_frame.ToString());
		}
		
		// 資源施設.
		SHIP_OBJ_RES_ID res_id = m_ship_object.m_cl_ship_obj_data.resource_id;
		// For these enum IDs a negative value means none; 0 and above add a row whose text is the
		// enum's name, or its number when the value has no name.
		if(res_id >= 0)
		{
			m_info_dict.Add("資源施設", res_id.ToString());
		}

		// 罠施設.
		SHIP_OBJ_TRAP_ID trap_id = m_ship_object.m_cl_ship_obj_data.trap_id;
		if(trap_id	>= 0)
		{
			m_info_dict.Add("罠施設", trap_id.ToString());
		}
		
		// 衝角施設.
		SHIP_OBJ_RAM_ID ram_id = m_ship_object.m_cl_ship_obj_data.ram_id;
		if(ram_id	>= 0)
		{
			m_info_dict.Add("衝角施設", ram_id.ToString());
		}

		return m_info_dict;
	}

	protected override VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType()
	{
		return VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT;
	}
}
