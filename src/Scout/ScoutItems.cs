/*
 * Wraps the server's shop records as purchasable items behind IScoutItem. Each type fixes its own
 * purchase category and builds the server request its purchase needs, and PurchaseConnection
 * switches on that category and casts back to the concrete type. Scout lineup entries take their
 * price, resource, category and group from the base-data lineup table, while premium,
 * decoration-point and wanted-poster items copy their fields from the server record. The static
 * New methods are the factories ScoutUI uses when it builds cells.
 */
using System;
using System.Linq;

namespace Scout
{
	/// <summary>
	/// Shared shape for resource-priced lineup items. Subclasses set PurchaseCategory, and
	/// PurchaseConnection uses Price and Resource for the cost and resource type.
	/// </summary>
	public abstract class ScoutSellingItemBase : IScoutItem
	{
		protected ScoutSellingItemBase()
		{
		}

		public PurchaceCategory PurchaseCategory { get; protected set; }
		public SvUserCrewData UserCrewData { get; set; }
		public int Price { get; set; }
		public int Num { get; set; }
		public ReqResource Resource { get; set; }
		public int GroupId { get; set; }

		public abstract ServerWebRequestFunctions GetPurchaseRequest();
	}


	public class ScoutItem_Lineup : ScoutSellingItemBase
	{
		/// <summary>
		/// Lineup id that marks a slot already bought. ScoutUI draws such slots as purchased cells.
		/// </summary>
		public const int PURCHASED_ID = -1;

		private bool isPurchased;

		public ScoutItem_Lineup( SvUserScoutItemData item, SvUserCrewData crew_data = null )
		{
			PurchaseCategory = PurchaceCategory.Scout;

			// The server record supplies only slot and parameter data. Price, resource type,
			// category and group come from the base lineup table keyed by lineup_id, which must
			// contain that id.
			SvScoutLineupData lineup_data = BaseDataManager.GetBaseData().scoutLineupList[ item.lineup_id ];
			Index = item.index;
			LineupId = lineup_data.id;
			ParamId = item.param_id;
			Price = lineup_data.price;
			Num = item.num;
			Resource = (ReqResource)lineup_data.resource_type;
			Category = (ScoutCategoryDef)lineup_data.scout_category_type;
			GroupId = lineup_data.group_id;
			UserCrewData = crew_data;
			ItemKind = item.item_type;

			if ( lineup_data.id == PURCHASED_ID )
			{
				isPurchased = true;
			}
		}

		public int Index { get; private set; }
		public int LineupId { get; private set; }
		public long ParamId { get; private set; }
		public ScoutCategoryDef Category { get; private set; }
		public int ItemKind { get; private set; }

		public bool IsPurchased
		{
			get { return isPurchased; }
			set { isPurchased = value; }
		}

		public override ServerWebRequestFunctions GetPurchaseRequest()
		{
			int campaign_id = 0;
			// The campaign id is 17 while the SCOUT_RATE campaign is valid and 0 otherwise, and it
			// is sent with the slot Index.
			if ( CampaignUtil.IsCampaignValid( CampaignTypeDef.SCOUT_RATE ) )
			{
				campaign_id = 17;
			}

			switch ( Category )
			{
			case ScoutCategoryDef.Hero:
			case ScoutCategoryDef.StayHero:
				return GameScoutUserHeroRequest.Create( Index, campaign_id );
			case ScoutCategoryDef.Crew:
				return GameScoutUserCrewRequest.Create( Index, campaign_id );
			case ScoutCategoryDef.Item:
				return GameScoutUserItemRequest.Create( Index, campaign_id );
			default:
				// Categories outside Hero, StayHero, Crew and Item produce no request.
				return null;
			}
		}

		public static IScoutItem New( SvUserScoutItemData lineup, SvUserCrewData[] crew_datas )
		{
			ScoutItem_Lineup data = new ScoutItem_Lineup( lineup, null );
			if ( data.Category == ScoutCategoryDef.Crew )
			{
				// Crew slots attach the crew record whose user_crew_id equals ParamId, and
				// UserCrewData stays null when none matches. crew_datas must be non-null for crew
				// slots.
				data.UserCrewData = crew_datas.FirstOrDefault( i => i.user_crew_id == data.ParamId );
			}
			return data;
		}
	}


	public class ScoutItem_WantedPoster : IScoutItem
	{
		private SvItemData item_data;
		private SvHeroData hero_data;

		public ScoutItem_WantedPoster( SvItemData item_data )
		{
			this.item_data = item_data;
			// hero_data is set only when heroList holds the item id. MaxNum reads it, so MaxNum
			// needs that entry.
			if ( BaseDataManager.GetBaseData().heroList.ContainsKey( item_data.id ) )
			{
				hero_data = BaseDataManager.GetBaseData().heroList[ item_data.id ];
			}
			ItemId = item_data.id;
		}

		public PurchaceCategory PurchaseCategory
		{
			get { return PurchaceCategory.WantedPoster; }
		}

		public int CurrentNum
		{
			get { return item_data.num; }
		}

		/// <summary>
		/// Poster count taken from the hero's base data. ScoutUI compares CurrentNum against it to
		/// choose between a quest jump and an exchange.
		/// </summary>
		public int MaxNum
		{
			get { return hero_data.wanted_poster; }
		}

		public SvItemData ItemData
		{
			get { return item_data; }
		}

		public int ItemId { get; private set; }

		public ServerWebRequestFunctions GetPurchaseRequest()
		{
			return GameScoutUseWantedPosterRequest.Create( item_data.id );
		}

		public static IScoutItem New( SvItemData item )
		{
			return new ScoutItem_WantedPoster( item );
		}
	}


	public class DecorationPointItem : IScoutItem
	{
		public const int PURCHASED_ID = -1;

		public DecorationPointItem( SvUserDecoPointShopItem item_data )
		{
			Index = item_data.index;
			LineupId = item_data.lineup_id;
			ItemId = item_data.item_id;
			ItemType = item_data.item_type;
			Num = item_data.item_num;
			Price = item_data.price;
		}

		public PurchaceCategory PurchaseCategory
		{
			get { return PurchaceCategory.DecorationPoint; }
		}

		public int Index { get; private set; }
		public int LineupId { get; private set; }
		public int ItemId { get; private set; }
		public int ItemType { get; private set; }
		public int Price { get; private set; }
		public int Num { get; private set; }

		public ServerWebRequestFunctions GetPurchaseRequest()
		{
			// The decoration-point request identifies the item by its slot Index only.
			return GamePurchaseDecorationPointShopItemRequest.Create( Index );
		}

		public static IScoutItem New( SvUserDecoPointShopItem item )
		{
			return new DecorationPointItem( item );
		}
	}


	public class PremiumShopItem : IScoutItem
	{
		public PremiumShopItem( SvUserPremiumItemData item_data )
		{
			LineupId = item_data.lineup_id;
			ItemId = item_data.item_id;
			ItemType = item_data.item_type;
			Num = item_data.item_num;
			Price = item_data.price;
			PointType = item_data.point_type;
			RestockTime = item_data.tm_restock;
			ShopType = item_data.shop_type;
		}

		public PurchaceCategory PurchaseCategory
		{
			get { return PurchaceCategory.PremiumItem; }
		}

		public int LineupId { get; private set; }
		public int ItemId { get; private set; }
		public int ItemType { get; private set; }
		public int PointType { get; private set; }
		public int Price { get; private set; }
		public int Num { get; private set; }
		public long RestockTime { get; private set; }
		public int ShopType { get; private set; }

		public ServerWebRequestFunctions GetPurchaseRequest()
		{
			int campaign_id = 0;
			// Only shop type 1 takes campaign id 17 while SCOUT_RATE is valid, and every other
			// shop type sends 0. The request names the item by LineupId.
			if ( ShopType == 1 && CampaignUtil.IsCampaignValid( CampaignTypeDef.SCOUT_RATE ) )
			{
				campaign_id = 17;
			}
			return GamePurchasePremiumItemRequest.Create( LineupId, campaign_id );
		}

		public static IScoutItem New( SvUserPremiumItemData item )
		{
			return new PremiumShopItem( item );
		}
	}
}
