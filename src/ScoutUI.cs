/*
 * Drives the scout shop screen. It fetches the lineup from the server, turns scout slots, premium
 * items and held wanted posters into grid cells, opens a detail window when a cell is clicked, and
 * sends the purchase, exchange or reset that the window confirms. The currently open window and
 * its Data carry the chosen item from the click to the response handler. A lineup reset charges
 * gems through ResourceConsumeManager and then rebuilds only the scout cells, keeping the other
 * cells that are in use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ScoutUI : PubShopUIBase
{
	[SerializeField] private UIEventListener	m_reset_btn;
	[SerializeField] private UILabel	m_refresh_time;
	[SerializeField] private CampaignPartsBase	reset_campagin;

	public bool develop;

	private ConnectBase m_connector = new ConnectBase();
	/// <summary>
	/// Reset price as the server reports it, before the reset discount campaign. The discount is
	/// applied both when the price is shown and when it is charged.
	/// </summary>
	int need_reset_gem;
	
	/// <summary>
	/// Quest suggested for the poster whose window is open. OnClicked_Cell sets it and
	/// OnWindowResponse_WantedPoster reads it, and it is null when no quest is given.
	/// </summary>
	SvQuestData tmp_jump_quest;


	//---------------------------------------------------------
	//! @brief 初期化
	//---------------------------------------------------------
	void Awake()
	{
		// The reset button and the refresh timer stay hidden until Start finishes loading.
		m_reset_btn.gameObject.SetActive(false);
		m_refresh_time.gameObject.SetActive(false);
		m_refresh_time.text = string.Empty;
	}

	override protected IEnumerator Start()
	{
		yield return StartCoroutine(LoadBg());
		yield return StartCoroutine(base.Start());

		m_reset_btn.gameObject.SetActive(true);
		m_refresh_time.gameObject.SetActive(true);

		m_reset_btn.onClick = OnClicked_Reset;

		Connection_GetUnitLineup();
	}

	//---------------------------------------------------------

	//! 指名手配で顔写真を持っているもの
	SvItemData[] GetWantedPosters()
	{
		// Items of category 18 with a non-zero count. Returns an empty array when the category has
		// no entries.
		Dictionary<int,SvItemData> items = UserDataManager.GetItemDatas( 18 );
		if ( items == null )
		{
			return new SvItemData[]{};
		}
		return items.Values.Where( i => i.num != 0 ).ToArray();
	}


	//! ガチャ１回目
	private void RefreshLineup( SvUserScoutItemData[] lineup, SvUserCrewData[] crew_data )
	{
		// 空っぽを除去
		lineup = lineup.Where( i => i.lineup_id != 0 ).ToArray();

		// Every cell leaves the grid first, so the kept cells can be added back after the new
		// lineup cells and the scout slots end up at the front.
		m_grid.transform.DetachChildren();

		// 不要セルの破棄
		ScoutCell[] cells_to_destroy = m_cells.Where( i => i.data == null || i.data.PurchaseCategory == Scout.PurchaceCategory.Scout || i.IsUsing == false ).ToArray();
		foreach ( ScoutCell it in cells_to_destroy )
		{
			GameObject.Destroy( it.gameObject );
			m_cells.Remove( it );
		}

		// 以下、再使用する旧セル

		// セルのスワップ
		ScoutCell[] new_cells = m_cells.ToArray();
		// m_cells is emptied here and refilled further down with the kept cells, in their old
		// order.
		m_cells.Clear();

		SvCampaignData campaign;
		CampaignUtil.HasCampaign( out campaign, CampaignTypeDef.SCOUT_GROUP_RATE );

		// Slots with lineup id 0 were dropped above. Each remaining slot gets a fresh cell with
		// the group-campaign look applied.
		for ( int i = 0; i < lineup.Length; ++i )
		{
			ScoutCell cell = CreateCell();
			Scout.IScoutItem data = Scout.ScoutItem_Lineup.New( lineup[i], crew_data );
			cell.BuildCell( data );
			SetCellAppearanceCampaign( cell, data, campaign );
			AddToGrid( cell.gameObject );
		}

		// 以下、再使用する新セル
		foreach ( ScoutCell cell in new_cells )
		{
			m_cells.Add( cell );
			AddToGrid( cell.gameObject );
		}
		
		CalcBoardSize( m_grid.GetChildList().size );
	}

	//! ガチャ0回目
	private void AlignCell(
		SvUserScoutItemData[] lineup,
		SvUserCrewData[] crew_data,
		SvUserPremiumItemData[] pre_lineup,
		SvItemData[] wanted
	)
	{
		// 空っぽを除去
		lineup = lineup.Where( i => i.lineup_id != 0 ).ToArray();

		// Cell count used for the list capacity and the board size, taken after empty slots are
		// dropped: 6 scout slots, 2 premium items and 1 poster give 9.
		int num = (lineup.Length + pre_lineup.Length + wanted.Length);

		SvCampaignData campaign;
		CampaignUtil.HasCampaign( out campaign, CampaignTypeDef.SCOUT_GROUP_RATE );

		m_cells = new List<ScoutCell>( num );

		foreach ( SvUserScoutItemData lineup_item in lineup )
		{
			ScoutCell cell = CreateCell();
			AddToGrid( cell.gameObject );

			// Already bought slots show a purchased placeholder and get no item data.
			if ( lineup_item.lineup_id == Scout.ScoutItem_Lineup.PURCHASED_ID )
			{
				cell.BuildCell_Purchased();
			}
			else
			{
				// 汎用通常セル
				Scout.IScoutItem data = Scout.ScoutItem_Lineup.New( lineup_item, crew_data );
				cell.BuildCell( data );

				SetCellAppearanceCampaign( cell, data, campaign );
			}
		}
		foreach ( SvUserPremiumItemData premium_item in pre_lineup )
		{
			ScoutCell cell = CreateCell();
			AddToGrid( cell.gameObject );

			Scout.IScoutItem data = Scout.PremiumShopItem.New( premium_item );
			cell.BuildCell( data );

			SetCellAppearanceCampaign( cell, data, campaign );
		}
		foreach ( SvItemData wanted_item in wanted )
		{
			ScoutCell cell = CreateCell();
			AddToGrid( cell.gameObject );

			// Poster cells skip the campaign look, which applies only to scout lineup items.
			cell.BuildCell( Scout.ScoutItem_WantedPoster.New( wanted_item ) );
		}

		CalcBoardSize( num );
	}


	void SetCellAppearanceCampaign( ScoutCell cell, Scout.IScoutItem item, SvCampaignData campaign )
	{
		// With no active group campaign, or with an item that is not a lineup item, the cell stays
		// unchanged.
		if ( campaign == null ) { return; }

		if ( item.PurchaseCategory != Scout.PurchaceCategory.Scout ) { return; }
		Scout.ScoutItem_Lineup lineup = (Scout.ScoutItem_Lineup)item;

		// 現行はカテゴリと職業の絞込みキャンペーンであるものとする。
		if ( campaign.param2 == (int)lineup.Category && campaign.param3 == lineup.GroupId )
		{
			// Reached when campaign param2 equals the lineup category as an int and param3 equals
			// its GroupId. For example, a campaign with param3 set to 4 marks only the slots of
			// group 4 in that category.
			cell.m_campaign_appearance.SetNumber( string.Empty, 0 );
		}
	}

	//-----------------------------------------------------------------------------------------------

	override protected void OnClicked_Cell( ScoutCell cell )
	{
		// Wanted posters open the hero window with a quest-jump button and their own response
		// handler. Every other item uses OnWindowResponse.
		if ( cell.data.PurchaseCategory == Scout.PurchaceCategory.WantedPoster )
		{
			Scout.ScoutItem_WantedPoster item = (Scout.ScoutItem_WantedPoster)cell.data;
			SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[item.ItemId];

			m_current_opening_window = m_hero_window;
			SetHeroInfoWindow( hero_data );
			tmp_jump_quest = DataContainerWindowBase.SetButtonText_WantedPoster( m_current_opening_window,  hero_data.id );

			m_current_opening_window.eventWindowResponse = OnWindowResponse_WantedPoster;
		}
		else if ( cell.data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem )
		{
			Scout.PremiumShopItem prem_lineup = (Scout.PremiumShopItem)cell.data;
			Scout.ReqResource res = ScoutCell.Conv2Enum( prem_lineup.PointType );
			int price = prem_lineup.Price;

			switch ( cell.Category )
			{
			case ScoutCategoryDef.Hero:
				SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ prem_lineup.ItemId ];

				m_current_opening_window = m_hero_window;
				SetHeroInfoWindow( hero_data );
				break;

			case ScoutCategoryDef.Crew:
				break;

			case ScoutCategoryDef.Item:
				m_item_window.SetItem( prem_lineup.ItemType, prem_lineup.ItemId, prem_lineup.Num );
				m_current_opening_window = m_item_window;
				break;

			default:
				return;
			}

			// The button shows the price after the SCOUT_RATE campaign.
			DataContainerWindowBase.SetButtonText_Scout( m_current_opening_window, cell.Category, res, CampaignUtil.GetCost( price, CampaignTypeDef.SCOUT_RATE ) );
			m_current_opening_window.eventWindowResponse = OnWindowResponse;
		}
		else
		{
			Scout.ReqResource res = Scout.ReqResource.Gold;
			int consume_resource = 0;

			switch( cell.Category )
			{
			case ScoutCategoryDef.Hero:
			case ScoutCategoryDef.StayHero:
				Scout.ScoutItem_Lineup item_hero = (Scout.ScoutItem_Lineup)cell.data;
				SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ (int)item_hero.ParamId ];

				m_current_opening_window = m_hero_window;
				res = item_hero.Resource;
				consume_resource = item_hero.Price;
				SetHeroInfoWindow( hero_data );
				break;

			case ScoutCategoryDef.Crew:
				Scout.ScoutSellingItemBase item_crew = (Scout.ScoutSellingItemBase)cell.data;

				m_crew_window.SetCrew( item_crew.UserCrewData );
				res = item_crew.Resource;
				consume_resource = item_crew.Price;
				string crew_window_title = Localization.Get("SCOUT_INFO_WINDOW_TITLE_CREW");
				// The title is the localized format filled with the crew name. It needs
				// UserCrewData to have been found when the item was built.
				crew_window_title = string.Format(crew_window_title, item_crew.UserCrewData.name);
				m_crew_window.m_window.TitleText = crew_window_title;
				m_current_opening_window = m_crew_window;
				break;

			case ScoutCategoryDef.Item:
				Scout.ScoutItem_Lineup item_gear = (Scout.ScoutItem_Lineup)cell.data;

				m_item_window.SetItem( item_gear.ItemKind, (int)item_gear.ParamId, item_gear.Num );
				res = item_gear.Resource;
				consume_resource = item_gear.Price;
				m_current_opening_window = m_item_window;
				break;

			default:
				return;
			}

			DataContainerWindowBase.SetButtonText_Scout( m_current_opening_window, cell.Category, res, CampaignUtil.GetCost( consume_resource, CampaignTypeDef.SCOUT_RATE ) );
			m_current_opening_window.eventWindowResponse = OnWindowResponse;
		}

		// Storing the item on the window lets the response handlers, which receive only the
		// window, know what to buy.
		m_current_opening_window.Data = cell.data;
		m_current_opening_window.Open();
	}


	//---------------------------------------------------------------------------------
	void OnWindowResponse_WantedPoster( WindowResponse.Reply reply, DataContainerWindowBase window )
	{
		// クエがあり持ち出し可能数未満 -> 送る。
		Scout.ScoutItem_WantedPoster wp = (Scout.ScoutItem_WantedPoster)window.Data;
		// Below MaxNum the player is sent to a quest to collect more posters, and at or above it
		// the posters are exchanged. Holding 3 of 5 jumps, and holding 5 of 5 exchanges. When no
		// quest was found, the below-limit case does nothing.
		if ( wp.CurrentNum < wp.MaxNum )
		{
			if ( tmp_jump_quest != null )
			{
				DialogBase.SetContextFormatStrings( new string[] {
					DataTableManager.GetData<MapArea>( tmp_jump_quest.area_id ).GetTitle()
				} );
				// 手持ち上限まではクエストへと誘う。
				QuestUtil.JumpQuestMap( tmp_jump_quest.id, true, DIALOG_KIND.QUEST_JUMP_ITEM_CONFIRM );
			}
		}
		else
		{
			// 交換する
			Connection_Exchange( (Scout.IScoutItem)window.Data );
		}
	}

	void OnWindowResponse( WindowResponse.Reply reply, DataContainerWindowBase window )
	{
		// The reply value is not read here, and the response goes straight to the purchase.
		Connection_Purchase( window );
	}


	//---------------------------------------------------------------------------------

	void OnClicked_Reset( GameObject go )
	{
		// The dialog shows the reset price after the discount campaign, matching the amount
		// Connection_ResetLineup charges.
		UIDialogData data = new UIDialogData(
			Localization.Get("SCOUT_RESET_TITLE"),
			Localization.Get("SCOUT_RESET_CONTEXT"),
			DialogBase.Type.Confirm, "<icon=font_gem_icon_32>"+CampaignUtil.GetCost( need_reset_gem, CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE ), string.Empty );

		DialogMessage.Open( data, null, ( WindowResponse.Reply rep ) =>
		{
			if ( rep == WindowResponse.Reply.OK )
			{
				Connection_ResetLineup();
			}
		}, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG );
	}

	void SetResetGemNum( int gem )
	{
		need_reset_gem = gem;
		string format = Localization.Get("SCOUT_RESET") + "\n<icon=font_gem_icon_24>{0}";
		reset_campagin.SetNumber( format, gem );
	}

	// 抽選リストを更新する(0回目
	void Connection_GetUnitLineup()
	{
		m_connector.Request
		(
			GameGetUserScoutLineupRequest.Create(),
			(bool success, ServerWebResponse response) =>
			{
				if ( success )
				{
					GameGetUserScoutLineupResponse gsh = (GameGetUserScoutLineupResponse)response;
					// A positive is_renewed triggers the lineup-changed notice.
					if ( 0 < gsh.is_renewed )
					{
						string mes = Localization.Get("SCOUT_LINEUP_CHANGED");
						SingletonBase<UIInstantMessage>.Instance.Add( mes, ColorType.InstMessage_Accept );
					}

					SetRefreshTime( m_refresh_time, gsh.refresh_unix_time );

					// Initial build: AlignCell creates every cell, whereas RefreshLineup replaces
					// only the scout cells.
					AlignCell( gsh.scout_items, gsh.scout_crew_datas, gsh.premium_items, GetWantedPosters() );

					SetResetGemNum( gsh.reset_cp );
				}
			},
			false, true
		);
	}

	// 抽選リストを更新する
	void Connection_ResetLineup()
	{
		int campaign_id = 0;
		if ( CampaignUtil.IsCampaignValid( CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE ) )
		{
			// Campaign id 8 is sent only while the reset discount is valid, and 0 otherwise.
			campaign_id = 8;
		}

		// Gems are charged at the discounted price. On success the new scout slots replace the old
		// ones and the next reset price is stored.
		ResourceConsumeManager.Consume( ConsumeType.CP, CampaignUtil.GetCost( need_reset_gem, CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE ),
			null,
			true,
			GameResetUserScoutLineupRequest.Create(campaign_id),
			(bool success, ServerWebResponse response) =>
			{
				if ( success )
				{
					GameResetUserScoutLineupResponse gsh = (GameResetUserScoutLineupResponse)response;

					RefreshLineup( gsh.scout_items, gsh.scout_crew_datas );
					SetResetGemNum( gsh.reset_cp );
				}
			},
			null );
	}

	// プレミアムアイテムを購入する
	void Connection_PremiumItem( DataContainerWindowBase window )
	{
		Scout.PremiumShopItem lineup = window.Data as Scout.PremiumShopItem;
		new Scout.PurchaseConnection_Scout( lineup,
			( success ) =>
			{
				if ( success ) {
					PurchaseCompleted( window );
				}
			}
		);
	}

	// 購入する
	void Connection_Purchase( DataContainerWindowBase window )
	{
		Scout.ScoutItem_Lineup lhero = window.Data as Scout.ScoutItem_Lineup;
		if ( lhero != null && lhero.Category == ScoutCategoryDef.Crew )
		{
			// Crew purchases stop with a dialog once the unset crew count reaches crew_max. With
			// crew_max at 20 and 20 unset crew, no request is sent.
			int count = CrewUtil.GetUnsetCrewCount();
			if ( UserDataManager.Param.crew_max <= count )
			{
				DialogMessage.Open( DIALOG_KIND.SCOUT_CREW_MAX, null, null );
				return;
			}
		}

		Scout.IScoutItem item = (Scout.IScoutItem)window.Data;
		// Creating the connection starts the transaction, and the window is marked complete only
		// on success.
		new Scout.PurchaseConnection_Scout( item,
			( success ) =>
			{
				if ( success ) {
					PurchaseCompleted( window );
				}
			}
		);
	}

	// 指名手配を使用する
	void Connection_Exchange( Scout.IScoutItem item )
	{
		new Scout.PurchaseConnection_Scout( item,
			( success ) =>
			{
				if ( success ) {
					// Only the item is passed in, so the window to complete is the one currently
					// open.
					PurchaseCompleted( m_current_opening_window );
				}
			}
		);
	}
}
