/*
 * Shared base for the shop screens that lay scout cells out on a board. Start creates the hero,
 * crew and item info windows and adds PubShopHeroGet. Subclasses build cells with CreateCell and
 * AddToGrid, then size the board with CalcBoardSize. A cell click reaches the subclass through the
 * abstract OnClicked_Cell. After a purchase, PurchaseCompleted closes the window and rebuilds the
 * matching cell as purchased.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class PubShopUIBase : MonoBehaviour {

	private const string	BG_NAME = "bg_41.png";
	
	[SerializeField] UITexture				m_bg = null;				// 背景
	[SerializeField] protected UnityEngine.Object m_cell_prefab= null;	// ビーコンセル
	[SerializeField] protected UIGrid		m_grid = null;				// グリッド
	[SerializeField] protected UISprite		m_board_bg = null;			// 看板背景
	/// <summary>
	/// Subclasses must create this list before calling CreateCell, which appends to it.
	/// </summary>
	protected List<ScoutCell>				m_cells = null;				// セル情報
	
	/// <summary>
	/// The window opened by the latest cell click. Subclasses set it before opening it.
	/// </summary>
	protected DataContainerWindowBase		m_current_opening_window = null;
	
	
	protected SimpleCrewInfoWindow			m_crew_window = null;
	protected SimpleHeroInfoWindow			m_hero_window = null;
	protected ItemInfoWindow				m_item_window = null;
	
//====================================================================================================
//================================================== Unity MonoBehaviour
//====================================================================================================

	protected virtual IEnumerator Start()
	{
		m_hero_window = SimpleHeroInfoWindow.Create(0, 1, 1, false, false);
		m_item_window = ItemInfoWindow.Create(null, false);
		m_crew_window = SimpleCrewInfoWindow.Create(null, false);
		gameObject.AddComponent<PubShopHeroGet>();
		yield break;
	}

//====================================================================================================
//================================================== View
//====================================================================================================

	protected IEnumerator LoadBg()
	{
		string bg_path = "Assets/Download/Textures/Drama/Bg/" + BG_NAME;
		// Waits for the asset bundle holding the background before ResourceLoader.Load reads the
		// texture.
		var itr = AssetBundleManager.WaitForLoad( bg_path );
		while( itr.MoveNext() ) {
			yield return null;
		}
		m_bg.mainTexture = ResourceLoader.Load(bg_path) as Texture2D;
	}

	protected void AddToGrid( GameObject go )
	{
		m_grid.AddChild( go.transform );
		// After parenting, the scale is reset and the layer is set to this object's, so the cell
		// renders with the shop UI.
		go.transform.localScale = Vector3.one;
		NGUITools.SetChildLayer( go.transform, this.gameObject.layer );
	}

	protected void CalcBoardSize( int poster_num )
	{
		float padding_side = m_grid.transform.localPosition.x;

		// ポスターの半分の数
		int half_num = Mathf.CeilToInt(poster_num * 0.5f);
		// Posters sit in two rows, so the width covers half the count rounded up. For example, 5
		// posters with a cellWidth of 200 give 3 × 200 = 600.
		float board_width = m_grid.cellWidth * half_num;
		float board_width_min = m_grid.cellWidth * 4;
		// With the width as its own maximum, this only raises it to at least four columns: 600
		// becomes 800, while wider boards keep their width.
		float board_width_clamped = Mathf.Clamp( board_width, board_width_min, board_width );
		
		// Half the grid's x offset is added as side padding, and the collider is resized to match
		// so the whole board stays touchable.
		float board_add = padding_side * 0.5f;
		board_width = board_width_clamped + board_add;
		
		m_board_bg.width = (int)board_width;
		BoxCollider collider = m_board_bg.gameObject.GetComponent<BoxCollider>();
		collider.size = new Vector3( board_width, collider.size.y, 0 );
	}
	
	protected void SetRefreshTime( UILabel label, long refresh_unix_time )
	{
		// The server time is in milliseconds since the Unix epoch. It is shown in local time as
		// month/day hour:minute inside the localized template.
		System.DateTime epoc = TimeUtil.UNIX_EPOCH.AddMilliseconds( refresh_unix_time );
		System.DateTime local = epoc.ToLocalTime();
		string format = Localization.Get("SCOUT_TIME_REFRESH");
		label.text = string.Format( format, local.ToString("MM/dd H:mm") );
	}
	
	protected void PurchaseCompleted( DataContainerWindowBase window )
	{
		window.Close();
		UnableCell(window.Data);
	}
	
	protected void UnableCell( object item )
	{
		for( int i = 0; i < m_cells.Count; ++i ) {
			// Cells are matched by reference, so only the cell holding the very same data object
			// as the window is rebuilt.
			if( m_cells[i].data == item ) {
				m_cells[i].BuildCell_Purchased();
			}
		}
	}
	
	protected ScoutCell CreateCell()
	{
		var cell_obj = (GameObject)Instantiate( m_cell_prefab );
		ScoutCell cell = cell_obj.GetComponent<ScoutCell>();
		// Every cell reports its clicks to the subclass's OnClicked_Cell.
		cell.eventClicked += OnClicked_Cell;
		
		m_cells.Add( cell );
		return cell;
	}

//====================================================================================================
//================================================== Touch Event
//====================================================================================================

	protected abstract void OnClicked_Cell( ScoutCell cell );

//====================================================================================================
//================================================== Functions
//====================================================================================================

	protected void SetHeroInfoWindow( SvHeroData sv )
	{
		// The hero is shown at level 1 with its initial rarity. The title fills the localized
		// template with the unit type name and the hero name.
		m_hero_window.SetHero(
			sv.id,
			sv.init_rarity,
			1,
			0,
			HeroUtil.IsAwoken(sv.id),
			0, 0
		);
		string hero_name = HeroUtil.GetName( sv.id );
		string title = Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
		string hero_category = HeroUtil.GetUnitTypeName(sv.id);
		title = string.Format( title, hero_category, hero_name );
		m_hero_window.m_window.TitleText = title;
	}
}
