/*
 * Runs the decoration-point shop screen on top of PubShopUIBase. Start loads the background and
 * lets the base create the info windows. It then shows the held point count and asks the server
 * for the lineup. The reply fills the grid with decoration-point cells followed by premium-item
 * cells, and sets the refresh label. Clicking a cell opens the matching info window, and its
 * response checks held decoration points before a purchase request is sent. A successful purchase
 * marks the cell as bought and refreshes the point label.
 */
using UnityEngine;
using System.Collections;
using System;

public class DecoPointShopUI : PubShopUIBase {

	private const string	BG_NAME = "bg_41.png";

	[SerializeField] GameObject	rootPoint = null; // 所持チップ数を表示するノード
	[SerializeField] UILabel	labelPoint = null; // 所持チップ数表示ラベル
	[SerializeField] UILabel	refreshTime; // 有効期限ラベル

	/// <summary>
	/// Created in Start just before the lineup request, which sends through it.
	/// </summary>
	ConnectBase m_connector = null;

//====================================================================================================
//================================================== Unity MonoBehaviour
//====================================================================================================

	void Awake()
	{
		// The point display and expiry text stay hidden or blank until Start has loaded the
		// background and created the windows.
		rootPoint.SetActive(false);
		refreshTime.text = string.Empty;
	}

	protected override IEnumerator Start()
	{
		yield return StartCoroutine( LoadBg() );
		// base.Start creates the hero, item and crew windows and adds PubShopHeroGet, so cells are
		// only filled in after the windows that OnClicked_Cell opens exist.
		yield return StartCoroutine( base.Start() );
		rootPoint.SetActive(true);
		refreshTime.gameObject.SetActive(true);
		SetDecoPointLabel();
		m_connector = new ConnectBase();
		Connection_GetLineup();
	}

//====================================================================================================
//================================================== View
//====================================================================================================

	private void AlignCell( SvUserDecoPointShopItem[] shop_items, SvUserPremiumItemData[] pre_lineup )
	{
		// Capacity is the combined size of both lineups. CreateCell appends every new cell to this
		// list, and UnableCell later searches it.
		m_cells = new System.Collections.Generic.List<ScoutCell>( shop_items.Length + pre_lineup.Length );
		for( int i = 0; i < shop_items.Length; ++i ) {
			var cell = CreateCell();
			AddToGrid( cell.gameObject );
			
			var lineup_data = shop_items[i];
			// An entry with lineup_id -1 gets no data and is built with BuildCell_Purchased, which
			// hides its contents and disables its collider.
			if( lineup_data.lineup_id == -1 ) {
				cell.BuildCell_Purchased();
			} else {
				var item = Scout.DecorationPointItem.New( lineup_data );
				cell.BuildCell(item);
			}
		}
		
		for( int i = 0; i < pre_lineup.Length; ++i ) {
			var cell = CreateCell();
			AddToGrid( cell.gameObject );
			
			var lineup_data = pre_lineup[i];
			var item = Scout.PremiumShopItem.New( lineup_data );
			cell.BuildCell(item);
		}
		
		// The board width follows the total cell count, deco and premium together.
		CalcBoardSize( m_cells.Count );
	}

//====================================================================================================
//================================================== Touch Event
//====================================================================================================

	protected override void OnClicked_Cell( ScoutCell cell )
	{
		// Decoration-point items always use the item window with a decoration-point price button.
		if( cell.data.PurchaseCategory == Scout.PurchaceCategory.DecorationPoint ) {
			Scout.DecorationPointItem item = cell.data as Scout.DecorationPointItem;
			m_item_window.SetItem( item.ItemType, item.ItemId, item.Num );
			DataContainerWindowBase.SetButtonText_DecoPoint( m_item_window, item.Price );
			m_current_opening_window = m_item_window;
		} else if( cell.data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem ) {
			Scout.PremiumShopItem item = cell.data as Scout.PremiumShopItem;
			Scout.ReqResource res = ScoutCell.Conv2Enum( item.PointType );
			int price = item.Price;
			// Premium items pick their window from the Category that BuildCell set on the cell.
			// Unrecognised categories return without opening anything.
			switch( cell.Category ) {
			case ScoutCategoryDef.Hero:
				SvHeroData svh = BaseDataManager.GetBaseData().heroList[item.ItemId];
				m_current_opening_window = m_hero_window;
				SetHeroInfoWindow(svh);
				break;
			case ScoutCategoryDef.Crew:
				break;
			case ScoutCategoryDef.Item:
				m_item_window.SetItem( item.ItemType, item.ItemId, item.Num );
				m_current_opening_window = m_item_window;
				break;
			default:
				return;
			}
			DataContainerWindowBase.SetButtonText_Scout( m_current_opening_window, cell.Category, res, price );
		}
		
		// The response callback and the chosen item are attached on every click, so
		// OnWindowResponse can read the item back from window.Data.
		m_current_opening_window.eventWindowResponse = OnWindowResponse;
		m_current_opening_window.Data = cell.data;
		m_current_opening_window.Open();
	}
	
	private void OnWindowResponse( WindowResponse.Reply reply, DataContainerWindowBase window )
	{
		Scout.IScoutItem purchased_item = window.Data as Scout.IScoutItem;
		if( purchased_item.PurchaseCategory == Scout.PurchaceCategory.DecorationPoint ) {
			Scout.DecorationPointItem deco_item = window.Data as Scout.DecorationPointItem;
			// Held points are checked locally first. When they are short, a localized message is
			// shown and no purchase request is sent. Premium items skip this check.
			bool is_lack = UserDataManager.Param.deco_point < deco_item.Price;
			if( is_lack ) {
				var message = Localization.Get("SCOUT_LESS_DECO_POINT");
				SingletonBase<UIInstantMessage>.Instance.Add(message);
				return;
			}
		}
		
		Connection_Purchase(window);
	}

//====================================================================================================
//================================================== Functions
//====================================================================================================

	private void SetDecoPointLabel()
	{
		// Called at Start and again after each successful purchase.
		labelPoint.text = SimFunc.GetResourcesStr( UserDataManager.Param.deco_point );
	}

	void Connection_GetLineup()
	{
		var protocol = GameGetUserDecorationPointShopLineupRequest.Create();
		// On failure nothing is built, which leaves the grid empty and the refresh label blank.
		m_connector.Request( protocol, (success, response) => {
			if( success ) {
				var convert_response = response as GameGetUserDecorationPointShopLineupResponse;
				AlignCell( convert_response.shop_items, convert_response.premium_items );
				SetRefreshTime( refreshTime, convert_response.refresh_unix_time );
			}
		});
	}

	void Connection_Purchase( DataContainerWindowBase window )
	{
		Scout.IScoutItem purchased_item = window.Data as Scout.IScoutItem;
		// Purchases here use PurchaseConnection_DecoShop, which charges the listed price. On
		// success the window closes, the cell holding the same data reference is rebuilt as
		// purchased, and the point label is refreshed.
		new Scout.PurchaseConnection_DecoShop( purchased_item, (success)=>{
			if( success ) {
				PurchaseCompleted(window);
				SetDecoPointLabel();
			}
		});
	}
}
