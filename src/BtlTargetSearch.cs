/*
 * Builds shared lists of battle objects at setup, then answers target queries by filtering those
 * lists. Target strings come from hit-target, passive-target or fly-target enums converted by
 * BtlFunc, and are parsed by substring into the shared s_work_search_param. IsTarget then applies
 * player, object-type, colour, attack-ability and no-target checks. Hit searches add a geometric
 * test (shape, ring or capsule) through BtlFunc, and single-target pickers reduce the candidates
 * by HP, distance, a random draw or line-weighted distance. Results are written into static arrays
 * that each call clears and overwrites, so a caller must use or copy a result before the next
 * search. CreateBtlObjectAllList must run before any search that reads these arrays.
 */
using UnityEngine;
using System;

// ターゲット検索
public class BtlTargetSearch
{
	// 列に加算する距離
	const float ADD_LINE_DISTANCE = 1000.0f;
	// 縦位置の距離の割合
	const float ADD_Y_DIST_RATE = 10.0f;

	// 内部処理用ワーク
	public static BtlObject[] s_work_btl_object_list;		// 戦場オブジェ全員分
	/// <summary>
	/// Number of entries CreateBtlObjectAllList wrote into s_work_btl_object_list. The search loops
	/// ignore it: they walk the whole array and skip null slots.
	/// </summary>
	public static int s_work_btl_object_list_cnt = 0;
	/// <summary>
	/// One array per player index from 0 to PLAYER_MAX-1, each holding that player's soldiers
	/// followed by its ship objects. No per-player count is kept, so unused slots stay null.
	/// GetDistAngleBtlObject and GetBtlObjectAllInShip scan these.
	/// </summary>
	public static BtlObject[][] s_work_btl_pl_obj_list;		// 戦場オブジェ全員分(人ごと)
	/// <summary>
	/// Result buffer returned by most public searches. Each of them clears it first, so a returned
	/// array is only meaningful until the next search; entries past s_work_tgt_object_list_cnt are
	/// null.
	/// </summary>
	public static BtlObject[] s_work_tgt_object_list;		// 戦場オブジェ
	public static int s_work_tgt_object_list_cnt = 0;
	/// <summary>
	/// Scratch buffer for intermediate candidate sets: the one-element list in single-target hits,
	/// the area-target candidates and the fly-target filtering. It is separate from the result
	/// buffer, so a nested search does not overwrite the list being built.
	/// </summary>
	public static BtlObject[] s_work_tmp_object_list;		// 戦場オブジェ
	public static int s_work_tmp_object_list_cnt = 0;
	/// <summary>
	/// Output buffer of GetObjectsCore. GetFlyTargetObject copies it into s_work_tgt_object_list.
	/// </summary>
	public static BtlObject[] s_work_cor_object_list;		// 戦場オブジェ
	public static int s_work_cor_object_list_cnt = 0;

	// 検索パラメータ
	public static SearchParam s_work_search_param = new SearchParam();


	// ワークをクリア
	public static void ClearWork( BtlObject[] work, ref int count )
	{
		// Every slot is nulled, not just the first count, because the scans walk the full length
		// and skip nulls; stale references in the tail would otherwise be treated as candidates
		// again.
		for( int i=0; i<work.Length; ++i )
		{
			work[i] = null;
		}
		// The counter is passed by ref so that the caller's static counter is reset together with
		// its array.
		count = 0;
	}


	//戦場キャラクター全員分リストを作成
	public static void CreateBtlObjectAllList( int max_btl_obj )
	{
		// キャラリストを作成
		s_work_btl_object_list = new BtlObject[max_btl_obj];
		// All four flat buffers share the size max_btl_obj, and entries are added without bounds
		// checks. max_btl_obj must therefore be at least the total number of soldiers plus ship
		// objects over all players, or an IndexOutOfRangeException occurs. The result buffers only
		// ever receive subsets of this list, so they fit as well.
		s_work_tgt_object_list = new BtlObject[max_btl_obj];
		s_work_tmp_object_list = new BtlObject[max_btl_obj];
		s_work_cor_object_list = new BtlObject[max_btl_obj];

		s_work_btl_pl_obj_list = new BtlObject[BtlDef.PLAYER_MAX][];

		for( int i=0; i<BtlDef.PLAYER_MAX; ++i )
		{
			s_work_btl_pl_obj_list[i] = new BtlObject[max_btl_obj];
		}

		// The per-player arrays are freshly allocated and already null; only the flat list's
		// counter needs resetting.
		ClearWork( s_work_btl_object_list, ref s_work_btl_object_list_cnt );

		for( int i=0; i<BtlDef.PLAYER_MAX; ++i )
		{
			// Players are visited by index, and each contributes its soldiers then its ship
			// objects. This order is the scan order of every search, and it decides ties in
			// pickers that keep the first candidate seen.
			BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(i);

			int player_obj_cnt = 0;

			// 兵
			for( int j=0; j<player.m_soldier.Length; ++j )
			{
				// Each soldier goes into both the flat list and its player's list, at independent
				// positions.
				s_work_btl_object_list[ s_work_btl_object_list_cnt ] = player.m_soldier[j];
				++s_work_btl_object_list_cnt;


				s_work_btl_pl_obj_list[i][player_obj_cnt] = player.m_soldier[j];
				++player_obj_cnt;
			}

			// 船
			for( int j=0; j<player.m_ship.Length; ++j )
			{
				ShipObject[] shipobj = player.m_ship[j].GetShipObject();
				// Only the first GetShipObjectCount entries of the array from GetShipObject are
				// taken; later slots are ignored.
				int obj_cnt = player.m_ship[j].GetShipObjectCount();
				for( int k=0; k<obj_cnt; ++k )
				{
					s_work_btl_object_list[ s_work_btl_object_list_cnt ] = shipobj[k];
					++s_work_btl_object_list_cnt;


					s_work_btl_pl_obj_list[i][player_obj_cnt] = shipobj[k];
					++player_obj_cnt;
				}
			}

			// マザーキャノン
			// キャノンはアリーナでは出ないので今のところスルー
		}
	}


	/// <summary>
	/// Fills the SearchParam from a target string, matching substrings anywhere in it. It is
	/// usually called on the shared s_work_search_param, so it replaces the parameters of any
	/// earlier search. For example, "TEKI_CHARA_GUNNER_ATTACK" gives player TEKI, obj CHARA, unit
	/// GUNNER, ship-object ALL, colour ALL and is_attack true.
	/// </summary>
	public static void CalcSearchParam( ref SearchParam search_param, string target_type )
	{
		search_param.player_type	= GetSearchParamPlayerType( target_type );

		GetSearchParamObjType( out search_param.obj_type, out search_param.unit_type, out search_param.shipobj_type, target_type );
		search_param.color_type		= GetSearchParamColorType( target_type );
		search_param.is_attack		= GetSearchParamAttackType( target_type );
	}


	/// <summary>
	/// The first match wins, in the order MYSELF, MYSHIP, MIKATA, TEKI. A string containing none of
	/// them also yields TEKI, so an untagged string searches the other players' objects.
	/// </summary>
	private static SEARCH_PLAYER_TYPE GetSearchParamPlayerType( string target_type )
	{
		if( target_type.Contains( "MYSELF" ) )			return SEARCH_PLAYER_TYPE.MYSELF;				// 自分
		if( target_type.Contains( "MYSHIP" ) )			return SEARCH_PLAYER_TYPE.MYSHIP;				// 自船
		if( target_type.Contains( "MIKATA" ) )			return SEARCH_PLAYER_TYPE.MIKATA;				// 味方
		if( target_type.Contains( "TEKI" ) )			return SEARCH_PLAYER_TYPE.TEKI;					// 敵

		return SEARCH_PLAYER_TYPE.TEKI;
	}


	/// <summary>
	/// Three independent families are parsed, and within each the first listed token found wins.
	/// Because Contains matches anywhere, a token embedded inside a longer word also counts.
	/// </summary>
	private static void GetSearchParamObjType( out BTL_OBJ_TYPE obj_type, out UNIT_TYPE unit_type, out SEARCH_SHIPOBJ_TYPE shipobj_type, string target_type )
	{
		// These defaults mean "no filter": NONE skips the object-type and unit checks in
		// IsTargetObjectType, and ALL accepts both basic and add-on ship objects.
		obj_type = BTL_OBJ_TYPE.NONE;
		unit_type = UNIT_TYPE.NONE;
		shipobj_type = SEARCH_SHIPOBJ_TYPE.ALL;

		if( target_type.Contains( "CHARA" ) )				obj_type = BTL_OBJ_TYPE.CHARA;					// キャラ
		else if( target_type.Contains( "SHIPOBJ" ) )		obj_type = BTL_OBJ_TYPE.SHIP_OBJ;				// 船オブジェ
		else if( target_type.Contains( "SHIPCANNON" ) )		obj_type = BTL_OBJ_TYPE.MOTHER_CANNON;			// マザーキャノン

		if( target_type.Contains( "SWORD" ) )		 		unit_type = UNIT_TYPE.SWORD;					// 剣士
		else if( target_type.Contains( "GUNNER" ) )			unit_type = UNIT_TYPE.GUNNER;					// ガンナー
		else if( target_type.Contains( "GIANT" ) )			unit_type = UNIT_TYPE.GIANT;					// ジャイアント
		else if( target_type.Contains( "THIEF" ) )			unit_type = UNIT_TYPE.THIEF;					// シーフ
		else if( target_type.Contains( "FLY" ) )			unit_type = UNIT_TYPE.FLY;						// フライ
		else if( target_type.Contains( "CASTER" ) )			unit_type = UNIT_TYPE.CASTER;					// キャスター
		else if( target_type.Contains( "HEALER" ) )			unit_type = UNIT_TYPE.HEALER;					// ヒーラー
		else if( target_type.Contains( "KNIGHT" ) )			unit_type = UNIT_TYPE.KNIGHT;					// ナイト
		else if( target_type.Contains( "SHIELD" ) )			unit_type = UNIT_TYPE.SHIELD;					// シールド
		else if( target_type.Contains( "CANNONEER" ) )		unit_type = UNIT_TYPE.CANNONEER;				// キャノニア

		// BASE is tested before ADD, so a string containing both selects BASE.
		if( target_type.Contains( "BASE" ) )				shipobj_type = SEARCH_SHIPOBJ_TYPE.BASE;		// 設備に対してのみ
		else if( target_type.Contains( "ADD" ) )			shipobj_type = SEARCH_SHIPOBJ_TYPE.ADD;			// アドオンに対してのみ
	}


	private static ColorTypeDef GetSearchParamColorType( string target_type )
	{
		// ALL is the default, and IsTargetColorType treats it as "any colour".
		ColorTypeDef result = ColorTypeDef.ALL;

		if( target_type.Contains( "GREEN" ) )				result = ColorTypeDef.GREEN;					// 緑
		else if( target_type.Contains( "BLUE" ) )			result = ColorTypeDef.BLUE;						// 青
		else if( target_type.Contains( "RED" ) )			result = ColorTypeDef.RED;						// 赤
		else if( target_type.Contains( "WHITE" ) )			result = ColorTypeDef.WHITE;					// 白

		return result;
	}


	private static bool GetSearchParamAttackType( string target_type )
	{
		return target_type.Contains( "ATTACK" );										// 攻撃できるか
	}


	/// <summary>
	/// NEAREST is the default. A string with none of the tokens triggers DEBUG_BREAK but still
	/// returns NEAREST. "MIN_DISTANCE" maps to NEAREST explicitly, and "MAX_DISTANCE" maps to
	/// FARTHEST.
	/// </summary>
	private static SEARCH_TYPE GetTargetTypeSearchType( string fly_tgt_type_str )
	{
		SEARCH_TYPE result = SEARCH_TYPE.NEAREST;							// 距離

		if( fly_tgt_type_str.Contains( "RANDOM" ) )			result = SEARCH_TYPE.RANDOM;					// ランダム
		else if( fly_tgt_type_str.Contains( "MAX_HP" ) )	result = SEARCH_TYPE.MAX_HP;					// HPマックス
		else if( fly_tgt_type_str.Contains( "MIN_HP" ) )	result = SEARCH_TYPE.MIN_HP;					// HPミニマム
		else if( fly_tgt_type_str.Contains( "MAX_DISTANCE" ) )	result = SEARCH_TYPE.FARTHEST;				// 最遠
		else if( fly_tgt_type_str.Contains( "MIN_DISTANCE" ) )	result = SEARCH_TYPE.NEAREST;				// 最近
		else
		{
			BtlFunc.DEBUG_BREAK();
		}

		return result;
	}


	/// <summary>
	/// A string containing both tokens resolves to HERO, because CHARA is checked first; a string
	/// with neither gives ANY.
	/// </summary>
	private static BTL_TGT_TYPE GetTargetTypeTgtType( string fly_tgt_type_str )
	{
		BTL_TGT_TYPE result = BTL_TGT_TYPE.ANY;

		if( fly_tgt_type_str.Contains( "CHARA" ) )			result = BTL_TGT_TYPE.HERO;						// 単体(キャラ)
		else if( fly_tgt_type_str.Contains( "SHIPOBJ" ) )	result = BTL_TGT_TYPE.SHIP_OBJECT;				// 建物(船オブジェ)

		return result;
	}


	// target_typeに対するサーチ条件に一致しているか
	public static bool IsTargetPlayer( SearchParam search_param, BtlObject my_object, BtlObject btl_object )
	{

		// プレイヤーの一致を判定
		bool is_same_player  = my_object.m_pl_idx == btl_object.m_pl_idx;
		// Compares m_my_ship_idx, the ship each object belongs to, not the ship it is standing on.
		// MYSHIP requires both this and the same player.
		bool is_same_ship = my_object.m_my_ship_idx == btl_object.m_my_ship_idx;

		// 自分に対してか
		if( search_param.player_type == SEARCH_PLAYER_TYPE.MYSELF )
		{
			// 自分ではない
			if( my_object != btl_object )
			{
				// MYSELF is a reference comparison, so only the searching object itself passes.
				return false;
			}
		}
		// 搭乗船の味方に対してか
		else if( search_param.player_type == SEARCH_PLAYER_TYPE.MYSHIP )
		{
			if( !is_same_player || !is_same_ship )
			{
				return false;
			}
		}
		// 味方に対してか
		else if( search_param.player_type == SEARCH_PLAYER_TYPE.MIKATA )
		{
			// 自分のプレイヤーではない
			if( !is_same_player )
			{
				return false;
			}
		}
		// 敵に対してか
		else if( search_param.player_type == SEARCH_PLAYER_TYPE.TEKI )
		{
			// 自分のプレイヤー
			if( is_same_player )
			{
				return false;
			}
		}

		// Any player_type other than the four handled values applies no player filter.
		return true;
	}


	/// <summary>
	/// With obj_type NONE every object passes. For CHARA, a unit_type of NONE accepts any unit.
	/// </summary>
	private static bool IsTargetObjectType( SearchParam search_param, BtlObject my_object, BtlObject btl_object )
	{
		// キャラクターかどうかを判定
		bool is_chara = btl_object is CharaHero;
		// 船オブジェかどうかを判定
		bool is_shipobj = btl_object is ShipObject;
		// マザーキャノンかどうかを判定
		bool is_mothercannon = btl_object is ShipCannon;

		// キャラに対してか
		if( search_param.obj_type == BTL_OBJ_TYPE.CHARA )
		{
			if( !is_chara )
			{
				return false;
			}
		
			// ユニットタイプを取得
			CharaHero hero = (CharaHero)btl_object;
			// The is check above guarantees that the cast to CharaHero succeeds.
			UNIT_TYPE obj_unit_type = hero.m_cl_unit_type_data.unit_type;				

			// 指定されたユニットタイプのみを対象とする
			if( search_param.unit_type != UNIT_TYPE.NONE && search_param.unit_type != obj_unit_type )
			{
				return false;
			}
		}
		// 船オブジェに対してか
		else if( search_param.obj_type == BTL_OBJ_TYPE.SHIP_OBJ )
		{
			if( !is_shipobj )
			{
				return false;
			}

			// 設備タイプを取得
			ShipObject ship_obj = (ShipObject)btl_object;

			// 設備に対してのみ
			if( search_param.shipobj_type == SEARCH_SHIPOBJ_TYPE.BASE )
			{
				// BASE keeps only basic facilities, ADD keeps only objects that are not basic
				// facilities, and ALL keeps both.
				if( !ship_obj.IsBasicFacility )
				{
					return false;
				}
			}
			// アドオンに対してのみ
			else if( search_param.shipobj_type == SEARCH_SHIPOBJ_TYPE.ADD )
			{
				if( ship_obj.IsBasicFacility )
				{
					return false;
				}
			}
		}
		else if( search_param.obj_type == BTL_OBJ_TYPE.MOTHER_CANNON )
		{
			if( !is_mothercannon )
			{
				return false;
			}
		}

		return true;
	}


	/// <summary>
	/// NONE and ALL in the search parameter both disable the colour filter. Otherwise the colour
	/// must match exactly; unlike CheckColorType, an object whose own colour is ALL does not match
	/// a specific colour here.
	/// </summary>
	private static bool IsTargetColorType( SearchParam search_param, BtlObject my_object, BtlObject btl_object )
	{
		// カラーを取得
		ColorTypeDef btl_object_color_type = btl_object.GetColorType();

		// 指定したカラーのみを対象とする
		if( search_param.color_type != ColorTypeDef.NONE && search_param.color_type != ColorTypeDef.ALL )
		{
			if( btl_object_color_type != search_param.color_type )
			{
				return false;
			}
		}

		return true;
	}


	private static bool IsTargetAttackType( SearchParam search_param, BtlObject my_object, BtlObject btl_object )
	{
		// 攻撃できるかどうか
		if( search_param.is_attack )
		{
			if( !BtlObject.IsAttackObject( btl_object ) )
			{
				return false;
			}
		}

		return true;
	}


	/// <summary>
	/// The checks must all pass, and evaluation stops at the first failure. The no-target flag is
	/// tested last, after the search-specific filters.
	/// </summary>
	public static bool IsTarget( SearchParam search_param, BtlObject my_object, BtlObject btl_object )
	{
		// プレイヤーに対してのサーチかどうか
		if( !IsTargetPlayer( search_param, my_object, btl_object ) )						{	return false;	}

		// オブジェタイプに対してのサーチかどうか
		if( !IsTargetObjectType( search_param, my_object, btl_object ) )					{	return false;	}

		// カラータイプに対してのサーチかどうか
		if( !IsTargetColorType( search_param, my_object, btl_object ) )						{	return false;	}

		// 攻撃対象かどうか
		if( !IsTargetAttackType( search_param, my_object, btl_object ) )					{	return false;	}


		// 指定の敵グループかどうかのチェックのみ
		if( btl_object.GetNoTgtFlag() )														{	return false;	}

		return true;
	}


	// あたり判定結果配列取得
	public static BtlObject[] SearchHitBtlObject(
		BtlObject my_obj,
		AttackData attack_data, AttackHitData hit_data, Vector3 atk_pos, float hit_rate,
		int except_chara_idx = -1, int expect_shipobj_idx = -1
		)
	{
		// Clears the result buffer, then searches the whole battle list. The returned array keeps
		// its full length; the hit count is in s_work_tgt_object_list_cnt and later slots are
		// null.
		ClearWork( s_work_tgt_object_list, ref s_work_tgt_object_list_cnt );

		SearchHitBtlObject( ref s_work_tgt_object_list, ref s_work_tgt_object_list_cnt, s_work_btl_object_list, my_obj, attack_data, hit_data, atk_pos, hit_rate, except_chara_idx, expect_shipobj_idx );

		return s_work_tgt_object_list;
	}


	/// <summary>
	/// Appends to tgt_obj_list without clearing it, so the caller decides whether to start empty.
	/// It recomputes s_work_search_param from hit_data.hit_target on every call.
	/// </summary>
	private static void SearchHitBtlObject(
		ref BtlObject[] tgt_obj_list, ref int tgt_obj_count,
		BtlObject[] input_btl_obj_list, BtlObject my_obj,
		AttackData attack_data, AttackHitData hit_data, Vector3 atk_pos, float hit_rate,
		int except_chara_idx, int expect_shipobj_idx
	)
	{
		// サーチパラメータ作成
		CalcSearchParam( ref s_work_search_param, BtlFunc.GetHitTgtString( hit_data.hit_target ) );

		// 全要素サーチ
		foreach( BtlObject btl_object in input_btl_obj_list )
		{
			// Null and dead objects are skipped before the target filters run.
			if( btl_object == null ) continue;
			if( !btl_object.IsLive() ) continue;
			// 自分と同じチャラは対象外
			if( btl_object.m_obj_type == BTL_OBJ_TYPE.CHARA && btl_object.m_index == except_chara_idx ) continue;


			// 対象判定
			if( IsTarget( s_work_search_param, my_obj, btl_object ) )
			{
				// 指定座標と円の範囲内かを判定
				bool is_circle_in = BtlFunc.CalcAttackColi( hit_data, atk_pos, btl_object.GetPosition(), btl_object.m_radius, hit_rate );

				// BtlFunc.CalcAttackColi compares the hit shape from hit_data at atk_pos with the
				// object's position and radius, scaled by hit_rate.
				if( is_circle_in )
				{
					// 追加
					tgt_obj_list[tgt_obj_count] =  btl_object;
					// Matches are written without a bounds check; this relies on the input being a
					// subset of the battle list.
					++tgt_obj_count;
				}
			}
		}
	}


	// あたり判定結果配列取得(リング範囲)
	public static BtlObject[] SearchHitBtlObjectRange(
		BtlObject my_obj,
		AttackData attack_data, AttackHitData hit_data,
		float range_out, float range_in, float y_min, float y_max, Vector3 atk_pos,
		int except_chara_idx, int expect_shipobj_idx
	)
	{
		// Same flow as SearchHitBtlObject, but the geometry is a ring between range_in and
		// range_out, limited to y_min..y_max around atk_pos.
		ClearWork( s_work_tgt_object_list, ref s_work_tgt_object_list_cnt );

		SearchHitBtlObjectRange( ref s_work_tgt_object_list, ref s_work_tgt_object_list_cnt, s_work_btl_object_list, my_obj, attack_data, hit_data,
			range_out, range_in, y_min, y_max, atk_pos,
			except_chara_idx, expect_shipobj_idx
		);

		return s_work_tgt_object_list;
	}


	private static void SearchHitBtlObjectRange(
		ref BtlObject[] tgt_obj_list, ref int tgt_obj_count,
		BtlObject[] input_btl_obj_list, BtlObject my_obj,
		AttackData attack_data, AttackHitData hit_data,
		float range_out, float range_in, float y_min, float y_max, Vector3 atk_pos,
		int except_chara_idx, int expect_shipobj_idx
	)
	{
		// サーチパラメータ作成
		CalcSearchParam( ref s_work_search_param, BtlFunc.GetHitTgtString( hit_data.hit_target ) );

		// 全要素サーチ
		foreach( BtlObject btl_object in input_btl_obj_list )
		{
			if( btl_object == null ) continue;
			if( !btl_object.IsLive() ) continue;
			// 自分と同じチャラは対象外
			if( btl_object.m_obj_type == BTL_OBJ_TYPE.CHARA && btl_object.m_index == except_chara_idx ) continue;


			// 対象判定
			if( IsTarget( s_work_search_param, my_obj, btl_object ) )
			{
				// 指定座標が円の範囲内かを判定
				bool is_circle_in = BtlFunc.CalcAttackColiCircle( range_out, range_in, y_min, y_max, atk_pos, btl_object.GetPosition(), btl_object.m_radius, 1.0f );

				// The ring test always uses a rate of 1.0f, so there is no hit_rate scaling on
				// this path.
				if( is_circle_in )
				{
					// 追加
					tgt_obj_list[tgt_obj_count] =  btl_object;
					++tgt_obj_count;
				}
			}
		}
	}


	// あたり判定結果配列取得(カプセル範囲)(貫通用)
	public static BtlObject[] SearchHitBtlObjectPierce(
		BtlObject my_obj,
		AttackData attack_data, AttackHitData hit_data,
		float capsule_len, Vector3 capsule_pos, float capsule_radius, float capsule_rot_y,
		float y_min, float y_max,
		int except_chara_idx, int expect_shipobj_idx
	)
	{
		// Same flow, but the geometry is a capsule of capsule_len and capsule_radius at
		// capsule_pos, rotated by capsule_rot_y.
		ClearWork( s_work_tgt_object_list, ref s_work_tgt_object_list_cnt );

		SearchHitBtlObjectPierce( ref s_work_tgt_object_list, ref s_work_tgt_object_list_cnt, s_work_btl_object_list, my_obj, attack_data, hit_data,
			capsule_len, capsule_pos, capsule_radius, capsule_rot_y,
			y_min, y_max,
			except_chara_idx, expect_shipobj_idx
		);

		return s_work_tgt_object_list;
	}


	private static void SearchHitBtlObjectPierce(
		ref BtlObject[] tgt_obj_list, ref int tgt_obj_count,
		BtlObject[] input_btl_obj_list, BtlObject my_obj,
		AttackData attack_data, AttackHitData hit_data,
		float capsule_len, Vector3 capsule_pos, float capsule_radius, float capsule_rot_y,
		float y_min, float y_max,
		int except_chara_idx, int expect_shipobj_idx
	)
	{
		// サーチパラメータ作成
		CalcSearchParam( ref s_work_search_param, BtlFunc.GetHitTgtString( hit_data.hit_target ) );

		// 全要素サーチ
		foreach( BtlObject btl_object in input_btl_obj_list )
		{
			if( btl_object == null ) continue;
			if( !btl_object.IsLive() ) continue;
			// 自分と同じチャラは対象外
			if( btl_object.m_obj_type == BTL_OBJ_TYPE.CHARA && btl_object.m_index == except_chara_idx ) continue;


			// 対象判定
			if( IsTarget( s_work_search_param, my_obj, btl_object ) )
			{
				Vector3 enemy_pos = btl_object.GetPosition();

				float enemy_radius = btl_object.m_radius;

				// 指定座標がカプセルの範囲内かを判定
				bool is_circle_in = BtlFunc.CalcAttackColiCapsule( capsule_len, capsule_radius, capsule_pos, capsule_rot_y, enemy_pos, enemy_radius, y_min, y_max, my_obj.GetHitRangeRate() );

				// The capsule test is scaled by my_obj.GetHitRangeRate(), so my_obj must be
				// non-null here.
				if( is_circle_in )
				{
					// 追加
					tgt_obj_list[tgt_obj_count] =  btl_object;
					++tgt_obj_count;
				}
			}
		}
	}


	// データを元に各種対象オブジェクト取得
	public static void CalcAttackHitBtlObject( out BtlObject[] tgt_obj_list, out BtlObject main_tgt_obj, HitBtlObjectGetData hit_get_data )
	{
		// Picks the branch by hit target first and attack target second. main_tgt_obj starts as
		// the object passed in and is only replaced in the MYSELF branch.
		BtlFunc.PROFILE_START( "CALC_ATTACK_HIT", BtlFunc.PROFILE_LV_CATEGORY );

		// ワーククリア
		ClearWork( s_work_tgt_object_list, ref s_work_tgt_object_list_cnt );

		// とりあえず外から検索結果を入れる
		// あとはタイプ別に検索するだけにする
		main_tgt_obj = hit_get_data.tgt_object;





		// 自分に当たるタイプのものを処理
		if( hit_get_data.hit_data.hit_target == HIT_TGT.MYSELF )
		{
			// A MYSELF hit target takes priority over every atk_tgt value: the attacker is both
			// the main target and the only hit, and no filter or geometry is applied.
			main_tgt_obj = hit_get_data.my_object;

			s_work_tgt_object_list[s_work_tgt_object_list_cnt] = hit_get_data.my_object;
			++s_work_tgt_object_list_cnt;
		}
		// 攻撃対象にあたるもの
		else if( hit_get_data.attack_data.atk_tgt == ATK_TGT.SINGLE )
		{
			// 引き渡された攻撃対象のみ
			if( hit_get_data.tgt_object != null )
			{
				// 一時的に保持
				ClearWork( s_work_tmp_object_list, ref s_work_tmp_object_list_cnt );
				// Wrapping the passed target in a one-element list lets it go through the same
				// IsTarget and geometry checks. If it fails them, or if tgt_object is null, the
				// result stays empty.
				s_work_tmp_object_list[s_work_tmp_object_list_cnt] = hit_get_data.tgt_object;

				++s_work_tmp_object_list_cnt;

				SearchHitBtlObject(
					ref s_work_tgt_object_list, ref s_work_tgt_object_list_cnt,
					s_work_tmp_object_list, hit_get_data.my_object,
					hit_get_data.attack_data, hit_get_data.hit_data, hit_get_data.atk_pos, hit_get_data.hit_rate,
					hit_get_data.except_chara_idx, hit_get_data.except_shipobj_idx
				);
			}
		}
		// 範囲指定あたり判定にあたるもの
		else if( hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA || hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_TARGET || hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF )
		{
			// 全てのオブジェクトから範囲指定あたり判定
			SearchHitBtlObject(ref s_work_tgt_object_list, ref s_work_tgt_object_list_cnt,
				s_work_btl_object_list, hit_get_data.my_object,
				hit_get_data.attack_data, hit_get_data.hit_data, hit_get_data.atk_pos, hit_get_data.hit_rate,
				hit_get_data.except_chara_idx, hit_get_data.except_shipobj_idx
			);
		}
		// 範囲指定あたり判定にあたるもの
		else if( hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MIN_HP || hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MAX_HP
			||  hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MIN_DISTANCE || hit_get_data.attack_data.atk_tgt == ATK_TGT.AREA_MAX_DISTANCE
		)
		{
			// The picker uses s_work_tmp_object_list internally, so the result buffer here is not
			// disturbed.
			BtlObject tgt_obj = SearchHitBtlObjectAreaTarget( hit_get_data.my_object, hit_get_data.attack_data, hit_get_data.hit_data, hit_get_data.atk_pos, hit_get_data.hit_rate,
				hit_get_data.except_chara_idx, hit_get_data.except_shipobj_idx
			);
			// The count becomes 1 even when the picker found nothing; the slot then holds null.
			s_work_tgt_object_list[s_work_tgt_object_list_cnt] = tgt_obj;
			++s_work_tgt_object_list_cnt;
		}
		else
		{
			// Any other atk_tgt value leaves the result empty.
			BtlFunc.DEBUG_BREAK();
		}

		// The out parameter is the shared buffer itself, so the next search changes what the
		// caller holds.
		tgt_obj_list = s_work_tgt_object_list;

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );
	}


	/// <summary>
	/// Has no geometry and no exclusion index: every live object in the battle list that passes
	/// IsTarget relative to skill_owner is returned.
	/// </summary>
	public static BtlObject[] SearchPassiveSkillBtlObject( PASSIVE_TGT passive_tgt, BtlObject skill_owner )
	{
		ClearWork( s_work_tgt_object_list, ref s_work_tgt_object_list_cnt );

		CalcSearchParam( ref s_work_search_param, BtlFunc.GetPassiveTgtString( passive_tgt ) );

		// 全要素サーチ
		foreach( BtlObject btl_object in s_work_btl_object_list )
		{
			if( btl_object == null ) continue;
			if( !btl_object.IsLive() ) continue;


			// 対象判定
			if( IsTarget( s_work_search_param, skill_owner, btl_object ) )
			{
				// 追加
				s_work_tgt_object_list[s_work_tgt_object_list_cnt] =  btl_object;
				++s_work_tgt_object_list_cnt;
			}
		}


		return s_work_tgt_object_list;
	}


	// あたり判定対象一つ取得
	// パラメータ一発取りのみ
	public static BtlObject SearchHitBtlObjectAreaTarget(
		BtlObject my_obj,
		AttackData attack_data,
		AttackHitData hit_data, Vector3 atk_pos, float hit_rate,
		int except_chara_idx, int expect_shipobj_idx
	)
	{
		// Collects every hit into the scratch buffer, then reduces it to one object.
		BtlFunc.PROFILE_START( "SEARCH HIT BTL OBJECT AREA TARGET", BtlFunc.PROFILE_LV_DETAIL );


		// 指定領域内のオブジェクトを検索して
		ClearWork( s_work_tmp_object_list, ref s_work_tmp_object_list_cnt );

		BtlObject result = null;

		SearchHitBtlObject( ref s_work_tmp_object_list, ref s_work_tmp_object_list_cnt, s_work_btl_object_list, my_obj, attack_data, hit_data, atk_pos, hit_rate, except_chara_idx, expect_shipobj_idx );

		// 条件に合う一つを選ぶ
		switch( attack_data.atk_tgt )
		{
		// Any atk_tgt outside these four leaves the result null. The distance cases measure from
		// my_obj's position, not from atk_pos.
		case ATK_TGT.AREA_MIN_HP:			result = SearchHitBtlObjectAreaTargetMinHP( s_work_tmp_object_list );					break;
		case ATK_TGT.AREA_MAX_HP:			result = SearchHitBtlObjectAreaTargetMaxHP( s_work_tmp_object_list );					break;
		case ATK_TGT.AREA_MIN_DISTANCE:		result = SearchHitBtlObjectAreaTargetMinDistance( my_obj.GetPosition(), s_work_tmp_object_list  );	break;
		case ATK_TGT.AREA_MAX_DISTANCE:		result = SearchHitBtlObjectAreaTargetMaxDistance( my_obj.GetPosition(), s_work_tmp_object_list  );	break;
		}


		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL );

		return result;
	}


	/// <summary>
	/// Walks the full array and skips nulls. The strict comparison keeps the earliest object on
	/// ties; for HP values 50, 30, 30 it returns the object at index 1. It returns null when there
	/// are no entries.
	/// </summary>
	static BtlObject SearchHitBtlObjectAreaTargetMinHP( BtlObject[] tgt_obj_list )
	{
		int tgt = -1;
		float tmp = 0.0f;
		for( int i = 0; i < tgt_obj_list.Length; i++ )
		{
			BtlObject btl_object = tgt_obj_list[i];
			if( btl_object == null )	continue;

			if( tgt == -1 || tmp > btl_object.GetHP() )
			{
				tgt = i;
				tmp = btl_object.GetHP();
			}
		}
		if( tgt != -1 )
		{
			return tgt_obj_list[tgt];
		}

		return null;
	}


	/// <summary>
	/// The mirror of the minimum-HP scan: the strict &lt; keeps the earliest object among equal
	/// maxima.
	/// </summary>
	static BtlObject SearchHitBtlObjectAreaTargetMaxHP( BtlObject[] tgt_obj_list )
	{
		int tgt = -1;
		float tmp = 0.0f;
		for( int i = 0; i < tgt_obj_list.Length; i++ )
		{
			BtlObject btl_object = tgt_obj_list[i];
			if( btl_object == null )	continue;

			if( tgt == -1 || tmp < btl_object.GetHP() )
			{
				tgt = i;
				tmp = btl_object.GetHP();
			}
		}
		if( tgt != -1 )
		{
			return tgt_obj_list[tgt];
		}

		return null;
	}


	/// <summary>
	/// Vector3.Distance gives plain distance, despite the name dist_sq. Only candidates farther
	/// than range_in can be chosen; with the default 0, an object exactly at pos is never returned.
	/// For range_in 2 and distances 1, 5, 3, the 1 is rejected, the 5 is taken, and then 3 replaces
	/// it.
	/// </summary>
	public static BtlObject SearchHitBtlObjectAreaTargetMinDistance( Vector3 pos, BtlObject[] tgt_obj_list, float range_in = 0.0f )
	{
		int tgt = -1;
		float tmp = 0.0f;
		for( int i = 0; i < tgt_obj_list.Length; i++ )
		{
			BtlObject btl_object = tgt_obj_list[i];
			if( btl_object == null )	continue;

			float dist_sq = Vector3.Distance( pos, btl_object.GetPosition() );
			if( tgt == -1 || tmp > dist_sq )
			{
				if( range_in < dist_sq )
				{
					tgt = i;
					tmp = dist_sq;
				}
			}
		}
		if( tgt != -1 )
		{
			return tgt_obj_list[tgt];
		}

		return null;
	}


	/// <summary>
	/// The farthest candidate by plain distance is returned, keeping the earliest on ties. It
	/// returns null when there are no entries.
	/// </summary>
	static BtlObject SearchHitBtlObjectAreaTargetMaxDistance( Vector3 pos, BtlObject[] tgt_obj_list )
	{
		int tgt = -1;
		float tmp = 0.0f;
		for( int i = 0; i < tgt_obj_list.Length; i++ )
		{
			BtlObject btl_object = tgt_obj_list[i];
			if( btl_object == null )	continue;

			float dist_sq = Vector3.Distance( pos, btl_object.GetPosition() );
			if( tgt == -1 || tmp < dist_sq )
			{
				tgt = i;
				tmp = dist_sq;
			}
		}
		if( tgt != -1 )
		{
			return tgt_obj_list[tgt];
		}

		return null;
	}


	public static BtlObject[] GetFlyTargetObject( AttackFlyData fly_data, BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, BtlObject tgt_object )
	{
		ClearWork( s_work_tgt_object_list, ref s_work_tgt_object_list_cnt );

		string fly_tgt_type_str = BtlFunc.GetFlyTgtTypeString( fly_data.tgt_type );

		// For TARGET only the passed object is considered. Its flying distance becomes
		// search_range_out before the circle test from my_obj's position, scaled by my_obj's
		// hit-range rate.
		if( fly_data.tgt_type == FLY_TGT_TYPE.TARGET )
		{
			if( tgt_object != null )
			{
				tgt_get_data.search_range_out = FlyObject.GetFlyingDistance( fly_data );

				// 距離と範囲のみで判定
				if( BtlFunc.CalcAttackColiCircle( tgt_get_data.search_range_out, tgt_get_data.search_h_min, tgt_get_data.search_h_max, my_obj.GetPosition(), tgt_object.GetPosition(), tgt_object.GetRadius(), my_obj.GetHitRangeRate() ) )
				{
					s_work_tgt_object_list[s_work_tgt_object_list_cnt] = tgt_object;
					++s_work_tgt_object_list_cnt;
				}
			}
		}
		else if( fly_tgt_type_str.Contains( "ALL" ) == true )
		{
			ClearWork( s_work_tmp_object_list, ref s_work_tmp_object_list_cnt );

			// ターゲットタイプの条件に一致するBtlObjectのリストを作る
			GetTargetBtlObjectList( ref s_work_tmp_object_list, ref s_work_tmp_object_list_cnt, fly_tgt_type_str, my_obj );

			tgt_get_data.tgt_type = GetTargetTypeTgtType( fly_tgt_type_str );
			tgt_get_data.find_color_type = GetSearchParamColorType( fly_tgt_type_str );

			BtlObject[] fly_tgt_obj_list = GetObjectsCore( s_work_tmp_object_list, my_obj, pos, tgt_get_data );
			// Every slot of the core buffer is copied, trailing nulls included, so the count ends
			// at the array length and readers need to skip nulls.
			for( int i = 0; i < fly_tgt_obj_list.Length; ++i )
			{
				s_work_tgt_object_list[s_work_tgt_object_list_cnt] = fly_tgt_obj_list[i];
				++s_work_tgt_object_list_cnt;
			}

		}
		else
		{
			// Otherwise a single object is chosen, using the search type parsed from the same
			// string.
			ClearWork( s_work_tmp_object_list, ref s_work_tmp_object_list_cnt );

			// ターゲットタイプの条件に一致するBtlObjectのリストを作る
			GetTargetBtlObjectList( ref s_work_tmp_object_list, ref s_work_tmp_object_list_cnt, fly_tgt_type_str, my_obj );

			tgt_get_data.search_type = GetTargetTypeSearchType( fly_tgt_type_str );
			tgt_get_data.tgt_type = GetTargetTypeTgtType( fly_tgt_type_str );
			tgt_get_data.find_color_type = GetSearchParamColorType( fly_tgt_type_str );

			// The parameter tgt_object is reused to hold the chosen object.
			tgt_object = GetObjectCore( s_work_tmp_object_list, my_obj, pos, tgt_get_data );

			if( tgt_object != null )
			{
				s_work_tgt_object_list[s_work_tgt_object_list_cnt] = tgt_object;
				++s_work_tgt_object_list_cnt;
			}
		}

		return s_work_tgt_object_list;
	}


	// ターゲットタイプの条件に一致するBtlObjectのリストを作る
	private static void GetTargetBtlObjectList( ref BtlObject[] tgt_list, ref int tgt_count, string tgt_type, BtlObject my_object )
	{
		// Same filter as the passive search, but the result goes into the list given by the
		// caller, which is appended to and not cleared.
		CalcSearchParam( ref s_work_search_param, tgt_type );

		// 全要素チェック
		foreach( BtlObject btl_object in s_work_btl_object_list )
		{
			if( btl_object == null ) continue;
			if( !btl_object.IsLive() ) continue;

			if( IsTarget( s_work_search_param, my_object, btl_object ) )
			{
				tgt_list[tgt_count] = btl_object;
				++tgt_count;
			}

		}
	}


	// 対象計算本体
	// for処理のみ
	public static BtlObject[] GetObjectsCore( BtlObject[] objects, BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data )
	{
		// Filters the given objects by spawn state, find type, target type, colour and the range
		// and angle window around pos, collecting all matches into s_work_cor_object_list.
		ClearWork( s_work_cor_object_list, ref s_work_cor_object_list_cnt );

		// The find-type check compares the searcher's ship-boarding indices (m_ship_pl_idx,
		// m_ship_idx) and its assigned ones (m_pl_idx, m_my_ship_idx) against the target's
		// boarding indices.
		int my_ship_pl_idx = my_obj.m_ship_pl_idx;
		int my_ship_idx = my_obj.m_ship_idx;
		int current_pl_idx = my_obj.m_pl_idx;
		int current_ship_idx = my_obj.m_my_ship_idx;

		foreach( BtlObject btl_object in objects )
		{
			if( !CheckTargetBtlObject( btl_object ) ) continue;

			// チームと対象が合っていることを確認
			bool can_find = CheckFindType( tgt_get_data.find_type, btl_object.m_ship_pl_idx, btl_object.m_ship_idx, current_pl_idx, current_ship_idx, my_ship_pl_idx, my_ship_idx );

			// ターゲットタイプが同じことを確認
			can_find &= btl_object.CheckTgtType( my_obj, tgt_get_data.tgt_type, tgt_get_data.atk_move_type, tgt_get_data.atk_type );

			// 対象とする色と一致するかチェック
			can_find &= CheckColorType( tgt_get_data.find_color_type, btl_object );

			// 見つかるタイプ以外ならここまで
			if( !can_find ) continue;

			// 最終的に対象にできる条件を満たしているか
			// 範囲内に収まっているかをさらにチェック
			if( BtlFunc.IsInsideOfRange( pos, btl_object.GetPosition(), tgt_get_data.search_range_out, tgt_get_data.search_range_in, tgt_get_data.search_h_max, tgt_get_data.search_h_min, tgt_get_data.deg, tgt_get_data.my_rot_y ) )
			{
				s_work_cor_object_list[ s_work_cor_object_list_cnt ] = btl_object;
				++s_work_cor_object_list_cnt;
			}
		}
		return s_work_cor_object_list;
	}


	// 対象計算本体
	public static BtlObject GetObjectCore( BtlObject[] objects, BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data )
	{
		// Uses the same filters as GetObjectsCore, but folds the passing objects pairwise through
		// GetSearchTypeBtlObject, starting from null. It returns null if nothing passes.
		int my_ship_pl_idx = my_obj.m_ship_pl_idx;
		int my_ship_idx = my_obj.m_ship_idx;
		int current_pl_idx = my_obj.m_pl_idx;
		int current_ship_idx = my_obj.m_my_ship_idx;

		BtlObject tgt_object = null;
		foreach( BtlObject btl_object in objects )
		{
			if( !CheckTargetBtlObject( btl_object ) ) continue;

			// チームと対象が合っていることを確認
			bool can_find = CheckFindType( tgt_get_data.find_type, btl_object.m_ship_pl_idx, btl_object.m_ship_idx, current_pl_idx, current_ship_idx, my_ship_pl_idx, my_ship_idx );

			// ターゲットタイプが同じことを確認
			can_find &= btl_object.CheckTgtType( my_obj, tgt_get_data.tgt_type, tgt_get_data.atk_move_type, tgt_get_data.atk_type );

			// 対象とする色と一致するかチェック
			can_find &= CheckColorType( tgt_get_data.find_color_type, btl_object );
			// The range test runs last, after the cheaper checks have passed.
			if( !can_find ) continue;


			// 最終的に対象にできる条件を満たしているか
			// 範囲内に収まっているかをさらにチェック
			if( BtlFunc.IsInsideOfRange( pos, btl_object.GetPosition(), tgt_get_data.search_range_out, tgt_get_data.search_range_in, tgt_get_data.search_h_max, tgt_get_data.search_h_min, tgt_get_data.deg, tgt_get_data.my_rot_y ) )
			{
				// 取得方法に従って、ターゲットを確定させる
				tgt_object = GetSearchTypeBtlObject( my_obj, pos, tgt_get_data, tgt_object, btl_object );
			}
		}
		return tgt_object;
	}


	//======================================================================
	// 簡易取得用
	//======================================================================


	// 対象BtlObjectの正当性をチェック
	public static bool CheckTargetBtlObject( BtlObject obj )
	{
		if( obj == null )
		{
			return false;
		}
		// Objects whose GameObject is inactive in the hierarchy are excluded before any other
		// check.
		if( !obj.gameObject.activeInHierarchy )
		{
			return false;
		}

		// 戦場オブジェクトでなければ対象としない
		if( !obj.IsLive() )
		{
			return false;
		}

		// やられたか
		if( obj.m_pl_idx != -1 && obj.m_my_ship_idx != -1 )
		{
			// An object assigned to a ship is only targetable while that ship is spawned. An
			// object with either index at -1 skips this check.
			Ship ship = BtlMain.GetBtlMain().GetShip( obj.m_pl_idx, obj.m_my_ship_idx );
			
			if( !ship.IsSpawned() ) return false;
		}

		// 指定の敵グループかどうかのチェックのみ
		if( obj.GetNoTgtFlag() )
		{
			// The no-target flag excludes an object even if everything else passes.
			return false;
		}
		
		return true;
	}


	// 探せるオブジェクトのフィルタリング
	public static bool CheckFindType( OBJ_FIND_TYPE find_type, int tgt_ship_pl_idx, int tgt_ship_idx, int assign_pl_idx, int assign_ship_idx, int board_ship_pl_idx, int board_ship_idx )
	{

		// Any find_type outside the handled cases yields false.
		bool can_find = false;

		switch( find_type )
		{
			case OBJ_FIND_TYPE.ALL:
				// 他船もいける
				can_find = true;
				break;

			case OBJ_FIND_TYPE.SAME_SHIP:
				// True only when the searcher is aboard a ship and the target is aboard the same
				// one, with both player and ship index equal.
				if( tgt_ship_pl_idx == board_ship_pl_idx && tgt_ship_idx == board_ship_idx && board_ship_pl_idx != -1 && board_ship_idx != -1 )
				{
					// 同じ船
					can_find = true;
				}
				break;
			case OBJ_FIND_TYPE.OPPOSITE_SHIP:
				// The target must be aboard a ship, owned by a player other than the searcher's
				// assigned player. The target's ship index is not compared.
				if( tgt_ship_pl_idx != assign_pl_idx && tgt_ship_idx != -1 )
				{
					// 同じチームの船も含む
					can_find = true;
				}
				break;
			case OBJ_FIND_TYPE.SHIP:
				// Any target aboard some ship passes, whichever player owns it.
				if( tgt_ship_pl_idx != -1 && tgt_ship_idx != -1 )
				{
					can_find = true;
				}
				break;
			case OBJ_FIND_TYPE.MY_SHIP:
				// The target must be aboard the searcher's assigned ship, and the searcher must
				// itself be aboard that same ship. For example, assigned ship (0,1) but standing
				// on (1,0) fails for every target.
				if( tgt_ship_pl_idx != -1 && tgt_ship_idx != -1 && tgt_ship_pl_idx == assign_pl_idx && tgt_ship_idx == assign_ship_idx && assign_pl_idx == board_ship_pl_idx && assign_ship_idx == board_ship_idx )
				{
					can_find = true;
				}
				break;
		}

		return can_find;
	}


	// カラー指定のフィルタリング
	// 十中八九ハイドロに引っかかるので普通のカラーのついたオブジェクトを対象にするときはチェックしないほうがいい
	public static bool CheckColorType( ColorTypeDef find_color_type, BtlObject obj )
	{
		// Passes on an exact match, or when either side is ALL. A RED filter accepts a RED or ALL
		// object and rejects a BLUE one.
		ColorTypeDef btl_obj_color_type = obj.GetColorType();

		if( btl_obj_color_type == find_color_type ) return true;
		if( find_color_type == ColorTypeDef.ALL || btl_obj_color_type == ColorTypeDef.ALL ) return true;
		
		return false;
	}


	// BtlObjの処理を渡す
	public static BtlObject GetSearchTypeBtlObject( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, BtlObject obj_1, BtlObject obj_2 )
	{
		// Called once per candidate: obj_1 is the best so far (null at the start) and obj_2 is the
		// new candidate, so the returned object becomes the new best.
		BtlObject search_obj = null;

		// 最も近い
		if( tgt_get_data.search_type == SEARCH_TYPE.NEAREST )
		{
			search_obj = GetSearchTypeBtlObjectNearest( my_obj, pos, tgt_get_data, obj_1, obj_2 );
		}
		// 最も遠い
		else if( tgt_get_data.search_type == SEARCH_TYPE.FARTHEST )
		{
			search_obj = GetSearchTypeBtlObjectFarthest( my_obj, pos, tgt_get_data, obj_1, obj_2 );
		}
		// ランダム
		else if( tgt_get_data.search_type == SEARCH_TYPE.RANDOM )
		{
			search_obj = GetSearchTypeBtlObjectRandom( my_obj, tgt_get_data, obj_1, obj_2 );
		}
		// HP最大
		else if( tgt_get_data.search_type == SEARCH_TYPE.MAX_HP )
		{
			search_obj = GetSearchTypeBtlObjectMaxHP( my_obj, tgt_get_data, obj_1, obj_2 );
		}
		// HP最低
		else if( tgt_get_data.search_type == SEARCH_TYPE.MIN_HP )
		{
			search_obj = GetSearchTypeBtlObjectMinHP( my_obj, tgt_get_data, obj_1, obj_2 );
		}

		// NEAREST_LINE is tested as a separate if, outside the chain. Any search_type matched by
		// neither the chain nor this test returns null, which resets the best so far in
		// GetObjectCore.
		if( tgt_get_data.search_type == SEARCH_TYPE.NEAREST_LINE )
		{
			search_obj = GetSearchTypeBtlObjectNearestLine( my_obj, pos, tgt_get_data, obj_1, obj_2 );
		}

		return search_obj;
	}


	// 最短を取得
	public static BtlObject GetSearchTypeBtlObjectNearest( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, BtlObject obj_1, BtlObject obj_2 )
	{
		// Compares squared 3D distance from pos, using transform.position. On a tie the later
		// candidate, obj_2, wins.
		if( obj_1 == null ) return obj_2;
		float dist_1 = DistanceSquareXYZ( pos, obj_1.transform.position );
		float dist_2 = DistanceSquareXYZ( pos, obj_2.transform.position );
		if( dist_1 < dist_2 ) return obj_1;
		return obj_2;
	}


	// 列加算最短を取得
	public static BtlObject GetSearchTypeBtlObjectNearestLine( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, BtlObject obj_1, BtlObject obj_2 )
	{
		// Adds the squared line penalty from AddLineDistance to each squared distance. With both
		// distances squared at 25 and line gaps of 0 and 1, the sums are 25 and 1,000,025, so the
		// object whose ship is in the same line wins.
		if( obj_1 == null ) return obj_2;
		float dist_1 = DistanceSquareXYZ( pos, obj_1.transform.position );
		float dist_2 = DistanceSquareXYZ( pos, obj_2.transform.position );
		
		int my_ship_pl_idx = my_obj.m_ship_pl_idx;
		int my_ship_idx = my_obj.m_ship_idx;
		
		dist_1 += AddLineDistance( my_ship_pl_idx, my_ship_idx, obj_1.m_ship_pl_idx, obj_1.m_ship_idx );
		dist_2 += AddLineDistance( my_ship_pl_idx, my_ship_idx, obj_2.m_ship_pl_idx, obj_2.m_ship_idx );
		
		if( dist_1 < dist_2 ) return obj_1;
		return obj_2;
	}


	// 最遠を取得
	public static BtlObject GetSearchTypeBtlObjectFarthest( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, BtlObject obj_1, BtlObject obj_2 )
	{
		// On a tie the later candidate, obj_2, wins.
		if( obj_1 == null ) return obj_2;
		float dist_1 = DistanceSquareXYZ( pos, obj_1.transform.position );
		float dist_2 = DistanceSquareXYZ( pos, obj_2.transform.position );
		
		if( dist_1 > dist_2 ) return obj_1;
		return obj_2;
	}


	// ランダムを取得
	// rand_valueにランダム時はランダム値を突っ込んでるのでこれで処理可能
	public static BtlObject GetSearchTypeBtlObjectRandom( BtlObject my_obj, TargetGetData tgt_get_data, BtlObject obj_1, BtlObject obj_2 )
	{
		// Each candidate gets a fresh draw modulo 10000. The current best keeps the value stored
		// in its m_rand_value from when it won. Because the comparison is strict, a tie hands the
		// win to the new candidate, which then stores its draw.
		int dist_2 = BtlFunc.BTL_RAND_I() % 10000;
		if( obj_1 == null )
		{
			obj_2.m_rand_value = dist_2;
			return obj_2;
		}
		int dist_1 = obj_1.m_rand_value;
		if( dist_1 > dist_2 ) return obj_1;
		obj_2.m_rand_value = dist_2;
		return obj_2;
	}


	// MAX_HPを取得
	public static BtlObject GetSearchTypeBtlObjectMaxHP( BtlObject my_obj, TargetGetData tgt_get_data, BtlObject obj_1, BtlObject obj_2 )
	{
		// On equal HP the later candidate wins. The area pickers above keep the earlier one
		// instead.
		if( obj_1 == null ) return obj_2;
		float hp_1 = obj_1.GetHP();
		float hp_2 = obj_2.GetHP();
		if( hp_1 > hp_2 ) return obj_1;
		return obj_2;
	}


	// MIN_HPを取得
	public static BtlObject GetSearchTypeBtlObjectMinHP( BtlObject my_obj, TargetGetData tgt_get_data, BtlObject obj_1, BtlObject obj_2 )
	{
		if( obj_1 == null ) return obj_2;
		float hp_1 = obj_1.GetHP();
		float hp_2 = obj_2.GetHP();
		if( hp_1 < hp_2 ) return obj_1;
		return obj_2;
	}


	// 2D距離算出
	public static float DistanceSquare( Vector3 a, Vector3 b )
	{
		// Squared distance on X and Z only, with no square root; for (0,0,0) and (3,5,4) it gives
		// 25.
		float dis_x = (a.x - b.x);
		float dis_z = (a.z - b.z);
		return dis_x * dis_x + dis_z * dis_z;
	}


	// 3D距離算出
	public static float DistanceSquareXYZ( Vector3 a, Vector3 b )
	{
		// Squared 3D distance with no square root, so it is only good for comparisons, or for use
		// against squared thresholds.
		float dis_x = (a.x - b.x);
		float dis_y = (a.y - b.y);
		float dis_z = (a.z - b.z);
		return dis_x * dis_x + dis_y * dis_y + dis_z * dis_z;
	}


	// 底ずりを追加距離算出
	public static float DistanceSquareAddY( Vector3 a, Vector3 b )
	{
		float dis_x = (a.x - b.x);
		float dis_z = (a.z - b.z);
		// The Y difference is multiplied by 10 before squaring, so height counts 100 times in the
		// sum. For (0,0,0) and (3,1,4) it gives 9 + 16 + 100 = 125.
		float dis_y = (a.y - b.y) * ADD_Y_DIST_RATE;
		return dis_x * dis_x + dis_z * dis_z + dis_y * dis_y;
	}


	// 先頭列を加味した距離
	public static float AddLineDistance( int my_ship_pl_idx, int my_ship_idx, int tgt_ship_pl_idx, int tgt_ship_idx )
	{
		float dist = 0.0f;
		int my_line = 0;
		int tgt_line = 0;
		int nodata = 10;
		if( tgt_ship_pl_idx == -1 || tgt_ship_idx == -1 )
		{
			tgt_line = nodata;
		}
		else
		{
			Ship ship = BtlMain.GetBtlMain().GetShip( tgt_ship_pl_idx, tgt_ship_idx );
			// A ship's current line is truncated to int before the difference is computed.
			tgt_line = (int)ship.m_current_line;
		}

		if( my_ship_pl_idx == -1 || my_ship_idx == -1 )
		{
			my_line = nodata;
		}
		else
		{
			Ship ship = BtlMain.GetBtlMain().GetShip( my_ship_pl_idx, my_ship_idx );
			my_line = (int)ship.m_current_line;
		}

		// 列差を出して2乗する
		int occupation = 0;
		// If neither side is aboard a ship, the lines are 10 and -10, giving a gap of 20 and a
		// penalty of (20 × 1000)² = 400,000,000.
		if( tgt_line == nodata && my_line == nodata )
		{
			my_line = my_line * -1;
			occupation = BtlFunc.BtlAbsI( tgt_line - my_line );
		}
		else if( tgt_line == nodata || my_line == nodata )
		{
			// If exactly one side is off ship, the lines are added. For example, 10 + 2 gives a
			// gap of 12, and a penalty of 144,000,000.
			occupation = BtlFunc.BtlAbsI( tgt_line + my_line );
		}
		else
		{
			if( tgt_ship_pl_idx != my_ship_pl_idx )
			{
				my_line = my_line * -1;
				occupation = BtlFunc.BtlAbsI( tgt_line - my_line );
			}
			else
			{
				occupation = BtlFunc.BtlAbsI( tgt_line - my_line );
			}
		}
		dist = occupation * ADD_LINE_DISTANCE;
		dist = dist * dist;

		return dist;
	}


	// プレイヤー単位距離算出
	public static BtlObject GetDistAngleBtlObject( int pl_idx, BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data )
	{
		// Searches only the objects of player pl_idx, through GetObjectCore.
		BtlObject object1 = GetObjectCore( s_work_btl_pl_obj_list[pl_idx], my_obj, pos, tgt_get_data );
		// If tgt_any is set, nothing was found, and the type is not a heal target, tgt_type is
		// overwritten with ANY and the search runs once more.
		if( tgt_get_data.tgt_any && object1 == null && !BtlFunc.IsHealTarget( tgt_get_data.tgt_type ) )
		{
			tgt_get_data.tgt_type = BTL_TGT_TYPE.ANY;
			object1 = GetObjectCore( s_work_btl_pl_obj_list[pl_idx], my_obj, pos, tgt_get_data );
		}

		return object1;
	}


	// 乗っている戦艦全部取得
	public static BtlObject[] GetBtlObjectAllInShip( int pl_idx, BtlObject my_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type, OBJ_FIND_TYPE find_type, ColorTypeDef find_color_type, int assign_pl_idx, int assign_ship_idx, int board_ship_pl_idx, int board_ship_idx )
	{
		// Collects every object of player pl_idx that passes the filters, with no geometry and no
		// ordering.
		ClearWork( s_work_tgt_object_list, ref s_work_tgt_object_list_cnt );

		foreach( BtlObject btl_object in s_work_btl_pl_obj_list[pl_idx] )
		{
			// 戦場オブジェクトでなければ対象としない
			if( btl_object == null ) continue;
			if( !CheckTargetBtlObject( btl_object ) ) continue;
			
			// 船が違うものはだめ
			if( btl_object.m_ship_idx != board_ship_idx ) continue;


			// チームと対象が合っていることを確認
			bool can_find = CheckFindType( find_type, btl_object.m_ship_pl_idx, btl_object.m_ship_idx, assign_pl_idx, assign_ship_idx, board_ship_pl_idx, board_ship_idx );

			// ターゲットタイプが同じことを確認
			can_find &= btl_object.CheckTgtType( my_obj, tgt_type, atk_move_type, atk_type );

			// 対象とする色と一致するかチェック
			can_find &= CheckColorType( find_color_type, btl_object );

			if( !can_find ) continue;

			s_work_tgt_object_list[s_work_tgt_object_list_cnt] = btl_object;
			++s_work_tgt_object_list_cnt;
		}

		return s_work_tgt_object_list;
	}


	// 検索パラメータ
	public class SearchParam
	{
		/// <summary>
		/// CalcSearchParam overwrites all six fields together, and the shared instance
		/// s_work_search_param keeps the values of whichever search ran last.
		/// </summary>
		public SEARCH_PLAYER_TYPE player_type;			// プレイヤー
		public BTL_OBJ_TYPE obj_type;					// オブジェタイプ

		public UNIT_TYPE unit_type;						// ユニットタイプ	obj_type==BTL_OBJ_TYPE.CHARAの時に有効

		public SEARCH_SHIPOBJ_TYPE shipobj_type;		// 船オブジェのみ	obj_type==BTL_OBJ_TYPE.SHIP_OBJの時に有効
		public ColorTypeDef color_type;					// カラー
		public bool is_attack;							// 攻撃できるか
	}
}
