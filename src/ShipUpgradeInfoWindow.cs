/*
 * Shows a ship's upgrade preview dialog. It puts the ship's stats and icon at its current level
 * beside the next level, and lists the current level's base objects and cannon slot. It also shows
 * the gold and drawing costs and where drawings can be obtained. Open creates the window from its
 * prefab, stores the optional upgrade and closed callbacks, fills every section through Setup from
 * the user's ship record, then opens it. Only the first window to wake becomes the static
 * Instance. Pressing upgrade runs the upgrade callback and then Close, while OnClosed runs the
 * closed callback and destroys the window.
 */
using System;
using UnityEngine;

public class ShipUpgradeInfoWindow : WindowContentBase
{
	[SerializeField]
	private SetUIParam m_before_param = null;
	[SerializeField]
	private SetUIParam m_after_param = null;
	[SerializeField]
	private UILabel m_before_label = null;
	[SerializeField]
	private UILabel m_after_label = null;
	[SerializeField]
	private SimShipIcon m_before_ship_icon = null;
	[SerializeField]
	private SimShipIcon m_after_ship_icon = null;
	[SerializeField]
	private UIGrid m_baseobj_grid = null;
	[SerializeField]
	private GameObject m_obj_info_cell_prefab = null;
	[SerializeField]
	private UILabel m_upgrade_label = null;
	[SerializeField]
	private UICustomLabel m_upgrade_gold_cost = null;
	[SerializeField]
	private UICustomLabel m_upgrade_drawing_cost = null;
	[SerializeField]
	private UISprite m_upgrade_drawing_bg = null;
	[SerializeField]
	private GameObject m_marine_area_root = null;
	[SerializeField]
	private UILabel m_marine_area_get_drawing = null;
	[SerializeField]
	private MapAreaJumpCell m_map_area_junp_cell = null;
	[SerializeField]
	private UIEventListener m_upgrade_button = null;
	[SerializeField]
	private UIEventListener m_marine_area_button = null;

	/// <summary>
	/// Optional callbacks set by Open; each stays null when its argument is null and is then
	/// skipped.
	/// </summary>
	private Action UpgradeDelegate = null;
	private Action ClosedDelegate = null;

	/// <summary>
	/// Quest whose area the marine button jumps to: set by SetMarineArea, -1 when no quest is
	/// found, and left at 0 when the ship never needs drawings.
	/// </summary>
	private int m_quest_id;

	// note: このwindowは一つのシーンで、1つだけしか開けないように実装されている
	static private ShipUpgradeInfoWindow instance = null;

	public GameObject UpgradeButton
	{
		get
		{
			return m_upgrade_button.gameObject;
		}
	}

	static public ShipUpgradeInfoWindow Instance { get { return instance; } }
	override protected void Awake()
	{
		base.Awake();
		// The first instance claims the static slot; any further window woken while it is set
		// removes itself, so Instance keeps pointing at the first.
		if( instance == null )
		{
			instance = this;
		}
		else
		{
			DestroyWindow();
		}
	}

	override protected void OnClosed()
	{
		base.OnClosed();

		if( ClosedDelegate != null )
		{
			ClosedDelegate();
		}
		DestroyWindow();
	}

	static public ShipUpgradeInfoWindow Open(
		long user_ship_id,
		System.Action upgrade = null,
		System.Action closed = null )
	{
		ShipUpgradeInfoWindow ship_upgrade_info = WindowBase.Create<ShipUpgradeInfoWindow>(
			"Assets/Resources/Prefabs/Interfaces/Sim/sim_ship_level_up_window_2.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center,
			null );
		if( upgrade != null )
		{
			ship_upgrade_info.UpgradeDelegate = upgrade;
		}
		if( closed != null )
		{
			ship_upgrade_info.ClosedDelegate = closed;
		}
		ship_upgrade_info.Setup( user_ship_id );
		ship_upgrade_info.Open();
		return ship_upgrade_info;
	}

	public void Setup( long user_ship_id )
	{
		// Handlers are assigned, not added, so calling Setup again replaces them instead of
		// stacking them.
		m_upgrade_button.onClick = OnUpgrade;
		m_marine_area_button.onClick = OnMarine;

		// Every section below reads the ship id and the current level from this one record.
		SvShipAllData ship_data = UserDataManager.Ships[ user_ship_id ];
		SetBeforeShip( ship_data );
		SetAfterShip( ship_data );
		SetBaseObj( ship_data );
		SetUpgradeButton( ship_data );
		SetMarineArea( ship_data );
		SetTitle( ship_data );
	}

	private void SetTitle( SvShipAllData user_ship_data )
	{
		SvShipData ship_data = BaseDataManager.GetSvShipData( user_ship_data.ship_id );
		SetTitle( ship_data.ship_name );
	}

	private void SetBeforeShip( SvShipAllData user_ship_data )
	{
		m_before_param.SetShip( user_ship_data.ship_id,user_ship_data.level );
		m_before_label.text = Localization.Get( "SHIP_UPGRADE_BEFORE" );
		m_before_ship_icon.SetTexture( user_ship_data.ship_id,user_ship_data.level );
	}

	private void SetAfterShip( SvShipAllData user_ship_data )
	{
		// The after side is the current level plus one, e.g. a level 4 ship previews level 5 stats
		// and icon.
		m_after_param.SetShip( user_ship_data.ship_id,user_ship_data.level + 1 );
		m_after_label.text = Localization.Get( "SHIP_UPGRADE_AFTER" );
		m_after_ship_icon.SetTexture( user_ship_data.ship_id,user_ship_data.level + 1 );
	}

	private void SetBaseObj( SvShipAllData user_ship_data )
	{
		// Objects and cannons are taken from the current level's table, not the next level's.
		ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(
			user_ship_data.ship_id,user_ship_data.level );
		
		// アイテム
		for( int slot = 0;slot < ship_level_data.base_obj.Length;++slot )
		{
			int base_obj_id = ship_level_data.base_obj[ slot ];
			// Zero marks an empty slot; the cell receives the slot index, not the object id.
			if( base_obj_id != 0 )
			{
				ShipObjInfoCell cell = CreateCell( user_ship_data,slot );
				m_baseobj_grid.AddChild( cell.transform );
				// Position and scale are reset after parenting so each cell starts at the grid
				// origin at unit size.
				cell.transform.localPosition = Vector3.zero;
				cell.transform.localScale = Vector3.one;
			}
		}
		
		// 大砲（１個でもあれば一枠だけ）
		for( int i = 0;i < ship_level_data.cannon.Length;++i )
		{
			int cannon_id = ship_level_data.cannon[ i ];
			
			// Any id above -1, including 0, counts as a cannon; the loop stops at the first, e.g.
			// {-1, 2, 7} yields one cannon cell, found at index 1.
			if( cannon_id > -1 )
			{
				ShipObjInfoCell cell = CreateCellCannon( user_ship_data );
				m_baseobj_grid.AddChild( cell.transform );
				cell.transform.localPosition = Vector3.zero;
				cell.transform.localScale = Vector3.one;
				break;
			}
		}

		// Cells were just added, so the grid is asked to lay them out again.
		m_baseobj_grid.repositionNow = true;
	}

	private ShipObjInfoCell CreateCell( SvShipAllData user_ship_data,int slot )
	{
		GameObject instance = GameObject.Instantiate( m_obj_info_cell_prefab ) as GameObject;
		ShipObjInfoCell cell = instance.GetComponent<ShipObjInfoCell>();
		cell.SetupInfo( user_ship_data,slot );
		return cell;
	}

	private ShipObjInfoCell CreateCellCannon( SvShipAllData user_ship_data )
	{
		GameObject instance = GameObject.Instantiate( m_obj_info_cell_prefab ) as GameObject;
		ShipObjInfoCell cell = instance.GetComponent<ShipObjInfoCell>();
		cell.SetupInfoCannon( user_ship_data );
		return cell;
	}

	private void SetUpgradeButton( SvShipAllData user_ship_data )
	{
		m_upgrade_label.text = Localization.Get( "SHIP_UPGRADE_BUTTON" );

		// 改造にひつようなゴールド
		string gold_cost_tag_text = SimFunc.ShipUpgradeCostTagText( user_ship_data.ship_id,user_ship_data.level );
		m_upgrade_gold_cost.SetTagText( gold_cost_tag_text );

		// 改造にひつような設計図の数
		SvShipLevelData ship_data = BaseDataManager.GetSvShipLevelData( user_ship_data.ship_id,user_ship_data.level + 1 );
		bool is_view = false;
		if( ship_data != null && ship_data.req_drawings > 0 )
		{
			is_view = true;
		}
		m_upgrade_drawing_bg.gameObject.SetActive( is_view );
		string drawing_cost_tag_text = SimFunc.ShipUpgradeDrawingCostTagText( user_ship_data.ship_id,user_ship_data.level );
		m_upgrade_drawing_cost.SetTagText( drawing_cost_tag_text );
		// Red marks too few drawings for this upgrade, white enough.
		m_upgrade_drawing_cost.color = SimFunc.IsHaveEnoughDrawing( user_ship_data.ship_id,user_ship_data.level ) ? Color.white : Color.red;
	}

	private void SetMarineArea( SvShipAllData user_ship_data )
	{
		bool has_drawing = false;
		SvShipData ship_data = BaseDataManager.GetSvShipData( user_ship_data.ship_id );
		// The section shows if any level of the ship needs drawings, even when the next upgrade
		// does not.
		foreach( SvShipLevelData level_data in ship_data.level )
		{
			if( level_data.req_drawings > 0 )
			{
				has_drawing = true;
				break;
			}
		}
		m_marine_area_root.SetActive( has_drawing );
		if( has_drawing )
		{
			m_marine_area_get_drawing.text = Localization.Get( "SHIP_UPGRADE_GET_DRAWING_AREA" );
			string buf;
			// Finds the quest that yields this ship's drawing item; the text written to buf is not
			// used.
			SvQuestData quest_data = ItemUtil.GetMethodString( new SvItemData { category = 17,id = user_ship_data.ship_id },out buf );
			if( quest_data != null )
			{
				m_quest_id = quest_data.id;
				MapArea map_area_data = DataTableManager.GetData<MapArea>( quest_data.area_id );
				m_map_area_junp_cell.m_title.text = map_area_data.GetTitle();
				m_map_area_junp_cell.m_area_bg.gameObject.SetActive( true );
				// The background index is the area id minus one, e.g. area 3 uses background 2.
				m_map_area_junp_cell.SetBG( quest_data.area_id - 1 );
			}
			else
			{
				m_quest_id = -1;
				m_map_area_junp_cell.m_title.text = Localization.Get( "SHIP_UPGRADE_UNKNOWN" );
				m_map_area_junp_cell.m_area_bg.gameObject.SetActive( false );
			}
		}
	}

	private void OnUpgrade( GameObject go )
	{
		if( UpgradeDelegate != null )
		{
			UpgradeDelegate();
		}
		Close();
	}

	private void OnMarine( GameObject go )
	{
		// Does nothing unless the stored quest id is a key of the base quest list.
		if( BaseDataManager.GetBaseData().questList.ContainsKey( m_quest_id ) )
		{
			// When the jump is refused, a short message is shown instead.
			if( !QuestUtil.JumpAreaMap( m_quest_id,false,DIALOG_KIND.NONE ) )
			{
				SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "SHIP_UPGRADE_NOT_OPEN" ) );
			}
		}
	}
}
