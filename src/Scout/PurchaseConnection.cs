/*
 * Runs one shop transaction for a scout item and picks the route from the item's purchase
 * category. The constructor both dispatches and starts the work, so creating an instance is the
 * whole call. Lineup, decoration-point and premium items are charged through
 * ResourceConsumeManager.Consume, while wanted posters go through a plain ConnectBase request.
 * Each route carries a response handler that reads the server reply and passes the new hero, crew
 * or item to the shared CmnResponseProcessing helpers, which update UserDataManager and show a
 * message. The caller's delegate is kept in eventFinished and receives the success flag.
 */
using System;

namespace Scout
{
	public abstract class PurchaseConnection
	{
		/// <summary>
		/// Caller's completion callback. It is handed to Consume, or called from the response
		/// handlers with the request's success flag.
		/// </summary>
		protected Action<bool> eventFinished;

		public PurchaseConnection( IScoutItem purchase_item, Action<bool> delegate_finished )
		{
			eventFinished = delegate_finished;

			// Hero ids are reserved with PubShopHeroGet before any request goes out, because
			// CmnResponseProcessing_Hero later calls StartInformation on the same singleton once
			// the hero arrives.
			if ( purchase_item.PurchaseCategory == PurchaceCategory.Scout )
			{
				ScoutItem_Lineup lineup_item = purchase_item as ScoutItem_Lineup;
				// A lineup ItemKind of 6 reserves ParamId, narrowed to int. Other kinds reserve
				// nothing.
				if ( lineup_item != null && lineup_item.ItemKind == 6 )
				{
					SingletonBase<PubShopHeroGet>.Instance.ReserveInformation( (int)lineup_item.ParamId );
				}
				Purchase( (ScoutSellingItemBase)purchase_item );
			}
			else if ( purchase_item.PurchaseCategory == PurchaceCategory.DecorationPoint )
			{
				Purchase( (DecorationPointItem)purchase_item );
			}
			else if ( purchase_item.PurchaseCategory == PurchaceCategory.WantedPoster )
			{
				ScoutItem_WantedPoster wanted_poster = (ScoutItem_WantedPoster)purchase_item;
				SingletonBase<PubShopHeroGet>.Instance.ReserveInformation( wanted_poster.ItemId );
				Exchange( wanted_poster );
			}
			else if ( purchase_item.PurchaseCategory == PurchaceCategory.PremiumItem )
			{
				PremiumShopItem lineup_item = (PremiumShopItem)purchase_item;
				if ( lineup_item.ItemType == 6 ) {	// 英雄
					SingletonBase<PubShopHeroGet>.Instance.ReserveInformation( lineup_item.ItemId );
				}

				Purchase( lineup_item );
			}
		}

		/// <summary>
		/// Stores the received hero, then starts the information display for the hero reserved in
		/// the constructor.
		/// </summary>
		protected void CmnResponseProcessing_Hero( SvUserHeroData hero )
		{
			UserDataManager.InsertHero( hero, null );

			SingletonBase<PubShopHeroGet>.Instance.StartInformation();
		}

		protected void CmnResponseProcessing_Crew( SvUserCrewData crew )
		{
			UserDataManager.InsertCrew( crew );
			// The instant-message singleton may be absent. In that case the crew is still stored
			// but no message is shown.
			if ( SingletonBase<UIInstantMessage>.Instance != null )
			{
				string mes = Localization.Get( "SCOUT_PURCHASED_HUMAN" );
				SingletonBase<UIInstantMessage>.Instance.Add( mes, ColorType.InstMessage_Accept );
			}
		}

		protected void CmnResponseProcessing_Item()
		{
			if ( SingletonBase<UIInstantMessage>.Instance != null )
			{
				string mes = Localization.Get( "SCOUT_PURCHASED" );
				SingletonBase<UIInstantMessage>.Instance.Add( mes, ColorType.InstMessage_Accept );
			}
		}


		/// <summary>
		/// Cost charged for a premium item. The concrete connection supplies the rule, and
		/// Purchase(PremiumShopItem) passes the result straight to Consume.
		/// </summary>
		public abstract int GetCampaignCost( Scout.PremiumShopItem item );


		// プレミアムアイテム
		public void Purchase( Scout.PremiumShopItem item )
		{
			// Maps the numeric PointType to a resource: 1 is Gold, 2 Food, 3 CP, 26 GachaPoint and
			// 27 DecoPoint. Any other value, such as 5, keeps the Time default.
			ConsumeType consume = ConsumeType.Time;

			if ( item.PointType == 2 )
			{
				consume = ConsumeType.Food;
			}
			else if ( item.PointType == 1 )
			{
				consume = ConsumeType.Gold;
			}
			else if ( item.PointType == 3 )
			{
				consume = ConsumeType.CP;
			}
			else if ( item.PointType == 26 )
			{
				consume = ConsumeType.GachaPoint;
			}
			else if ( item.PointType == 27 )
			{
				consume = ConsumeType.DecoPoint;
			}

			System.Action<bool, ServerWebResponse> act_record = null;
			if ( item.PurchaseCategory == Scout.PurchaceCategory.Scout )
			{
				PremiumShopItem prem_lineup = item;
				act_record = ( success, resp ) =>
				{
					if ( success == false ) { return; }

					if ( prem_lineup.ItemType == 6 )
					{
						GamePurchasePremiumItemResponse gsh_resp = (GamePurchasePremiumItemResponse)resp;
						SvSoldierTeamObj soldier = gsh_resp.user_data.soldiers[0];
						CmnResponseProcessing_Hero( soldier.hero );
					}
					else if ( prem_lineup.ItemType == 7 )
					{
						GamePurchasePremiumItemResponse gsh_resp = (GamePurchasePremiumItemResponse)resp;
						SvSoldierTeamObj soldier = gsh_resp.user_data.soldiers[0];
						CmnResponseProcessing_Crew( soldier.crew_list[0] );
					}
					else
					{
						CmnResponseProcessing_Item();
					}
				};
			}

			ResourceConsumeManager.Consume
			(
				consume,
				GetCampaignCost( item ),
				eventFinished,
				true,
				item.GetPurchaseRequest(),
				act_record
			);
		}
		

		/**
		 * 購入
		 */
		private void Purchase( ScoutSellingItemBase item )
		{
			// Same resource mapping as the premium path, but read from the ReqResource enum.
			// Unmatched values fall back to Time.
			ConsumeType consume = ConsumeType.Time;

			if ( item.Resource == ReqResource.Food )
			{
				consume = ConsumeType.Food;
			}
			else if ( item.Resource == ReqResource.Gold )
			{
				consume = ConsumeType.Gold;
			}
			else if ( item.Resource == ReqResource.Gem )
			{
				consume = ConsumeType.CP;
			}
			else if ( item.Resource == ReqResource.GachaPoint )
			{
				consume = ConsumeType.GachaPoint;
			}
			else if ( item.Resource == ReqResource.DecoPoint )
			{
				consume = ConsumeType.DecoPoint;
			}

			System.Action<bool, ServerWebResponse> act_record = null;

			if ( item.PurchaseCategory == Scout.PurchaceCategory.Scout )
			{
				// レスポンスの更新
				ScoutItem_Lineup lineup = (ScoutItem_Lineup)item;
				// The response type depends on the category and mirrors
				// ScoutItem_Lineup.GetPurchaseRequest: Hero and StayHero expect a hero response,
				// Crew a crew response, and Item only shows a message. A failed request returns
				// before any cast.
				act_record = ( success, resp ) =>
				{
					if ( success == false ) { return; }

					if ( lineup.Category == ScoutCategoryDef.Hero ||
						lineup.Category == ScoutCategoryDef.StayHero )
					{
						GameScoutUserHeroResponse gsh_resp = (GameScoutUserHeroResponse)resp;
						CmnResponseProcessing_Hero( gsh_resp.hero );
					}
					else if ( lineup.Category == ScoutCategoryDef.Crew )
					{
						GameScoutUserCrewResponse gsc_resp = (GameScoutUserCrewResponse)resp;
						CmnResponseProcessing_Crew( gsc_resp.crew );
					}
					else if ( lineup.Category == ScoutCategoryDef.Item )
					{
						CmnResponseProcessing_Item();
					}
				};
			}

			// Lineup prices pass through the SCOUT_RATE campaign, the same figure ScoutUI shows on
			// the confirmation button.
			ResourceConsumeManager.Consume
			(
				consume,
				CampaignUtil.GetCost( item.Price, CampaignTypeDef.SCOUT_RATE ),
				eventFinished,
				true,
				item.GetPurchaseRequest(),
				act_record
			);
		}

		/**
		 * 装飾ポイント系アイテム
		 */
		private void Purchase( DecorationPointItem item )
		{
			System.Action<bool, ServerWebResponse> act_record = null;

			act_record = ( success, resp ) =>
			{
				eventFinished( success );

				if ( success == false ) { return; }

				CmnResponseProcessing_Item();
			};

			// Decoration-point items are paid in DecoPoint at their listed Price, with no campaign
			// adjustment.
			ResourceConsumeManager.Consume
			(
				ConsumeType.DecoPoint,
				item.Price,
				eventFinished,
				true,
				item.GetPurchaseRequest(),
				act_record
			);
		}

		/**
		 * 指名手配書
		 */
		private void Exchange( ScoutItem_WantedPoster item )
		{
			System.Action<bool, ServerWebResponse> eventServer = null;

			// Exchanging a poster spends no resource, so it goes straight to ConnectBase. On
			// success the hero is stored, and the returned used_item overwrites the cached entry
			// under its category and id, which keeps the local poster count in step with the
			// server.
			eventServer = ( success, resp ) =>
			{
				eventFinished( success );

				if ( success == false ) { return; }

				GameScoutUseWantedPosterResponse hero_resp = (GameScoutUseWantedPosterResponse)resp;
				CmnResponseProcessing_Hero( hero_resp.hero );

				// アイテム
				SvItemData consume_item = hero_resp.used_item;
				UserDataManager.Items[ consume_item.category ][ consume_item.id ] = consume_item;
			};

			ConnectBase connector = new ConnectBase();
				connector.Request( item.GetPurchaseRequest(), eventServer, false, true );
		}
	}
}
