/*
 * Ship records: ClShipData holds one ship's settings under an integer key, and ClShipLevelData
 * holds model, collision, camera, offset and effect values plus two int arrays under an
 * id-and-level key. Each class has a parameterless constructor that passes a null key, a
 * constructor from table values, and a TextWrite/TextRead pair that walk the fields in one shared
 * order after the base record. The int arrays travel as an Int32 count followed by the elements,
 * and enums travel as their int values.
 */
using System.IO;


/// <summary>
/// Settings for one ship; its flag fields are plain ints written and read as raw Int32 values with
/// no restriction to 0 or 1.
/// </summary>
[System.Serializable]
public class ClShipData : IdRecord
{
	public ClShipData()
		: base( null )
	{}
	
	/// <summary>
	/// Every argument is copied into the field of the same name; the two BTL_SORTIE_LINE_TYPE
	/// arguments feed separate fields, sortie_line_type and move_to_line.
	/// </summary>
	public ClShipData( int _id
			, string		_code_name
			, BTL_SHIP_TYPE			_ship_type
			, BTL_SORTIE_LINE_TYPE	_sortie_line_type
			, SHIP_FIND_TYPE		_find_type
			, int			_trans_no_find
			, SHIP_MOVE_TYPE		_move_type
			, BTL_SORTIE_LINE_TYPE	_move_to_line
			, int			_push
			, int			_push_block
			, int			_knock_back_off
			, int			_stop_hit_my_ship
			, int			_stop_hit_find_ship
			, int			_stop_hit_enemy_ship
			, int			_eff_half_broken
			, int			_eff_full_broken
			, string		_category_icon_name
			, int			_ship_type_name_uid
			, float			_sail_transparent_start
			, float			_sail_transparent_end
			, int			_ship_caption_uid
			, int			_ship_type_text_uid
			, string		_tap_se_name
			, int			_design_drawing_uid
			, float			_fighting
	  )
	  : base( new IdKey(_id) )
	{
		code_name				= _code_name;
		ship_type				= _ship_type;
		sortie_line_type		= _sortie_line_type;
		find_type				= _find_type;
		trans_no_find			= _trans_no_find;
		move_type				= _move_type;
		move_to_line			= _move_to_line;
		push					= _push;
		push_block				= _push_block;
		knock_back_off			= _knock_back_off;
		stop_hit_my_ship		= _stop_hit_my_ship;
		stop_hit_find_ship		= _stop_hit_find_ship;
		stop_hit_enemy_ship		= _stop_hit_enemy_ship;
		eff_half_broken			= _eff_half_broken;
		eff_full_broken			= _eff_full_broken;
		category_icon_name		= _category_icon_name;
		ship_type_name_uid		= _ship_type_name_uid;
		sail_transparent_start	= _sail_transparent_start;
		sail_transparent_end	= _sail_transparent_end;
		ship_caption_uid		= _ship_caption_uid;
		ship_type_text_uid		= _ship_type_text_uid;
		tap_se_name				= _tap_se_name;
		design_drawing_uid		= _design_drawing_uid;
		fighting				= _fighting;
	}
	
	
	public string		code_name;
	public BTL_SHIP_TYPE	ship_type;				// 船の種類
	public BTL_SORTIE_LINE_TYPE	sortie_line_type;	// 出撃ラインタイプ
	public SHIP_FIND_TYPE	find_type;				// 移動ラインの探索方法
	public int			trans_no_find;			// 探索ラインが存在しない場合敵ラインを探索するか
	public SHIP_MOVE_TYPE	move_type;				// 移動タイプ
	public BTL_SORTIE_LINE_TYPE	move_to_line;		// 移動先のライン
	public int			push;					// 移動先に障害物があったら押していけるかどうか
	public int			push_block;				// 押していった際、影響を受ける障害物をだめにしていくかどうか
	public int			knock_back_off;			// 押しのけた際に船に衝突判定があるものにぶつかって戻ってこないかどうか
	public int			stop_hit_my_ship;		// 自分の船と衝突した場合止まるかどうか
	public int			stop_hit_find_ship;		// 索敵した船と衝突した場合止まるかどうか。船以外と思っても停止したい場合これも
	public int			stop_hit_enemy_ship;	// 敵の船と衝突した場合止まるかどうか
	public int			eff_half_broken;		// 半壊したときのエフェクト
	public int			eff_full_broken;		// 全壊したときのエフェクト
	public string		category_icon_name;		// カテゴリーアイコン
	public int			ship_type_name_uid;		// 船タイプの名前
	public float		sail_transparent_start;	// 帆が消える開始位置
	public float		sail_transparent_end;	// 帆が消える終了点
	public int			ship_caption_uid;		// 船の名前
	public int			ship_type_text_uid;		// 船の解説文
	public string		tap_se_name;			// 船をタップしたときになるサウンド名
	public int			design_drawing_uid;		// 船の詳細画面で表示する設計図
	/// <summary>
	/// Stored as a float and written with WriteFloat, so its fractional part survives the round
	/// trip.
	/// </summary>
	public float		fighting;				//戦闘力0は表示しない。
	
	/// <summary>
	/// Three strings sit at fixed points in the sequence: code_name first, category_icon_name after
	/// the effects, and tap_se_name near the end; TextRead must read them at the same points.
	/// </summary>
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteString( code_name );
		tw.WriteInt32( (int)ship_type );
		tw.WriteInt32( (int)sortie_line_type );
		tw.WriteInt32( (int)find_type );
		tw.WriteInt32( trans_no_find );
		tw.WriteInt32( (int)move_type );
		tw.WriteInt32( (int)move_to_line );
		tw.WriteInt32( push );
		tw.WriteInt32( push_block );
		tw.WriteInt32( knock_back_off );
		tw.WriteInt32( stop_hit_my_ship );
		tw.WriteInt32( stop_hit_find_ship );
		tw.WriteInt32( stop_hit_enemy_ship );
		tw.WriteInt32( eff_half_broken );
		tw.WriteInt32( eff_full_broken );
		tw.WriteString( category_icon_name );
		tw.WriteInt32( ship_type_name_uid );
		tw.WriteFloat( sail_transparent_start );
		tw.WriteFloat( sail_transparent_end );
		tw.WriteInt32( ship_caption_uid );
		tw.WriteInt32( ship_type_text_uid );
		tw.WriteString( tap_se_name );
		tw.WriteInt32( design_drawing_uid );
		tw.WriteFloat( fighting );
	}
	
	/// <summary>
	/// Mirror of TextWrite: strings, ints and floats are each read with the matching reader call in
	/// the same position.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		code_name				= tr.ReadString();
		// Enum casts keep whatever int was stored, even one that names no defined member of the
		// enum.
		ship_type				= (BTL_SHIP_TYPE)tr.ReadInt32();
		sortie_line_type		= (BTL_SORTIE_LINE_TYPE)tr.ReadInt32();
		find_type				= (SHIP_FIND_TYPE)tr.ReadInt32();
		trans_no_find			= tr.ReadInt32();
		move_type				= (SHIP_MOVE_TYPE)tr.ReadInt32();
		move_to_line			= (BTL_SORTIE_LINE_TYPE)tr.ReadInt32();
		push					= tr.ReadInt32();
		push_block				= tr.ReadInt32();
		knock_back_off			= tr.ReadInt32();
		stop_hit_my_ship		= tr.ReadInt32();
		stop_hit_find_ship		= tr.ReadInt32();
		stop_hit_enemy_ship		= tr.ReadInt32();
		eff_half_broken			= tr.ReadInt32();
		eff_full_broken			= tr.ReadInt32();
		category_icon_name		= tr.ReadString();
		ship_type_name_uid		= tr.ReadInt32();
		sail_transparent_start	= tr.ReadFloat();
		sail_transparent_end	= tr.ReadFloat();
		ship_caption_uid		= tr.ReadInt32();
		ship_type_text_uid		= tr.ReadInt32();
		tap_se_name				= tr.ReadString();
		design_drawing_uid		= tr.ReadInt32();
		fighting				= tr.ReadFloat();
	}
}

/// <summary>
/// Per-level ship data keyed by id and level through LevelKey.
/// </summary>
[System.Serializable]
public class ClShipLevelData : LevelRecord
{
	/// <summary>
	/// The two array fields stay null here, and TextWrite reads their Length, so they must be set
	/// before writing.
	/// </summary>
	public ClShipLevelData()
		: base( null )
	{}
	
	/// <summary>
	/// base_obj and cannon are kept by reference, not copied.
	/// </summary>
	public ClShipLevelData( int _id, int _level
			, string	_base_mdl
			, string	_col_mdl
			, int		_grid_id
			, string	_texture_name
			, float		_coll_size_x
			, float		_coll_size_y
			, float		_coll_size_z
			, float		_camera_size
			, float		_offset_x
			, float		_offset_y
			, int		_eff_move_wake
			, int		_eff_stop_wake
			, int[]		_base_obj
			, int[]		_cannon
	  )
	  : base( new LevelKey(_id, _level) )
	{
		// Assigns each argument to its same-named field; nothing is validated or converted.
		base_mdl		= _base_mdl;
		col_mdl			= _col_mdl;
		grid_id			= _grid_id;
		texture_name	= _texture_name;
		coll_size_x		= _coll_size_x;
		coll_size_y		= _coll_size_y;
		coll_size_z		= _coll_size_z;
		camera_size		= _camera_size;
		offset_x		= _offset_x;
		offset_y		= _offset_y;
		eff_move_wake	= _eff_move_wake;
		eff_stop_wake	= _eff_stop_wake;
		base_obj		= _base_obj;
		cannon			= _cannon;
	}
	
	
	public string	base_mdl;		// ベースモデル
	public string	col_mdl;		// あたり判定モデル
	public int		grid_id;		// グリッドID
	public string	texture_name;	// テクスチャ
	public float	coll_size_x;	// 衝突判定の横幅
	public float	coll_size_y;	// 衝突判定の縦幅
	public float	coll_size_z;	// 衝突判定の奥行き
	public float	camera_size;	// カメラサイズ
	public float	offset_x;		// X位置のオフセット
	public float	offset_y;		// Y位置のオフセット
	public int		eff_move_wake;	// 移動開始時の水しぶき
	public int		eff_stop_wake;	// 移動停止時の水しぶき
	public int[]	base_obj;		// ベースオブジェクト
	public int[]	cannon;			// 大砲

	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteString( base_mdl );
		tw.WriteString( col_mdl );
		tw.WriteInt32( grid_id );
		tw.WriteString( texture_name );
		tw.WriteFloat( coll_size_x );
		tw.WriteFloat( coll_size_y );
		tw.WriteFloat( coll_size_z );
		tw.WriteFloat( camera_size );
		tw.WriteFloat( offset_x );
		tw.WriteFloat( offset_y );
		tw.WriteInt32( eff_move_wake );
		tw.WriteInt32( eff_stop_wake );
		// base_obj goes out before cannon, each as a count and then its values; an empty array
		// writes only a 0, so base_obj {3,5} with an empty cannon gives 2, 3, 5, 0.
		tw.WriteInt32( base_obj.Length );
		for( int i=0; i<base_obj.Length; i++ )
		{
			tw.WriteInt32( base_obj[i] );
		}
		tw.WriteInt32( cannon.Length );
		for( int i=0; i<cannon.Length; i++ )
		{
			tw.WriteInt32( cannon[i] );
		}
	}
	
	/// <summary>
	/// Reads the fields in the same order TextWrite wrote them; a mismatch shifts every later
	/// value.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		base_mdl		= tr.ReadString();
		col_mdl			= tr.ReadString();
		grid_id			= tr.ReadInt32();
		texture_name	= tr.ReadString();
		coll_size_x		= tr.ReadFloat();
		coll_size_y		= tr.ReadFloat();
		coll_size_z		= tr.ReadFloat();
		camera_size		= tr.ReadFloat();
		offset_x		= tr.ReadFloat();
		offset_y		= tr.ReadFloat();
		eff_move_wake	= tr.ReadInt32();
		eff_stop_wake	= tr.ReadInt32();
		int length		= 0;
		// A negative count makes the allocation throw OverflowException; 0 yields an empty array.
		length			= tr.ReadInt32();
		base_obj		= new int[length];
		for( int i=0; i<length; i++ )
		{
			base_obj[i]	= tr.ReadInt32();
		}
		// The same local is reused for cannon's count, which the stream holds right after the last
		// base_obj value.
		length			= tr.ReadInt32();
		cannon			= new int[length];
		for( int i=0; i<length; i++ )
		{
			cannon[i]	= tr.ReadInt32();
		}
	}
}
