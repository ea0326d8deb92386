/*
 * Makes a ship cannon tappable in the edit scene and shows its stats in the info panel. Load reads
 * the ShipCannon on the same object, fetches client data by cannon ID and server data by ID and
 * level (empty server objects in the boot scene), then adds a box collider and sets the SIM_EDIT
 * layer. A tap hides the attack range circle for the cannon's ship index, then fills EditInfoUI
 * with the cannon name as header and rows from CreateCannonInfo. Only the two-argument
 * SimTapObject load runs, so the name, level and ship_index fields of EditTapObject keep their
 * defaults.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦艦砲台配置オブジェクトクラス.
/// </summary>
public class EditShipCannon : EditTapObject
{
	//=========================================================================
	// 変数定義.
	//=========================================================================
	private int m_cannon_id;
	private int m_level;
	private ShipCannon	m_ship_cannon;		// 戦艦砲台.
	private BoxCollider	m_tap_collider;		// タップ判定用コライダー.

	// 基本パラメータ.
	private ClShipCannonData	m_cl_cannon_data;
	private SvShipCannonData	m_sv_cannon_data;
	private SvShipCannonLevelData m_sv_cannon_level_data;

	/// <summary>
	/// Reused by every tap on this cannon; CreateCannonInfo clears and refills it.
	/// </summary>
	private Dictionary<string, string> m_info_dict = new Dictionary<string, string>();

	/// <summary>
	/// 読み込み.
	/// </summary>
	public void Load( int ship_index, int index )
	{
		// 基底処理.
		base.Load(TAP_OBJ_TYPE.SHIP_OBJECT, index);

		// 戦艦砲台.
		m_ship_cannon = this.gameObject.GetComponent<ShipCannon>();
		// If there is no ShipCannon, Load stops before any data or collider is set up, and
		// OnTapEvent then returns at once because it checks the same field.
		if(m_ship_cannon == null)
		{
			return;
		}
		m_cannon_id = m_ship_cannon.CannonID;
		m_level = m_ship_cannon.Level;

		// 基本パラメータ.
		m_cl_cannon_data = DataTableManager.GetData<ClShipCannonData>(m_cannon_id);

		// In the boot scene the server data is replaced by freshly constructed objects, so a tap
		// shows their default field values.
		if(EditMain.IsBootScene)
		{
			// ブートシーン起動時.
			m_sv_cannon_data = new SvShipCannonData();
			m_sv_cannon_level_data = new SvShipCannonLevelData();
		}
		else
		{
			m_sv_cannon_data	  = BaseDataManager.GetSvShipCannonData(m_cannon_id);
			m_sv_cannon_level_data= BaseDataManager.GetSvShipCannonLevelData(m_cannon_id, m_level);
		}
		
		// タップ判定用コライダー.
		Vector3 size = Vector3.one * SimDef.SHIP_OBJECT_ADD_SIZE * BtlDef.CELL_SIZE;
		// The collider is a cube whose side is SHIP_OBJECT_ADD_SIZE cells, each cell CELL_SIZE
		// long.
		AddCollider( size );

		// レイヤー設定.
		this.gameObject.layer = (int)GameDefine.LAYER.SIM_EDIT;
	}

	/// <summary>
	/// タップ判定用コライダー追加.
	/// </summary>
	private void AddCollider( Vector3 size )
	{
		// Each call adds another BoxCollider, so running Load twice leaves two colliders on the
		// object.
		m_tap_collider = this.gameObject.AddComponent<BoxCollider>();
		m_tap_collider.size = size;
		Vector3 center = Vector3.zero;
		// The center is raised by half the height so the box rests on the object's origin instead
		// of straddling it; a height of 4 gives a center y of 2 and a box from 0 to 4 in local
		// space.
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
		if(m_ship_cannon == null)
		{
			return;
		}

		AttackRangePool.HideAttackRangeCircle(m_ship_cannon.m_ship_idx);

		EditInfoUI info = EditMain.Instance.EditUI.Info;
		// BeginInfo must come first to release earlier rows, and EndInfo last to show and lay out
		// the new ones.
		info.BeginInfo();
		info.AddInfoHeader( m_sv_cannon_data.cannon_name );
		info.AddInfoBody(CreateCannonInfo());
		info.EndInfo();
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
	// 戦艦について.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 戦艦砲台パラメータを作成.
	/// </summary>
	private Dictionary<string, string> CreateCannonInfo()
	{
		// The same dictionary instance is returned every time, so a caller that keeps it sees the
		// contents of the next tap.
		m_info_dict.Clear();

		m_info_dict.Add("ID", m_cannon_id.ToString());
		m_info_dict.Add("LV", m_level.ToString());
		m_info_dict.Add("施設タイプ", "基本施設");
		m_info_dict.Add("ATK", m_sv_cannon_level_data.atk.ToString());
		m_info_dict.Add("初期砲弾数", m_sv_cannon_level_data.ammo_init.ToString());
		m_info_dict.Add("リロード時間(秒)", m_sv_cannon_level_data.reload_sec.ToString());
		// Only a def_atk_on of exactly 1 counts as yes; any other value shows no and also skips
		// the defence rows below.
		m_info_dict.Add("防御時_砲撃有無", (m_cl_cannon_data.def_atk_on == 1 ? "有" : "無"));
	
		if(m_cl_cannon_data.def_atk_on == 1)
		{
			// 索敵範囲.
			{
				// The target type comes from client data; the search ranges and attack interval
				// come from the level-specific server data.
				m_info_dict.Add("防御時_攻撃対象",		m_cl_cannon_data.def_tgt_type.ToString());
				m_info_dict.Add("防御時_索敵範囲(外)",	m_sv_cannon_level_data.search_range_out.ToString());
				m_info_dict.Add("防御時_索敵範囲(内)",	m_sv_cannon_level_data.search_range_in.ToString());
				m_info_dict.Add("防御時_索敵範囲(高)",	m_sv_cannon_level_data.search_range_height.ToString());
				m_info_dict.Add("防御時_索敵範囲(低)",	m_sv_cannon_level_data.search_range_low.ToString());
				m_info_dict.Add("防御時_攻撃間隔",		m_sv_cannon_level_data.attack_frame.ToString());
			}
		}

		return m_info_dict;
	}

	/// <summary>
	/// Cannons report the same victory target type as ship facilities.
	/// </summary>
	protected override VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType()
	{
		return VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT;
	}
}
