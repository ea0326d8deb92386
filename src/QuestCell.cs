/*
 * Fills one quest list cell. The caller sets background, texts, badge, medals, reward icons,
 * resources and button state through the setters. Update counts down a friend-share deadline and
 * disables the start button when it passes. Open hands the cell's navigate text to the delegate
 * set with SetCellOpenDelegate.
 */
using UnityEngine;

public class QuestCell : OpenAjustCell {
	public GameObject		m_button_start;
	public GameObject		m_resource;
	public UILabel			m_button_start_caption;
	public UISprite			m_bg;
	public UILabel			m_title_text;
	public UILabel			m_detail_text;
	public string			m_navigate_text;
	public UILabel			m_achive_contition_title;
	public UILabel			m_achive_contition_text;
	public GameObject		m_badge;
	public UISprite			m_badge_bg;
	public UILabel			m_badge_text;
	public GameObject		m_sp_item_root;
	public GameObject		m_sp_item_s_root;
	public UIGrid			m_sp_item_grid;
	public UIGrid			m_sp_item_s_grid;
	public UILabel			m_sp_item_text;
	public UILabel			m_sp_item_text_s;
	public UICustomLabel	m_stamina_text;
	public UISprite			m_stamina_bg;
	public UILabel			m_potential_text;
	public UILabel			m_potential_num;
	public UILabel			m_reward_text;
	public UICustomLabel	m_resource_num;
	public UILabel			m_clear_text;
	public GameObject		m_cultivate;
	public UILabel			m_clutivate_text;
	public UISprite			m_quest_kind_icon;
	public UISprite			m_quest_kind_frame;
	public AsyncTexture		m_quest_kind_hero_tex;
	public UILabel			m_quest_kind_text;
	public UILabel			m_max_sortie;
	public UISprite			m_medals;
	public UIEventListener	m_item_info_button;
	public GameObject		m_disable_obj;
	public UILabel			m_disable_text;
	public CampaignPartsPercentQuest m_campaign_parts;
	
	/// <summary>
	/// Called on Open with m_navigate_text, which SetTitleAndDetail fills, so the title setter must
	/// run before the cell opens.
	/// </summary>
	private System.Action< string >		onCellOpen;
	private SvItemData[]				m_items;

	/// <summary>
	/// Set by SetFriendShare; while true, Update rewrites the start caption each frame.
	/// </summary>
	private bool				m_is_friend_share;
	private System.DateTime		m_friend_share_end;
	
	public void SetCellOpenDelegate( System.Action<string> del )
	{
		onCellOpen = del;
	}
	
	public void SetBG( int kind, int quest_id ) {
		string[] bg_name = {
			"quest_cell_bg_01",
			"quest_cell_bg_02",
			"quest_cell_bg_03",
			"quest_cell_bg_04",
			"quest_cell_bg_05",
			"quest_cell_bg_06",
		}; 
		
		string[] icon_kind = {
			"quest_symbol_icon_01",
			"quest_symbol_icon_02",
			"quest_symbol_icon_03",
			"quest_symbol_icon_04",
			"quest_symbol_icon_05",
			"quest_symbol_icon_06",
		};
		
		string[] icon_frame = {
			"quest_symbol_frame_01",
			"quest_symbol_frame_02",
			"quest_symbol_frame_03",
			"quest_symbol_frame_04",
			"quest_symbol_frame_05",
			"quest_symbol_frame_06",
		};

		// Values above 6 all use the sixth entry of each sprite list.
		if ( kind > 6 )
		{
			kind = 6;
		}

		// The lists are indexed kind minus one: kind 1 picks the "_01" names.
		m_bg.spriteName = bg_name[kind - 1];
		// Only kind 4 keeps the hero texture; every other kind hides it.
		if(kind == 4){									//強襲の場合だけは主演である轟武蔵のイラストが表示されるのでその処理を追加
			m_quest_kind_icon.spriteName = icon_kind[kind-1];

			HeroPersonalData HeroData = BaseDataManager.GetHeroPersonalDataFromQuestID(quest_id);
			// The hero comes from the quest ID and is mapped through the awakening-quest lookup
			// before its texture path is built.
			int HeroId = HeroUtil.GetUnderAwakeningQuestPlayingHeroId(HeroData.m_personal_data.id);

			m_quest_kind_hero_tex.SetTexture(HeroUtil.GetTexturePath(HeroId, CharacterData.CHARA_TEX_SIZE.M_SIZE));
		}else{
			m_quest_kind_icon.spriteName = icon_kind[kind-1];
			m_quest_kind_hero_tex.gameObject.SetActive( false );
		}

		m_quest_kind_frame.spriteName = icon_frame[kind - 1];
		// Example key for kind 3: "QUEST_LIST_KIND_3".
		m_quest_kind_text.text = Localization.Get( "QUEST_LIST_KIND_" + kind );
	}

	private string GenerateQuestText( string org_text, string[] texts ) {
		// "<BR>" becomes a newline, then each "{n}" becomes texts[n]. Example: "Beat {0}<BR>x{1}"
		// with ["A","3"] gives "Beat A\nx3".
		string ret = org_text.Replace("<BR>","\n");

		if ( texts != null )
		{
			for( int t = 0; t < texts.Length; ++t )
			{
				// Placeholders are replaced in index order, so text inserted for {0} that contains
				// "{1}" is replaced again in the next pass.
				ret = ret.Replace( "{"+t+"}", texts[t] );
			}
		}
		
		return ret;
	}

	public void SetTitleAndDetail( string title, string detail, string navigate, int achive_condition, string[] texts ) {
		m_title_text.text = GenerateQuestText( title, texts );
		m_detail_text.text = GenerateQuestText( detail, texts );
		m_navigate_text = GenerateQuestText( navigate, texts );
		m_achive_contition_text.text = DataTableManager.GetText(achive_condition);

		m_potential_text.text = Localization.Get( "QUEST_LIST_ENEMY_POWER" );
		m_achive_contition_title.text = Localization.Get( "QUEST_LIST_ACHIVE_CONTITION" );
		m_clear_text.text = Localization.Get( "QUEST_LIST_CLEAR" );
		m_reward_text.text = Localization.Get( "QUEST_LIST_REWARD" );
		m_clutivate_text.text = Localization.Get( "QUEST_LIST_CULTIVATE" );
	}

	public void SetBadge( bool is_new, bool is_event, bool is_clear ) {
		string[] bg_name = {
			"ornament_bg_02",
			"ornament_bg_03",
		}; 

		// Event takes priority over new; with neither set, the whole badge is hidden.
		if( is_event ) {
			m_badge_bg.spriteName = bg_name[1];
			m_badge_text.text = "EVENT";
		} else if( is_new ) {
			m_badge_bg.spriteName = bg_name[0];
			m_badge_text.text = "NEW!";
		} else {
			m_badge.SetActive(false);
		}

		m_clear_text.gameObject.SetActive(is_clear);
	}

	public void SetMedals(int medals) {
		if (medals == 0) {
			m_medals.gameObject.SetActive(false); 
		} else {
			// Width grows with the count: with a height of 30 and 3 medals, the width is 90.
			m_medals.width = m_medals.height * medals;
		}
	}

	public void SetChild(GameObject root, GameObject go) {
		Transform t = go.transform;

		// The child keeps a zero local offset and unit scale under the new parent, so the grid can
		// place it.
		t.parent = root.transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
	}

	public void SetItemIcon( int kind, int[] ids ) {
		m_sp_item_text_s.text = Localization.Get( "QUEST_LIST_QUEST_REWARD" );

		switch( kind ) {
		// Each ID gets two identical ship icons, one in the large grid and one in the small grid.
		case 4:	// 船
			{
				string name = string.Empty;
				foreach( int id in ids ) {
					name += ItemUtil.GetItemName( kind, id ) + " ";

					ShipIcon ship = IconBase.Create<ShipIcon>( IconType.Ship );
					ship.SetShip(id, 1, false);
					ship.DisableLevel();
					ship.SetDepth(5);
					SetChild(m_sp_item_grid.gameObject, ship.gameObject);

					ShipIcon ship_s = IconBase.Create<ShipIcon>( IconType.Ship );
					ship_s.SetShip(id, 1, false);
					ship_s.DisableLevel();
					ship_s.SetDepth(5);
					SetChild(m_sp_item_s_grid.gameObject, ship_s.gameObject);
				}

				// The grids are asked to reposition after all icons are added.
				m_sp_item_grid.repositionNow = true;
				m_sp_item_s_grid.repositionNow = true;

				// Each name is followed by a space, and all spaces become newlines. Names "A" and
				// "B" give "A B ", then "A\nB\n", and after trimming "A\nB". A name that contains
				// a space is also split across lines.
				name = name.Replace( " ", "\n" );		// 半角スペース
				name = name.Replace( "　", "\n" );		// 全角スペース
				name = name.TrimEnd( new char[]{ '\n' } );

				m_sp_item_text.text = name;
			}
			break;
		case 18:	// ポスター
			{
				foreach( int id in ids ) {
					SvItemData poster = UserDataManager.GetItemData( kind, id );
					SvHeroData hero   = CharaHero.GetSvHeroData( id );

					// Shows "owned/required", such as "2/5", with 0 owned when the item is
					// missing. The label is overwritten on each pass, so with several IDs the last
					// one is shown.
					string num = ( ( ( poster == null ) ? 0 : poster.num ) + "/" );
					num += hero.wanted_poster.ToString();
					m_sp_item_text.text = num;

					ItemIcon item = IconBase.Create<ItemIcon>( IconType.Item );
					item.SetItem( kind, id, 0 );
					item.SetDepth( 5 );
					item.SetButtonStyle( false );
					item.SetNoneNumFlag( false );
					SetChild( m_sp_item_grid.gameObject, item.gameObject );

					ItemIcon item_s = IconBase.Create<ItemIcon>( IconType.Item );
					item_s.SetItem( kind, id, 0 );
					item_s.SetDepth( 5 );
					item_s.SetButtonStyle( false );
					item_s.SetNoneNumFlag( false );

					HeroPersonalData personal_data = BaseDataManager.GetHeroPersonalData( hero.personal_id );

					// 取得枚数が既に揃ってる場合はストーリーキャラのみ攻略済みとして表示
					bool is_done_seen = ( poster != null && poster.total_num >= hero.wanted_poster &&
					                     personal_data.m_personal_data.is_story_chara == 1 );

					// Both icons are disabled, the count is dimmed and the small caption is
					// hidden.
					if ( is_done_seen == true) {
						UIButtonColor butcolor = item.GetButtonScale().gameObject.GetComponent<UIButtonColor>();
						butcolor.isEnabled = false;
						butcolor.SetState( UIButtonColor.State.Disabled, true );
						butcolor = item_s.GetButtonScale().gameObject.GetComponent<UIButtonColor>();
						butcolor.isEnabled = false;
						butcolor.SetState( UIButtonColor.State.Disabled, true );
						
						m_sp_item_text.alpha = 0.5f;
						m_sp_item_text_s.gameObject.SetActive( false );
					}

					// The small icon is attached after its state is set, so the same steps apply
					// to both grids.
					SetChild( m_sp_item_s_grid.gameObject, item_s.gameObject );
				}				
				
				m_sp_item_grid.repositionNow = true;
				m_sp_item_s_grid.repositionNow = true;
			}
			break;
		default:
			// Any other kind hides every child of the large reward root and the whole small root.
			for ( int i = 0; i < m_sp_item_root.transform.childCount; ++i ) {
				m_sp_item_root.transform.GetChild( i ).gameObject.SetActive( false );
			}
			m_sp_item_s_root.SetActive( false );
			break;
		}
	}

	public void SetExpendStamina( int stamina_num, int area_id ) {
		m_campaign_parts.SetNumber( "<icon=font_stamina_icon_32>{0}", stamina_num, area_id );
	}

	public void SetPotentialNum( int potential ) {
		m_potential_num.text = SimFunc.GetResourcesStr( potential );
	}

	public void SetCultivate( bool b ) {
		m_cultivate.SetActive( b );
	}

	public void SetResouce( int gold, int food, int plunder_gold_ship, int plunder_food_ship, int gem, int ship ) {
		string val = "<icon=font_gold_icon_32>" + gold;
		val += " <icon=font_food_icon_32>" + food;

		// A second line is started only when a gem or a ship follows. Gold 100, food 50 with no
		// gem and no ship stays on one line.
		if ( gem != 0 || ship != 0 )
		{
			val += "\n";
		}

		if ( gem != 0 )
		{
			val += "<icon=font_gem_icon_32>" + gem + " ";
		}

		if ( ship != 0 )
		{
			// Item kind 4 is the ship kind used in SetItemIcon.
			val += "<icon=font_ship_icon_32>" + ItemUtil.GetItemName(4, ship);
		}

		m_resource_num.SetTagText( val );

		int plunder_kind_num = 0;
		if ( plunder_food_ship != 0 )
		{
			plunder_kind_num++;
		}
		if ( plunder_gold_ship != 0 )
		{
			plunder_kind_num++;
		}
	}

	public void SetMaxSortie( int max ) {
		m_max_sortie.text = "×" + max;
	}

	public void SetButtonActive( bool active ) {
		m_button_start.GetComponent<UIButton>().isEnabled = active;
		// The caption is reset to the plain start text; Update may add a countdown below it.
		m_button_start_caption.text = Localization.Get( "QUEST_LIST_START" );
	}

	public void SetFriendShare( bool b, System.DateTime end )
	{
		m_is_friend_share = b;
		m_friend_share_end = end;
	}

	protected override void Update () {

		if(m_is_friend_share)
		{
			System.DateTime dt = TimeUtil.Now;

			if(m_friend_share_end > dt){
				// While the deadline is ahead, the remaining whole seconds are shown under the
				// start caption.
				m_button_start_caption.text = Localization.Get("QUEST_LIST_START") + "\n" + SimFunc.GetTimeString( (int)(m_friend_share_end - dt).TotalSeconds );
			}else{
				// Once the deadline passes, the button is disabled and the countdown stops for
				// good.
				m_button_start.GetComponent<UIButton>().isEnabled = false;
				m_button_start_caption.text = Localization.Get("QUEST_LIST_START");
				m_is_friend_share = false;
			}
		}

		// The base update runs after the caption change in both cases.
		base.Update();
	}

	//ドロップアイテム
	public void SetDropItemList( SvItemData[] items ) {
		m_items = items;

		// A null or empty list disables the info button; otherwise a tap opens the item window
		// with these items.
		if ( m_items == null || m_items.Length == 0 ) {
			m_item_info_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		} else {
			m_item_info_button.onClick = OnClickItemInfo;
		}
	}

	// disableミッションに対して
	public void SetDisable( string disable_text ) {
		m_disable_obj.SetActive( true );
		m_disable_text.text = disable_text;
	}

	private void OnClickItemInfo( GameObject go ) {
		QuestItemWindow.Open( m_items, null );
	}
	
	public void SetDisableCollor() {
		// Every widget in the cell is grayed, including inactive ones.
		UIWidget[] comp = transform.GetComponentsInChildren<UIWidget>();
		foreach ( UIWidget widget in comp ) {
			widget.color = Color.gray;
		}
	}
	
	public override void Open() {
		base.Open();

		//ボトムメッセージの表示をリクエスト
		if(onCellOpen != null)
		{
			// The bottom message is requested only when a delegate has been set.
			onCellOpen( m_navigate_text );
		}
	}
	
	public override void Close() {
		base.Close();
	}
	
	public override void Awake() {
		
		base.Awake();
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
	}
}
