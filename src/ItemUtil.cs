/*
 * Static helpers that turn item category and id pairs into display names, descriptions,
 * acquisition hints, stack limits, button labels and usability checks. Most of them look up
 * ClItemData for the category first, then dispatch on its name_type or item_def_id to ship, hero,
 * training or ticket tables. CreateItemText builds on GetItemName, and both ShowItemGetDialog
 * overloads build on CreateItemText to fill a confirm dialog listing obtained items.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// アイテム表示関連の関数群
/// </summary>
public class ItemUtil
{
	/// <summary>
	/// Starts from a fixed fallback name, which is returned when the category has no data or the
	/// branch's lookup comes back null.
	/// </summary>
	public static string	GetItemName				( int item_kind, int item_id )
	{
		string	item_name		= "アイテム";
		ClItemData cl_item_data	= DataTableManager.GetData<ClItemData>( item_kind );

		// アイテム種別がまちがってばあい エラーにする
		if( cl_item_data == null )
		{
			// An unknown category raises a debug warning and break, then returns the fallback
			// name.
			BtlFunc.DEBUG_WARNING( "アイテムデータが見つかりません : " + item_kind );
			BtlFunc.DEBUG_BREAK();
			return item_name;
		}
		
		if( cl_item_data.name_type == ITEM_NAME_TYPE.NAME )
		{
			// TEXTタイプ
			item_name	= Localization.Get( cl_item_data.name_id );
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.SHIP )
		{
			// SHIPタイプ
			SvShipData sv_ship_data	= BaseDataManager.GetSvShipData( item_id );
			if( sv_ship_data != null )
			{
				item_name	= sv_ship_data.ship_name;
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.SHIP_OBJECT )
		{
			// SHIPのオブジェクト
			SvShipObjectData sv_obj_data	= BaseDataManager.GetSvShipObjectData( item_id );
			if( sv_obj_data != null )
			{
				item_name	= sv_obj_data.obj_name;
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.HERO )
		{
			// HEROタイプ
			SvHeroData sv_hero_data = CharaHero.GetSvHeroData( item_id );
			if( sv_hero_data != null )
			{
				item_name	= HeroUtil.GetName( sv_hero_data.id );
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.CREW )
		{
			// CREWタイプ
			item_name = Localization.Get( "ITEM_CREW" );
		}
        else if ( cl_item_data.name_type == ITEM_NAME_TYPE.LANDMARK )
        {
            var landmark = DataTableManager.GetData<ClLandmarkData>( item_id );
            // The landmark row is looked up by item_id, and its name field is resolved through
            // DataTableManager.GetText.
            item_name = DataTableManager.GetText( landmark.name );
        }
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.STAMINA )
		{
			// STAMINAタイプ
			if( item_id == 0 )
			{
				// For stamina items, item_id 0 selects the "full" text; any other id selects the
				// generic stamina text.
				item_name	= Localization.Get( "ITEM_STAMINA_FULL" );
			}
			else
			{
				item_name	= Localization.Get( "ITEM_STAMINA" );
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.PVP )
		{
			// PVPタイプ
			item_name	= Localization.Get( "ITEM_PVP" );
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.HERO_WANTED_POSTER )
		{
			// ヒーロー指名手配書
			SvHeroData sv_hero_data = CharaHero.GetSvHeroData( item_id );
			if( sv_hero_data != null )
			{
				// The localized name_id is a format string. Its argument is the hero name followed
				// by the unit type name in parentheses, looked up through the hero's unit_type.
				ClHeroData cl_hero_data = DataTableManager.GetData<ClHeroData>( item_id );
				SvUnitTypeData unit_type	= BaseDataManager.GetBaseData().unitTypeList[cl_hero_data.unit_type];
				string unit_type_name = unit_type.name;
				item_name	= string.Format( Localization.Get( cl_item_data.name_id ), HeroUtil.GetName( sv_hero_data.id ) + "(" + unit_type_name + ")" );
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.SHIP_DRAWING )
		{
			// 船図面
			SvShipData sv_ship_data	= BaseDataManager.GetSvShipData( item_id );
			if( sv_ship_data != null )
			{
				// The drawing name formats the localized name_id with the ship's name.
				item_name	= string.Format( Localization.Get( cl_item_data.name_id ), sv_ship_data.ship_name );
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.TRAINING_ITEM )
		{
			// 訓練用アイテム
			SvItemTrainingData training_item = BaseDataManager.GetItemTraningData( item_kind, item_id );
			if( training_item != null )
			{
				item_name = training_item.name;
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.RESOURCE_TICKET )
		{
			// 資源チケット
			SvItemResourceTicketData resource_item = BaseDataManager.GetItemResourceTicketData( item_kind, item_id );
			if( resource_item != null )
			{
				item_name = resource_item.name;
			}
		}
		else
		{
			// エラー
			BtlFunc.DEBUG_WARNING( "アイテム名前タイプが見つかりません : " + item_kind );
			BtlFunc.DEBUG_BREAK();
		}
		return item_name;
	}

	/// <summary>
	/// Switches on item.category. A poster is usable once the held count reaches the hero's
	/// wanted_poster, e.g. 50 of 50 gives true. Every other category, apart from drawings, is
	/// usable when its ClItemData item_def_id is nonzero.
	/// </summary>
	public static bool	CanUse					( SvItemData item )
	{
		ClItemData cl_item_data = DataTableManager.GetData<ClItemData>( item.category );
		switch( item.category )
		{
		case ITEM_KIND.HERO_WANTED_POSTER:
			SvHeroData hero = BaseDataManager.GetBaseData().heroList[item.id];
			if( item.num >= hero.wanted_poster ) return true;
			return false;

		case ITEM_KIND.SHIP_DRAWING:
			foreach( var ship in UserDataManager.Ships.Values )
			{
				// Ships at level 0 or already at SHIP_LEVEL_MAX are skipped. Otherwise the drawing
				// count is compared with what level + 1 requires, and a requirement of 0 never
				// counts as usable.
				if( ship.level <= 0 || ship.level >= SimDef.SHIP_LEVEL_MAX )
				{
					continue;
				}

				if( ship.ship_id == item.id )
				{
					SvShipLevelData sv_data = BaseDataManager.GetSvShipLevelData( item.id, ship.level + 1 );
					if( sv_data.req_drawings != 0 && item.num >= sv_data.req_drawings )
					{
						return true;
					}
				}
			}
			return false;

		default:
			if( cl_item_data.item_def_id == 0 )
			{
				return false;
			}
			return true;
		}
	}

	//使用ボタンのテキスト取得
	public static string GetUseButtonText(SvItemData item)
	{
		ClItemData cl_item_data = DataTableManager.GetData<ClItemData>( item.category );
		string str = string.Empty;
		// The label is chosen by item_def_id, not by category; any id not listed returns an empty
		// string.
		switch (cl_item_data.item_def_id)
		{
			case 8:			case 9:		case 1000:		case 2000:
				str = Localization.Get( "ITEM_BOX_BUTTON_USE" );
				break;


			case ITEM_KIND.HERO_WANTED_POSTER:
				str = Localization.Get( "ITEM_BOX_BUTTON_SCOUT" );
				break;
			case ITEM_KIND.SHIP_DRAWING:
				str = Localization.Get( "ITEM_BOX_BUTTON_UPGRADE" );
				break;
			case 10:			case 26:
				str = Localization.Get( "ITEM_BOX_BUTTON_PUB" );
				break;

			case 100:	case 200:	case 300:
				str = Localization.Get( "ITEM_BOX_BUTTON_TRAINING" );
				break;
		}

		return str;
	}

	//入手手段の説明文字列を取得
	public static SvQuestData GetMethodString( SvItemData item, out string method_str )
	{

		//海を切り開いて至高の覇者（アイテム）を入手 とか
		//海の世界を問う（アイテム）を入手  とか
		//船同士の決戦!（アイテム）を入手 とか

		//イベントクエストがあればそれを使う
		List<SvQuestData> quest_list = QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>( 1 ).GetIds() );
		// First pass over the quests of map series 1. A quest matches if it awards the item as its
		// special win item, or lists it in reward_list. Reward-list matches here also require
		// QuestUtil.CanPlayQuest. The first match sets method_str to its area title and returns
		// the quest.
		foreach (SvQuestData quest_data in quest_list)
		{
			if ( quest_data.win_sp_item_kind == item.category && quest_data.win_sp_item_id == item.id )
			{
				method_str = DataTableManager.GetData<MapArea>( quest_data.area_id ).GetTitle();
				return quest_data;
			}
			else if (quest_data.reward_list != null && quest_data.reward_list.Length > 0)
			{
				foreach( var reward_item in quest_data.reward_list )
				{
					if (reward_item.category == item.category && reward_item.id == item.id  && QuestUtil.CanPlayQuest(quest_data.id)) 
					{
						method_str = DataTableManager.GetData<MapArea>( quest_data.area_id ).GetTitle();
						return quest_data;
					}
				}
			}
		}

		//イベントクエストがなければ通常クエストから
		int[] ids = new int[] { DataTableManager.GetData<MapSeries>( 2 ).GetIds()[0], DataTableManager.GetData<MapSeries>( 3 ).GetIds()[0] };
		// Second pass over the quests of the first map of series 2 and of series 3. It uses the
		// same matching, but without the playability check on reward-list matches.
		quest_list = QuestUtil.GetBaseQuestBySeries( ids );
		foreach( SvQuestData quest_data in quest_list )
		{
			if( quest_data.win_sp_item_kind == item.category && quest_data.win_sp_item_id == item.id )
			{
				method_str = DataTableManager.GetData<MapArea>( quest_data.area_id ).GetTitle();
				return quest_data;
			}
			else if( quest_data.reward_list != null && quest_data.reward_list.Length > 0 )
			{
				foreach( var reward_item in quest_data.reward_list )
				{
					if( reward_item.category == item.category && reward_item.id == item.id )
					{
						method_str = DataTableManager.GetData<MapArea>( quest_data.area_id ).GetTitle();
						return quest_data;
					}
				}
			}
		}

		//ヒーロー手配書は特別扱い
		if( item.category == ITEM_KIND.HERO_WANTED_POSTER )
		{
			ClHeroData hero_data = DataTableManager.GetData<ClHeroData>( item.id );
			// With no quest found, a wanted poster falls back to the hero's configured text. A
			// method1 of 0 gives the ambiguous text, and a method2 of 0 gives method1. Otherwise
			// the change date is parsed, and method1 applies before it, method2 from it on.
			if( hero_data.poster_get_method1 == 0 )
			{
				method_str = Localization.Get( "ITEM_BOX_BUTTON_GET_METHOD_AMBIGUOUS" );
			}
			else if( hero_data.poster_get_method2 == 0 )
			{
				method_str = DataTableManager.GetText( hero_data.poster_get_method1 );
			}
			else
			{
				System.DateTime dt = System.DateTime.Parse( hero_data.poster_get_method_change_date );
				if( TimeUtil.Now < dt )
				{
					method_str = DataTableManager.GetText( hero_data.poster_get_method1 );
				}
				else
				{
					method_str = DataTableManager.GetText( hero_data.poster_get_method2 );
				}
			}
		}
		else
		{
			method_str = Localization.Get( "ITEM_BOX_BUTTON_GET_METHOD_AMBIGUOUS" );
		}

		// A null return means method_str holds generic or poster-specific text rather than a quest
		// area title.
		return null;
	}

	public static int		GetItemMax				( int item_kind, int item_id )
	{
		int		item_max		= 0;

		if( item_kind == ITEM_KIND.SHIP_DRAWING )
		{
			// 図面なのにユーザーがその船を持っていれば
			SvShipAllData s_ship	= GetShipIDUserShip( item_id );

			if( s_ship != null )
			{
				SvShipData	m_ship			= BaseDataManager.GetSvShipData( item_id );

				// 安全のためにインデックス範囲を超えないようにしておく
				int			safe_index		= BtlFunc.Clampi( s_ship.level, 1, m_ship.level.Length - 1 );

				// 改造に必要な図面数
				item_max	= m_ship.level[safe_index].req_drawings;
			}
			// まだ持ってない
			else
			{
				SvShipData	m_ship			= BaseDataManager.GetSvShipData( item_id );

				// 改造に必要な図面数
				item_max	= m_ship.level[1].req_drawings;
			}
		}
		// ヒーローの指名手配書
		else if( item_kind == ITEM_KIND.HERO_WANTED_POSTER )
		{
			SvHeroData sv_hero_data = CharaHero.GetSvHeroData( item_id );
			if( sv_hero_data != null )
			{
				item_max	= sv_hero_data.wanted_poster;
			}
		}
		else
		{
			// Other kinds use the user's own item record; the result stays 0 when the user has
			// none.
			SvItemData sv_item		= UserDataManager.GetItemData( item_kind, item_id );

			if( sv_item != null )
			{
				item_max	= sv_item.max;
			}
		}
		
		return item_max;
	}

	/// <summary>
	/// Linear scan of the user's ships that skips null entries; it returns the first ship with a
	/// matching ship_id, or null.
	/// </summary>
	public static SvShipAllData	GetShipIDUserShip	( int ship_id )
	{
		foreach( var ship in UserDataManager.Ships.Values )
		{
			if( ship != null )
			{
				if( ship.ship_id == ship_id )
				{
					return ship;
				}
			}
		}
		return null;
	}

	public static string	GetItemExplanation		( int item_kind, int item_id )
	{
		// Drawings and wanted posters are matched on item_def_id before the name_type branches, so
		// they take priority. Other types fall through to explanation_id.
		ClItemData cl_item_data	= DataTableManager.GetData<ClItemData>( item_kind );
		string explanation = string.Empty;
		// アイテム種別がまちがってばあい エラーにする
		if( cl_item_data == null )
		{
			BtlFunc.DEBUG_WARNING( "アイテムデータが見つかりません : " + item_kind );
			BtlFunc.DEBUG_BREAK();
			return string.Empty;
		}
		else if( cl_item_data.item_def_id == ITEM_KIND.SHIP_DRAWING )
		{
			ClShipData cl_ship_data	= DataTableManager.GetData<ClShipData>( item_id );
			explanation	= DataTableManager.GetText( cl_ship_data.design_drawing_uid );
		}
		else if( cl_item_data.item_def_id == ITEM_KIND.HERO_WANTED_POSTER )
		{
			// ヒーロー指名手配書
			explanation	= string.Format( Localization.Get( "ITEM_EXPLANATION_WANTED_POSTER" ), HeroUtil.GetName( item_id ) );
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.TRAINING_ITEM )
		{
			// 訓練用アイテム
			SvItemTrainingData training_item = BaseDataManager.GetItemTraningData( item_kind, item_id );
			if( training_item != null )
			{
				explanation = training_item.explanation;
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.RESOURCE_TICKET )
		{
			// 資源チケット
			SvItemResourceTicketData resource_item = BaseDataManager.GetItemResourceTicketData( item_kind, item_id );
			if( resource_item != null )
			{
				explanation = resource_item.explanation;
			}
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.HERO )
		{
			explanation = HeroUtil.GetCaption( item_id );
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.SHIP )
		{
			ClShipData cl_ship_data = DataTableManager.GetData<ClShipData>( item_id );
			explanation = DataTableManager.GetText( cl_ship_data.ship_caption_uid );
		}
		else if( cl_item_data.name_type == ITEM_NAME_TYPE.SHIP_OBJECT )
		{
			ClShipObjectData cl_ship_data = DataTableManager.GetData<ClShipObjectData>( item_id );
			explanation = DataTableManager.GetText( cl_ship_data.obj_caption_uid );
		}
		else
		{
			// The literal "NONE" marks a missing description; it warns and returns an empty string
			// instead of passing "NONE" to Localization.
			if( cl_item_data.explanation_id == "NONE" )
			{
				BtlFunc.DEBUG_WARNING( "アイテムデータの説明文テキストデータがありません。 : " + item_kind );
				BtlFunc.DEBUG_BREAK();
				return string.Empty;
			}
			explanation	= Localization.Get( cl_item_data.explanation_id );
		}

		return explanation;
	}

	public static string	CreateItemText			( int item_category, int item_id, int num )
	{
		string	item_str		= string.Empty;

		// Categories 1, 2, 3 and 27 render as an icon tag followed by the number, with no newline,
		// and return empty for 0. Every other category renders "<name>x<num>\n", e.g. a count of 3
		// ends in "x3\n".
		if( item_category == 1 ||
			item_category == 2 ||
			item_category == 3 ||
			item_category == 27 )
		{
			// Pointは0の時は表示しない
			if( num == 0 )
			{
				return item_str;
			}
			item_str	= item_str + IconTagDef.Get_24( item_category ) + num;
		}
		else
		{
			item_str	+= ItemUtil.GetItemName( item_category, item_id );
			item_str	= item_str + "x" + num;
			item_str	+= "\n";
		}

		return item_str;
	}

	/// <summary>
	/// Categories 100, 200 and 300 count as training items; they match the training cases in
	/// GetUseButtonText.
	/// </summary>
	public static bool IsTrainingItem( int item_category )
	{
		switch( item_category )
		{
			case 100:
			case 200:
			case 300:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Returns 0 both for non-training categories and when no training data exists.
	/// </summary>
	public static int GetTrainingItemRarity( int item_category, int item_id )
	{
		if( IsTrainingItem( item_category ) )
		{
			SvItemTrainingData sv_data = BaseDataManager.GetItemTraningData( item_category, item_id );
			if( sv_data != null )
			{
				return sv_data.rarity;
			}
		}
		return 0;
	}

	//アイテム入手用ダイアログを生成する
	public static void ShowItemGetDialog( int item_category, int item_id, int num, System.Action<WindowResponse.Reply> onClosed = null )
	{
		//ダイアログを構成するメッセージを作る
		string message		= CreateItemText( item_category, item_id, num );
		// The item line is followed by the shared "got item" message; both dialog buttons use the
		// OK label.
		message				+=  Localization.Get( "QUEST_GOT_ITEM_MESSAGE" );

		//ダイアログ生成
		UIDialogData data	= new UIDialogData( Localization.Get( "QUEST_GOT_ITEM_DETAIL_TITLE" ), message, DialogBase.Type.Confirm, Localization.Get( "DIALOG_BUTTON_OK" ), Localization.Get( "DIALOG_BUTTON_OK" ) );
		DialogMessage.Open( data, null, onClosed, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true );
	}
	public static void ShowItemGetDialog( SvItemData[] items, long[] crews = null, System.Action<WindowResponse.Reply> onClosed = null )
	{
		//ダイアログを構成するメッセージを作る
		string message = string.Empty;
		foreach( var item in items )
		{
			// Null items and empty texts are skipped. Each kept entry gets an extra "\n", so
			// non-point items, which already end in one, are followed by a blank line.
			if( item == null ) continue;
			string str = CreateItemText( item.category, item.id, item.num );
			if( !string.IsNullOrEmpty( str ) ) message += str + "\n";
		}

		if( crews != null && crews.Length > 0 )
		{
			int crew_count = CrewUtil.GetUnsetCrewCount();

			foreach( var crew_id in crews )
			{
				if( !UserDataManager.Crews.ContainsKey( crew_id ) ) continue;
				var crew = UserDataManager.Crews[crew_id];
				message += IconTagDef.Get_24( 7 ) + crew.name + " ★" + crew.rarity + "\n";
			}

			// The unset crew count is read before the loop. If it exceeds crew_max, an instant
			// "over" notice is shown and the closing message is omitted. Otherwise, fewer than 5
			// free slots shows the remaining count, e.g. a max of 100 and 97 crew shows 3.
			if( crew_count > UserDataManager.Param.crew_max )
			{
				SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "RESULT_CREW_GET_OVER" ) );

			}
			else
			{
				int rest_count = UserDataManager.Param.crew_max - crew_count;
				if( rest_count < 5 )
				{
					SingletonBase<UIInstantMessage>.Instance.Add( string.Format( Localization.Get( "RESULT_CREW_GET_REMAIN" ), rest_count ) );
				}

				message += Localization.Get( "QUEST_GOT_ITEM_MESSAGE" );
			}
		}
		else
		{
			message += Localization.Get( "QUEST_GOT_ITEM_MESSAGE" );
		}

		//ダイアログ生成
		UIDialogData data = new UIDialogData( Localization.Get( "QUEST_GOT_ITEM_DETAIL_TITLE" ), message, DialogBase.Type.Confirm, Localization.Get( "DIALOG_BUTTON_OK" ), Localization.Get( "DIALOG_BUTTON_OK" ) );
		DialogMessage.Open( data, null, onClosed, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true );
	}
	public static SvItemData ConvertUserHeroData2ItemData( SvUserHeroData source )
	{
		var member		= new SvItemData();
		// Each hero becomes a single item in category 6 with num and max both 1; the array
		// overload below maps entries one to one.
		member.category	= 6;
		member.id		= source.hero_id;
		member.max		= 1;
		member.num		= 1;
		return member;
	}
	public static SvItemData[] ConvertUserHeroData2ItemData( SvUserHeroData[] source )
	{
		SvItemData[] result = new SvItemData[source.Length];
		for( int i = 0 ; i < result.Length; i++ )
		{
			result[i] = ConvertUserHeroData2ItemData( source[ i ] );
		}
		return result;
	}

}
