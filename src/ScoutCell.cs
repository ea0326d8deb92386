/*
 * One poster-style cell on a shop board; it shows an item, hero or crew with its price and reports
 * taps. BuildCell reads the data's purchase category and fills in the name, background sprite,
 * icon and price. For premium items it also shows a sold-out cover with a restock countdown.
 * BuildCell_Purchased hides the contents and disables the collider. Taps go through the child
 * UIEventListener wired in Awake to the eventClicked handlers, and a texture loaded by LoadAndSet
 * is unloaded on destroy.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScoutCell : MonoBehaviour {

	private const		string	SPRITE_NAME_HERO		= "scout_list_cell_bg_01";
	private const		string	SPRITE_NAME_HERO_RARE	= "scout_list_cell_bg_04";
	private const		string	SPRITE_NAME_CREW		= "scout_list_cell_bg_02";
	private const		string	SPRITE_NAME_ITEM		= "scout_list_cell_bg_03";
	private const		string	SPRITE_NAME_WANTED		= "scout_list_cell_bg_05";	// 手配書
	private const		string	SPRITE_NAME_PREMIUM		= "scout_list_cell_bg_06";

	private const		string	TXT_SRC_GOLD			= "<icon=font_gold_icon_24> {0}";
	private const		string	TXT_SRC_FOOD			= "<icon=font_food_icon_24> {0}";
	private const		string	TXT_SRC_GEM				= "<icon=font_gem_icon_24> {0}";
	private const		string	TXT_DECO_POINT			= "<icon=font_decoration_icon_24> {0}";
	private const		string	TXT_GACHA_POINT			= "<icon=font_item_gacha_ticket_icon_24> {0}";
	private const		string	TXT_WANTED				= "<icon=font_item_tehai_icon_24> {0}/{1}";
	
	[SerializeField]	Transform		m_icon_node				= null;		// アイコン用ノード
	[SerializeField]	UISprite		m_bg					= null;		// 背景
	[SerializeField]	UILabel			m_name					= null;		// 商品名
	[SerializeField]	UICustomLabel	m_price					= null;		// 支払額
	[SerializeField]	CampaignPartsBase	m_campaign_price	= null;		// キャンペーンパーツ
	public				CampaignPartsBase	m_campaign_appearance = null;	// キャンペーンパーツ
	[SerializeField]	Transform		m_badge_sale_root		= null;		// 割引バッジの親ノード
	[SerializeField]	UILabel			m_badge_sale_label		= null;		// 割引率表記
	[SerializeField]	UILabel			m_new_label				= null;		// NEW表記
	[SerializeField]	GameObject		m_sold_out_root			= null;		// SOLD OUT表記の親オブジェクト
	[SerializeField]	UILabel			m_txt_restock_time		= null;		// 再販までの残り時間表示テキスト
	
	/// <summary>
	/// Set by BuildCell. Purchase code compares this reference with the window's data to find the
	/// cell.
	/// </summary>
	[HideInInspector]	public Scout.IScoutItem	    data		= null; 	// このセルの持つ情報
	
	public	event	Action<ScoutCell>	eventClicked	= null;				// イベント:クリック時
	
	// プロパティ
	private		UIEventListener		m_btn_property		= null;			// ボタン権プロパティ:このセルの

	/// <summary>
	/// Set by SetHero, SetCrew or SetItem, so it reflects whichever ran last. The shop screen uses
	/// it to choose the info window.
	/// </summary>
	public		ScoutCategoryDef		Category { get; private set; }
	/// <summary>
	/// True while the cell shows an item; SetActive toggles it.
	/// </summary>
	public		bool					IsUsing { get; private set; }

	
//====================================================================================================
//================================================== Unity MonoBehaviour
//====================================================================================================

	protected virtual void Awake()
	{
		m_name.text = string.Empty;
		m_price.text = string.Empty;
		
		// Expects a UIEventListener and an NGUIColorInheritance among the children. The listener's
		// object carries the BoxCollider that SetActive and SetSoldout toggle.
		m_btn_property = GetComponentInChildren<UIEventListener>();
		m_btn_property.onClick = OnPropertyClicked;
		
		m_color_inheritance = GetComponentInChildren<NGUIColorInheritance>();
		
		IsUsing = true;
	}
	
	protected virtual void Start()
	{
		// 角度の変化を与える
		float rad = UnityEngine.Random.Range(-5f, 5f);
		// eulerAngles takes degrees, so each cell gets a random tilt between -5 and 5 degrees
		// around z.
		transform.eulerAngles = new Vector3( 0, 0, rad );
	}

	protected virtual void OnDestroy()
	{
		// Only set once LoadAndSet has run, so cells without a loaded texture unload nothing.
		if( m_tex_path != null ) {
			AssetBundleManager.UnloadFile( m_tex_path );
		}
	}

	private void OnPropertyClicked( GameObject btn )
	{
		// With no handler attached, a tap is ignored and no select sound plays.
		if( eventClicked != null ) {
			SeManager.PlaySelect();
			eventClicked( this );
		}
	}
	
	protected IEnumerator LoadAndSet( UIWidget widget, string asset_path )
	{
		// The path is stored before loading starts, so OnDestroy still unloads it if the cell is
		// destroyed mid-load.
		m_tex_path = asset_path;
		var itr = AssetBundleManager.LoadAsset<Texture2D>( asset_path );
		while( itr.MoveNext() ) {
			yield return null;
		}
		// A failed load leaves the widget's texture unchanged.
		if( itr.Current != null ) {
			widget.mainTexture = itr.Current;
		}
	}

//====================================================================================================
//================================================== Publics
//====================================================================================================

	/*
	 *	セルのアイテムをビルド
	 */
	public void BuildCell( Scout.IScoutItem data )
	{
		// NEW is cleared first so a rebuilt cell does not keep it. Null data returns here without
		// changing anything else.
		m_new_label.enabled = false;
		
		if( data == null ) {
			return;
		}
		
		// Re-enables the collider and background before filling in the data. SetSoldout may
		// disable the collider again for premium items.
		SetActive( true );
		this.data = data;
		
		// メインデータを設定
		if( data.PurchaseCategory == Scout.PurchaceCategory.ScoutLineup ) {
			Scout.ScoutItem_Lineup item = data as Scout.ScoutItem_Lineup;
			// Hero and StayHero both use the hero display. NEW appears only for heroes that
			// HeroUtil.IsNew reports.
			if( item.Category == ScoutCategoryDef.Hero || item.Category == ScoutCategoryDef.StayHero ) {
				SetHero( (int)item.ParamId );
				if( HeroUtil.IsNew((int)item.ParamId) ) {
					m_new_label.enabled = true;
				}
			} else if( item.Category == ScoutCategoryDef.Crew ) {
				SetCrew( item.UserCrewData );
			} else if( item.Category == ScoutCategoryDef.Item ) {
				SetItem( item.ItemKind, (int)item.ParamId, item.Num );
			}
			SetPrice( item.Resource, item.Price );
		} else if( data.PurchaseCategory == Scout.PurchaceCategory.WantedPoster ) {
			Scout.ScoutItem_WantedPoster item = data as Scout.ScoutItem_WantedPoster;
			SetHero( item.ItemId );
			// Set after SetHero so the wanted-poster background replaces the rarity background.
			m_bg.spriteName = SPRITE_NAME_WANTED;
			SetExchangeValue( item.CurrentNum, item.MaxNum );
		} else if( data.PurchaseCategory == Scout.PurchaceCategory.DecorationPoint ) {
			Scout.DecorationPointItem item = data as Scout.DecorationPointItem;
			SetItem( item.ItemType, item.ItemId, item.Num );
			// The decoration price is drawn in the shortage colour when held points are below it,
			// e.g. a price of 500 with 300 held.
			SetDecoPoint(TXT_DECO_POINT, item.Price, UserDataManager.Param.deco_point < item.Price);
		} else if( data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem ) {
			Scout.PremiumShopItem item = data as Scout.PremiumShopItem;
			// Hero-exchange items show the hero and crew-exchange items set neither icon nor name.
			// Every other type shows as an item.
			if( item.ItemType == ItemTypeDef.ITEM_POINT_DEFINE_HERO_EXCHANGE ) {
				SetHero( item.ItemId );
			} else if( item.ItemType != ItemTypeDef.ITEM_POINT_DEFINE_CREW_EXCHANGE ) {
				SetItem( item.ItemType, item.ItemId, item.Num );
			}
			if( item.PointType == ItemTypeDef.ITEM_DECO_POINT ) {
				SetDecoPoint(TXT_DECO_POINT, item.Price, UserDataManager.Param.deco_point < item.Price);
			} else {
				SetPrice( Conv2Enum( item.PointType ), item.Price );
			}
			// The premium background is set last so it overrides the sprite chosen by SetHero or
			// SetItem.
			m_bg.spriteName = SPRITE_NAME_PREMIUM;
			SetSoldout(item);
		}
		
		gameObject.SetActive( true );
	}
	
	/*
	 *	SOLD OUT表記をするか
	 */
	public void SetSoldout( Scout.PremiumShopItem item )
	{
		var start_local = TimeUtil.GetDateTime(item.RestockTime);
		var current_local = TimeUtil.GetDateTime(TimeManager.CurrentTime);
		// Time left until restock, clamped at zero. Only a positive remainder shows the sold-out
		// cover.
		long millisec = item.RestockTime - TimeManager.CurrentTime;
		if( millisec < 0 ) {
			millisec = 0;
		}
		if( 0 < millisec ) {
			string format = string.Empty;
			string time = string.Empty;


			TimeSpan span = System.TimeSpan.FromMilliseconds( millisec );
			// A day or more shows days and hours (90,000,000 ms is 1 day 1 hour). Under a day
			// shows hours and minutes (5,400,000 ms is 1 h 30 min). Under an hour shows minutes
			// only.
			if( 1 <= span.Days ) {
				format = Localization.Get("SCOUT_TIME_LEFT_DAY");
				time = string.Format( format, span.Days, span.Hours );
			} else if( 1 <= span.Hours ) {
				format = Localization.Get("SCOUT_TIME_LEFT_HOUR");
				time = string.Format( format, span.Hours, span.Minutes );
			} else {
				format = Localization.Get("SCOUT_TIME_LEFT_MIN");
				time = string.Format( format, span.Minutes );
			}
			
			m_txt_restock_time.text = time;
			
			m_sold_out_root.SetActive( true );
			// The collider is disabled so a sold-out cell cannot be tapped. The other branch
			// leaves the collider as BuildCell's SetActive(true) set it.
			var box_collider = m_btn_property.gameObject.GetComponent<BoxCollider>();
			box_collider.enabled = false;
		} else {
			m_sold_out_root.SetActive( false );
		}
	}
	
	/*
	 *	セルのアイテム情報情報を空白にする or 購入済みに表示を変える
	 */
	public void BuildCell_Purchased()
	{
		// Only the visuals, collider and IsUsing change; data and Category keep their values.
		SetActive(false);
	}

	private void SetActive( bool enable )
	{
		BoxCollider box_collider = m_btn_property.gameObject.GetComponent<BoxCollider>();
		box_collider.enabled = enable;
		
		// Every child of the background is shown or hidden together with the background itself.
		// The sale badge is hidden in both cases.
		NGUITools.SetActiveChildren( m_bg.gameObject, enable );
		m_bg.enabled = enable;
		
		m_badge_sale_root.gameObject.SetActive( false );
		
		IsUsing = enable;
	}

	/*
	 *	ビューアの設定
	 */
	private void SetHero( int hero_id )
	{
		// Category is set even when the hero id is missing from the base data; in that case the
		// name, sprite and icon stay as they were.
		Category = ScoutCategoryDef.Hero;
		SvHeroData sv;
		if( ! BaseDataManager.GetBaseData().heroList.TryGetValue( hero_id, out sv ) ) {
			return;
		}
		string hero_name = HeroUtil.GetName( hero_id );
		string hero_les = HeroUtil.GetNickname(hero_id);
		m_name.text = string.Format( "{0}\n{1}", hero_les, hero_name );
		
		// An initial rarity of 4 or higher gets the rare background.
		if( 4 <= sv.init_rarity ) {
			m_bg.spriteName = SPRITE_NAME_HERO_RARE;
		} else {
			m_bg.spriteName = SPRITE_NAME_HERO;
		}

		HeroIcon heroicon = HeroIcon.Create();
		heroicon.SetHero( hero_id, 1, HeroUtil.IsAwoken(hero_id), false );
		SetIconParent(heroicon);
	}
	
	private void SetCrew( SvUserCrewData crew_data )
	{
		Category = ScoutCategoryDef.Crew;
		m_bg.spriteName = SPRITE_NAME_CREW;
		
		// With null crew data, only the category and background change.
		if( crew_data == null ) {
			return;
		}
		
		string title = Localization.Get("SCOUT_INFO_WINDOW_TITLE_CREW");
		m_name.text = string.Format( title, crew_data.name );
		
		CrewIcon crewicon = CrewIcon.Create();
		SetIconParent(crewicon);
		crewicon.SetCrew( crew_data, false );
	}

	private void SetItem( int item_kind, int item_id, int num )
	{
		Category = ScoutCategoryDef.Item;
		m_bg.spriteName = SPRITE_NAME_ITEM;
		
		m_name.text = ItemUtil.GetItemName( item_kind, item_id );
		
		ItemIcon itemicon = IconBase.Create<ItemIcon>( IconType.Item );
		itemicon.SetItem( item_kind, item_id, num );
		itemicon.SetButtonStyle(false); // ボタンを使うとクリック反応が図鑑を開いて支払い画面にならないので
		SetIconParent(itemicon);
		// The icon's collider is disabled as well, leaving taps to the cell's own listener.
		itemicon.SetActiveCollider(false);
	}
	
	private void SetIconParent( IconBase icon )
	{
		// Existing icons are destroyed starting from the last child. The new icon is then
		// parented, centred, given a depth relative to the background and registered for colour
		// inheritance.
		for( int i = m_icon_node.childCount - 1; i >= 0; i-- ) {
			Destroy( m_icon_node.GetChild( i ).gameObject );
		}
		icon.gameObject.transform.parent = m_icon_node;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = Vector3.one;
		icon.SetDepth((UIWidget)m_bg);
		m_color_inheritance.AddChild(icon.transform);
	}
	
    public static Scout.ReqResource Conv2Enum(int item_type)
	{
        // Maps an item type id to the resource used for pricing. Any type not listed falls back to
        // Food.
        switch (item_type) {
		case ItemTypeDef.ITEM_GEM:
			return Scout.ReqResource.Gem;
		case ItemTypeDef.ITEM_GOLD:
			return Scout.ReqResource.Gold;
		case ItemTypeDef.ITEM_FOOD:
			return Scout.ReqResource.Food;
		case ItemTypeDef.ITEM_ID_GACHA_POINT:
			return Scout.ReqResource.GachaPoint;
		case ItemTypeDef.ITEM_DECO_POINT:
			return Scout.ReqResource.DecoPoint;
		}
		return Scout.ReqResource.Food;
	}
	
	private void SetPrice( Scout.ReqResource res, int price )
	{
		string format = "{0}";
		bool is_lack = false;
		switch( res ) {
		case Scout.ReqResource.Gold:
			format = TXT_SRC_GOLD;
			// The price goes through the campaign parts and is replaced by CrntNumber, so the
			// shortage check uses that number.
			m_campaign_price.SetNumber( format, price );
			price = m_campaign_price.CrntNumber;
			if( UserDataManager.Param.gold < price ) {
				is_lack = true;
			}
			break;
		case Scout.ReqResource.Gem:
			format = TXT_SRC_GEM;
			m_campaign_price.SetNumber( format, price );
			price = m_campaign_price.CrntNumber;
			if( UserDataManager.Cp.cp_total < price ) {
				is_lack = true;
			}
			break;
		case Scout.ReqResource.Food:
			format = TXT_SRC_FOOD;
			m_campaign_price.SetNumber( format, price );
			price = m_campaign_price.CrntNumber;
			if( UserDataManager.Param.food < price ) {
				is_lack = true;
			}
			break;
		case Scout.ReqResource.GachaPoint:
			format = TXT_GACHA_POINT;
			m_campaign_price.SetNumber( format, price );
			price = m_campaign_price.CrntNumber;
			if( UserDataManager.Param.free_gacha_point < price ) {
				is_lack = true;
			}
			break;
		case Scout.ReqResource.DecoPoint:
			format = TXT_DECO_POINT;
			m_campaign_price.SetNumber( format, price );
			price = m_campaign_price.CrntNumber;
			if( UserDataManager.Param.deco_point < price ) {
				is_lack = true;
			}
			break;
		default:
			break;
		}
		// m_price is only written when the held amount is below the price, with the amount in the
		// shortage colour. A resource outside the switch never counts as short.
		if( is_lack ) {
			string str = SimFunc.GetResourcesStr( price );
			ColorCode.ApplyColor_String( ref str, ColorType.LessResource );
			m_price.SetTagText(string.Format(format, str));
		}
	}

	private void SetDecoPoint( string format, int price, bool is_short )
	{
		string str = SimFunc.GetResourcesStr( price );
		if( is_short ) {
			ColorCode.ApplyColor_String( ref str, ColorType.LessResource );
		}
		m_price.SetTagText(string.Format(format, str));
	}
	
	private void SetExchangeValue( int current, int max )
	{
		string format = TXT_WANTED;
		// The whole text, icon and both counts, is coloured while the current count is below the
		// max, e.g. 2/5. At 5/5 it stays plain.
		if( current < max ) {
			ColorCode.ApplyColor_String( ref format, ColorType.LessResource );
		}
		m_price.SetTagText(string.Format(format, current, max));
	}
	

	/// <summary>
	/// Asset path of the texture loaded by LoadAndSet; OnDestroy releases it.
	/// </summary>
	protected string	m_tex_path = null;
	/// <summary>
	/// Found in Awake. SetIconParent adds each icon it places to it.
	/// </summary>
	private NGUIColorInheritance	m_color_inheritance = null;
}
