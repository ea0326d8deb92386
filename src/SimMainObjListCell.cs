/*
 * Fills one list cell with the name, icon, stats and caption of a ship object at a given ship
 * level. SetupInfo looks up the object's server data, level data and client data, plus weapon data
 * when the client data names a weapon, and passes each to one setter per row. The setters show
 * blank text or hide their rows when they get null, so an obj_id of 0 or less gives a cell with
 * only the titles and icon call.
 */
using UnityEngine;

/// 地上セル
public class SimMainObjListCell : MonoBehaviour {
	[SerializeField] private UILabel			m_obj_name;			// 名前
	[SerializeField] private SimShipObjectIcon	m_ship_obj_icon;	// アイコン
	[SerializeField] private UILabel			m_open_level_label;	// レベル
	[SerializeField] private UILabel 			m_obj_caption;		// 説明文
	[SerializeField] private UILabel			m_hp_title;			// HPタイトル
	[SerializeField] private UILabel			m_hp_txt;			// HP
	[SerializeField] private UILabel			m_eff_title;		// 効果量タイトル
	[SerializeField] private UILabel			m_eff_txt;			// 効果量
	[SerializeField] private UILabel			m_range_title;		// 射程
	[SerializeField] private UILabel			m_range_txt;		// 射程値
	[SerializeField] private UILabel			m_interval_title;	// 攻撃間隔
	[SerializeField] private UILabel			m_interval_txt;		// 攻撃間隔値

	/**
	 * セットアップ
	 */
	public void SetupInfo( int obj_id, int ship_level, int ship_id )
	{
		// Everything stays null when obj_id is 0 or less. The Set* helpers that follow handle
		// null.
		SvShipObjectData		obj_data		= null;
		SvShipObjectLevelData	obj_level_data	= null;
		ClShipObjectData		cl_obj_data		= null;
		ShipObjectWeaponData	weapon_data		= null;

		// Lookups happen only for positive ids.
		if ( 0 < obj_id ) {
			// 各データの抽出
			obj_data		= BaseDataManager.GetSvShipObjectData( obj_id );
			obj_level_data	= BaseDataManager.GetSvShipObjectLevelData( obj_id, ship_level );
			cl_obj_data		= DataTableManager.GetData< ClShipObjectData >( obj_id );

			// Weaponがついている場合
			if ( 0 < cl_obj_data.weapon_id ) {
				// Only looked up when weapon_id is positive; without it the range and interval
				// rows are hidden.
				weapon_data	= DataTableManager.GetData< ShipObjectWeaponData >( cl_obj_data.weapon_id );
			}
		}

		SetName( obj_data );
		// The icon is always set and gets ship_level as its level argument, even when obj_id is 0.
		SetIcon( obj_id, ship_level );
		SetHP( obj_level_data );
		SetEffValue( cl_obj_data, obj_level_data, ship_level, ship_id );
		SetRange( weapon_data );
		SetInterval( weapon_data );
		SetCaption( cl_obj_data );
	}

	/**
	 * 名前
	 */
	private void SetName( SvShipObjectData obj_data )
	{
		// Only the name and icon setters allow their widget to be unset.
		if ( m_obj_name == null ) return;

		m_obj_name.text		= ( obj_data != null ) ? obj_data.obj_name : string.Empty;
	}

	/**
	 * アイコン
	 */
	private void SetIcon( int obj_id, int obj_level )
	{
		if ( m_ship_obj_icon == null ) return;

		m_ship_obj_icon.SetTexture( obj_id, obj_level );
	}

	/**
	 * HP
	 */
	private void SetHP( SvShipObjectLevelData obj_level_data )
	{
		// The HP title is always set, and the value is blank when no level data was found.
		m_hp_title.text		= Localization.Get( "SHIP_OBJ_HP" );
		m_hp_txt.text		= ( obj_level_data != null ) ? obj_level_data.hp.ToString() : string.Empty;
	}

	/**
	 * 効果量
	 */
	private void SetEffValue( ClShipObjectData cl_obj_data, SvShipObjectLevelData obj_level_data, int ship_level, int ship_id )
	{
		bool is_show	= false;
		// The effect row shows only for NONE, TRAP and RESOURCE objects; for other types it is
		// hidden and keeps its old text.
		if ( cl_obj_data != null && ( cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.NONE 
		 || cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.TRAP 
		 || cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.RESOURCE ) ) {
			is_show	= true;
		}
		m_eff_title.gameObject.SetActive( is_show );
		m_eff_txt.gameObject.SetActive( is_show );

		if ( is_show ) {
			m_eff_title.text	= GetEffTitle( cl_obj_data );
			// Only reached with non-null client data, which GetEffValue reads without a check.
			m_eff_txt.text		= GetEffValue( cl_obj_data, obj_level_data, ship_level, ship_id ).ToString();
		}
	}

	/**
	 * 効果量タイトル
	 */
	private string GetEffTitle( ClShipObjectData cl_obj_data )
	{
		string	title	= string.Empty;
		if ( cl_obj_data != null ) {
			if ( cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.NONE 
			  || cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.TRAP ) {
				// NONE and TRAP show an attack title, and RESOURCE shows a capacity title.
				title	= Localization.Get( "SHIP_OBJ_ATK" );
			} else if ( cl_obj_data.ship_obj_type == SHIP_OBJ_TYPE.RESOURCE ) {
				title	= Localization.Get( "SHIP_OBJ_CAPACITY" );
			} else {
				title	= Localization.Get( "SHIP_OBJ_EFF" );
			}
		}

		return( title );
	}
		
	/**
	 * 効果量
	 */
	private int GetEffValue( ClShipObjectData cl_obj_data, SvShipObjectLevelData obj_level_data, int ship_level, int ship_id )
	{
		// Tanks report the ship's capacity, not the object's. GOLD_TANK returns gold_max and
		// FOOD_TANK returns food_max from the ship's level data; other facilities return the
		// object's atk. A tank whose ship level data is missing returns 0 and does not fall back
		// to atk.
		SvShipLevelData	ship_level_data	= BaseDataManager.GetSvShipLevelData( ship_id, ship_level );
		if ( cl_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.GOLD_TANK ) {
			if ( ship_level_data != null ) {
				return( ship_level_data.gold_max );
			}
		} else if ( cl_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.FOOD_TANK ) {
			if ( ship_level_data != null ) {
				return( ship_level_data.food_max );
			}
		} else if ( obj_level_data != null ) {
			return( obj_level_data.atk );
		}

		return( 0 );
	}
	
	/**
	 * 射程
	 */
	private void SetRange( ShipObjectWeaponData weapon_data )
	{
		m_range_title.gameObject.SetActive( weapon_data != null );
		m_range_txt.gameObject.SetActive( weapon_data != null );

		if ( weapon_data != null ) {
			// The cast drops any fraction of the outer search range, so 12.7 would show as 12.
			int in_range	= ( int )weapon_data.search_range_out;

			m_range_title.text		= Localization.Get( "SHIP_OBJ_RANGE" );
			m_range_txt.text		= in_range.ToString();
		}
	}
	/**
	 * 攻撃間隔
	 */
	private void SetInterval( ShipObjectWeaponData weapon_data )
	{
		m_interval_title.gameObject.SetActive( weapon_data != null );
		m_interval_txt.gameObject.SetActive( weapon_data != null );

		if ( weapon_data != null ) {
			// Converts attack_frame to seconds at BtlDef.EXCEL_FRAME_RATE, and the cast drops the
			// fraction, so a result of 1.5 shows as 1.
			int interval	= ( int )BtlFunc.ChangeFrame2Sec( weapon_data.attack_frame, BtlDef.EXCEL_FRAME_RATE );
			m_interval_title.text		= Localization.Get( "SHIP_OBJ_INTERVAL" );
			m_interval_txt.text		= interval.ToString();
		}
	}

	/**
	 * 説明文
	 */
	private void SetCaption( ClShipObjectData obj_data )
	{
		// The caption text comes from the data table by uid and is hidden when there is no client
		// data.
		m_obj_caption.gameObject.SetActive( obj_data != null );
		if ( obj_data != null ) {
			m_obj_caption.text		= DataTableManager.GetText( obj_data.obj_caption_uid );
		}
	}
}
