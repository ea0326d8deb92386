/*
 * Keyed data records for ship objects and for the weapon, trap, resource, barrack and ram settings
 * beside them, plus a per-level object record keyed by id and level. Every class has a constructor
 * taking table values, a parameterless one that passes a null key, and a TextWrite/TextRead pair
 * that must walk the fields in one identical order, base record first. Arrays travel as an Int32
 * count followed by the elements, and nested SkillPassiveOneData entries write and read themselves
 * inside the parent's stream. Enums go out as Int32, and a few int flags turn into bool along the
 * way.
 */
using System;
using System.IO;


/// <summary>
/// The main ship-object record; ids such as weapon_id, trap_id, resource_id and ram_id are kept as
/// plain values and are not resolved in this class.
/// </summary>
[System.Serializable]
public class ClShipObjectData : IdRecord
{
	/// <summary>
	/// The three array fields stay null here, and TextWrite reads their Length, so they must be
	/// assigned or filled by TextRead before writing.
	/// </summary>
	public ClShipObjectData()
		: base( null )
	{}
	
	/// <summary>
	/// Array arguments are stored by reference, so later changes to the caller's arrays show up in
	/// this record.
	/// </summary>
	public ClShipObjectData( int _id
			, string		_code_name
			, float			_radius
			, BTL_MOVE_TYPE	_move_type
			, ATK_TYPE		_atk_type
			, SHIP_OBJ_TYPE			_ship_obj_type
			, SHIP_OBJ_FACILITY		_ship_obj_facility
			, SHIP_OBJ_TURN_TYPE	_ship_obj_turn_type
			, int			_no_tgt
			, int			_no_hp
			, int			_no_damage
			, int			_move_ship
			, int			_weapon_id
			, SHIP_OBJ_TRAP_ID		_trap_id
			, SHIP_OBJ_RES_ID		_resource_id
			, SHIP_OBJ_RAM_ID		_ram_id
			, Int32[]		_skill_weapon_id
			, Int32[]		_psv_skill_weapon_id
			, Int32			_damage_eff
			, Int32			_critical_eff
			, Int32			_half_broken_eff
			, Int32			_broken_eff

			, string		_dead_se
			, string		_hit_se
			, Int32			_status_change
			,RECOVER_DATA	_recover_data
			, Int32			_broken_atk
			, float			_hp_pos_y
			, float			_hp_disp_time
			, float			_tgt_cursor_pos_y

			, float			_dmg_y
			, int			_obj_caption_uid
			, SkillPassiveOneData[] _passive_data
	
	  )
	  : base( new IdKey(_id) )
	{
		code_name				= _code_name;
		radius					= _radius;
		move_type				= _move_type;
		atk_type				= _atk_type;
		ship_obj_type			= _ship_obj_type;
		ship_obj_facility		= _ship_obj_facility;
		ship_obj_turn_type		= _ship_obj_turn_type;
		no_tgt					= _no_tgt;
		no_hp					= _no_hp;
		no_damage				= _no_damage;
		move_ship				= _move_ship;
		weapon_id				= _weapon_id;
		trap_id					= _trap_id;
		resource_id				= _resource_id;
		ram_id					= _ram_id;
		skill_weapon_id			= _skill_weapon_id;
		psv_skill_weapon_id		= _psv_skill_weapon_id;
		damage_eff				= _damage_eff;
		critical_eff			= _critical_eff;
		half_broken_eff			= _half_broken_eff;
		broken_eff				= _broken_eff;
		dead_se					= _dead_se;
		hit_se					= _hit_se;
		status_change			= _status_change;
		recover_data			= _recover_data;
		broken_atk				= _broken_atk;
		hp_pos_y				= _hp_pos_y;
		hp_disp_time			= _hp_disp_time;
		tgt_cursor_pos_y		= _tgt_cursor_pos_y;

		dmg_y					= _dmg_y;
		obj_caption_uid			= _obj_caption_uid;
		// passive_data is kept by reference as well; TextWrite calls TextWrite on each entry, so
		// no entry may be null at write time.
		passive_data			= _passive_data;
	}


	public string		code_name;
	public float		radius;					// 当たり判定
	public BTL_MOVE_TYPE	move_type;				// 移動タイプ
	public ATK_TYPE		atk_type;				// 攻撃タイプ
	public SHIP_OBJ_TYPE	ship_obj_type;			// 船オブジェクトの種類
	public SHIP_OBJ_FACILITY	ship_obj_facility;	// 施設の種類
	public SHIP_OBJ_TURN_TYPE	ship_obj_turn_type;	// 旋回できるかどうか
	/// <summary>
	/// These flags are kept and written as raw Int32 values; nothing in this class limits them to 0
	/// or 1.
	/// </summary>
	public int			no_tgt;					// 索敵しない
	public int			no_hp;					// HP計算しない
	public int			no_damage;				// ダメージ技計算しない
	public int			move_ship;				// 操船時移動できる
	public int			weapon_id;				// 攻撃用遠距離テーブルのキー 
	public SHIP_OBJ_TRAP_ID	trap_id;				// トラップ用テーブルのキー 
	public SHIP_OBJ_RES_ID	resource_id;			// リソースの種類
	public SHIP_OBJ_RAM_ID	ram_id;					// 衝突用のID

	public Int32[]			skill_weapon_id;		// 遠距離武器スキルID
	public Int32[]			psv_skill_weapon_id;	// パッシブ遠距離武器スキルID
	public Int32			damage_eff;				// ダメージエフェクト
	public Int32			critical_eff;			// クリティカルエフェクト
	public Int32			half_broken_eff;		// 半壊エフェクト
	public Int32			broken_eff;				// 完全壊エフェクト
	public string			dead_se;				// 止まったときになるSE
	public string			hit_se;					// 当たったときになるSE

	public int				status_change;	// 完全破壊時に状態遷移するか
	public RECOVER_DATA	recover_data;	// リカバー時の情報（施設用）
	public int				broken_atk;		// 完全破壊時に発生する技
	public float			hp_pos_y;		// HP表示位置
	public float			hp_disp_time;	//  ダメージを受けたときにどれぐらいの時間 hp をを表示し続けるか
	public float			tgt_cursor_pos_y;	// カーソルのy位置
	
	public float	dmg_y;					// ダメージ数値のy位置
	public int		obj_caption_uid;		// オブジェクト名のUID
	public SkillPassiveOneData[] passive_data;	// 装備パッシブ
	
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteString( code_name );
		tw.WriteFloat( radius );
		tw.WriteInt32( (int)move_type );
		tw.WriteInt32( (int)atk_type );
		tw.WriteInt32( (int)ship_obj_type );
		tw.WriteInt32( (int)ship_obj_facility );
		tw.WriteInt32( (int)ship_obj_turn_type );
		tw.WriteInt32( no_tgt );
		tw.WriteInt32( no_hp );
		tw.WriteInt32( no_damage );
		tw.WriteInt32( move_ship );
		tw.WriteInt32( weapon_id );
		tw.WriteInt32( (int)trap_id );
		tw.WriteInt32( (int)resource_id );
		tw.WriteInt32( (int)ram_id );
		// The count comes first so TextRead can size the array before reading elements; an empty
		// array writes just a 0, and the two id arrays follow one another, each with its own
		// count.
		tw.WriteInt32( skill_weapon_id.Length );
		for( int i=0; i<skill_weapon_id.Length; i++ )
		{
			tw.WriteInt32( skill_weapon_id[i] );
		}
		tw.WriteInt32( psv_skill_weapon_id.Length );
		for( int i=0; i<psv_skill_weapon_id.Length; i++ )
		{
			tw.WriteInt32( psv_skill_weapon_id[i] );
		}
		tw.WriteInt32( damage_eff );
		tw.WriteInt32( critical_eff );
		tw.WriteInt32( half_broken_eff );
		tw.WriteInt32( broken_eff );
		tw.WriteString( dead_se );
		tw.WriteString( hit_se );
		tw.WriteInt32( status_change );
		tw.WriteInt32( (int)recover_data );
		tw.WriteInt32( broken_atk );
		tw.WriteFloat( hp_pos_y );
		tw.WriteFloat( hp_disp_time );
		tw.WriteFloat( tgt_cursor_pos_y );

		tw.WriteFloat( dmg_y );
		tw.WriteInt32( obj_caption_uid );
		// Entries carry no size of their own, so the parent stream stays aligned only if
		// SkillPassiveOneData.TextRead consumes exactly what its TextWrite produced.
		tw.WriteInt32( passive_data.Length );
		for( int i=0; i<passive_data.Length; ++i ){
			passive_data[i].TextWrite( tw );
		}
		
	}
	
	public override void TextRead( TextReader tr )
	{
		// Fields are read in the same order TextWrite wrote them; reading one out of place shifts
		// every later value.
		base.TextRead( tr );
		code_name				= tr.ReadString();
		radius					= tr.ReadFloat();
		move_type				= (BTL_MOVE_TYPE)tr.ReadInt32();
		atk_type				= (ATK_TYPE)tr.ReadInt32();
		ship_obj_type			= (SHIP_OBJ_TYPE)tr.ReadInt32();
		ship_obj_facility		= (SHIP_OBJ_FACILITY)tr.ReadInt32();
		ship_obj_turn_type		= (SHIP_OBJ_TURN_TYPE)tr.ReadInt32();
		no_tgt					= tr.ReadInt32();
		no_hp					= tr.ReadInt32();
		no_damage				= tr.ReadInt32();
		move_ship				= tr.ReadInt32();
		weapon_id				= tr.ReadInt32();
		trap_id					= (SHIP_OBJ_TRAP_ID)tr.ReadInt32();
		resource_id				= (SHIP_OBJ_RES_ID)tr.ReadInt32();
		ram_id					= (SHIP_OBJ_RAM_ID)tr.ReadInt32();
		// A negative count makes the array allocation throw OverflowException; a count of 0 yields
		// an empty array.
		int length				= tr.ReadInt32();
		skill_weapon_id			= new int[length];
		for( int i=0; i<length; i++ )
		{
			skill_weapon_id[i]	= tr.ReadInt32();
		}
		// The same local is reused for each array's count, read fresh from the stream every time.
		length				= tr.ReadInt32();
		psv_skill_weapon_id	= new int[length];
		for( int i=0; i<length; i++ )
		{
			psv_skill_weapon_id[i]	= tr.ReadInt32();
		}

		// The four effect ids follow both arrays in the stream, matching their position in
		// TextWrite.
		damage_eff				= tr.ReadInt32();
		critical_eff			= tr.ReadInt32();
		half_broken_eff			= tr.ReadInt32();
		broken_eff				= tr.ReadInt32();
		dead_se					= tr.ReadString();
		hit_se					= tr.ReadString();
		status_change			= tr.ReadInt32();
		// recover_data was written as an int, so it is cast back without any check that the value
		// is a defined RECOVER_DATA member.
		recover_data			= (RECOVER_DATA)tr.ReadInt32();
		broken_atk				= tr.ReadInt32();
		hp_pos_y				= tr.ReadFloat();
		hp_disp_time			= tr.ReadFloat();
		tgt_cursor_pos_y		= tr.ReadFloat();
		dmg_y					= tr.ReadFloat();
		obj_caption_uid			= tr.ReadInt32();

		length					= tr.ReadInt32();
		// A new reference-type array holds only nulls, so each entry is constructed before its own
		// TextRead fills it.
		passive_data			= new SkillPassiveOneData[ length ];
		for( int i=0; i<length; ++i ){
			passive_data[i] = new SkillPassiveOneData();
			passive_data[i].TextRead( tr );
		
		}

	}
}

/// <summary>
/// Per-level object data keyed by the pair of id and level through LevelKey rather than by id
/// alone.
/// </summary>
[System.Serializable]
public class ClShipObjectLevelData : LevelRecord
{
	/// <summary>
	/// Passes a null key to the base; the strings stay null until assigned or read.
	/// </summary>
	public ClShipObjectLevelData()
		: base( null )
	{}
	
	public ClShipObjectLevelData( int _id, int _level
			, string	_mdl
			, int		_grid_range_h
			, int		_grid_range_w
			, string	_texture_name
	  )
	  : base( new LevelKey(_id, _level) )
	{
		mdl				= _mdl;
		grid_range_h	= _grid_range_h;
		grid_range_w	= _grid_range_w;
		texture_name	= _texture_name;
	}
	
	
	public string	mdl;				// モデル名
	public int		grid_range_h;		// 高さのグリッド数
	public int		grid_range_w;		// 幅のグリッド数
	public string	texture_name;		// テクスチャ名
	
	/// <summary>
	/// Writes two strings around two grid counts; TextRead below must keep mdl, grid_range_h,
	/// grid_range_w, texture_name in this order.
	/// </summary>
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteString( mdl );
		tw.WriteInt32( grid_range_h );
		tw.WriteInt32( grid_range_w );
		tw.WriteString( texture_name );
	}
	
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		mdl				= tr.ReadString();
		grid_range_h	= tr.ReadInt32();
		grid_range_w	= tr.ReadInt32();
		texture_name	= tr.ReadString();
	}
}

/// <summary>
/// Weapon settings whose two int flags are held as bool in memory but stored as Int32 in the
/// stream.
/// </summary>
[System.Serializable]
public class ShipObjectWeaponData : IdRecord
{
	public ShipObjectWeaponData()
		: base( null )
	{}
	
	/// <summary>
	/// _search_range_out comes before _search_range_in in the parameter list, the same order the
	/// stream uses, even though the body assigns in first.
	/// </summary>
	public ShipObjectWeaponData( int _id
			, int		_attack
			, string	_atk_motion
			, float		_yure
			, float		_osi
			, int		_attack_frame
			, int		_use_find_tgt
			, BTL_TGT_TYPE	_tgt_type
			, int		_tgt_any
			, OBJ_FIND_TYPE		_find_type
			, SEARCH_TYPE	_search_type
			, float		_search_range_out
			, float		_search_range_in
			, float		_search_range_height
			, float		_search_range_low
			, float		_rand_range
			, float		_attack_kaku
			, int		_atk_during_moving
			, int		_atk_moving_ship
	  )
	  : base( new IdKey(_id) )
	{
		attack				= _attack;
		atk_motion			= _atk_motion;
		yure				= _yure;
		osi					= _osi;
		attack_frame		= _attack_frame;
		// Only positive values become true: 1 gives true, while 0 and -1 both give false.
		use_find_tgt		= 0 < _use_find_tgt;
		tgt_type			= _tgt_type;
		tgt_any				= 0 < _tgt_any;
		find_type			= _find_type;
		search_type			= _search_type;
		search_range_in		= _search_range_in;
		search_range_out	= _search_range_out;
		search_range_height	= _search_range_height;
		search_range_low	= _search_range_low;
		rand_range			= _rand_range;
		attack_kaku			= _attack_kaku;
		atk_during_moving	= _atk_during_moving;
		atk_moving_ship		= _atk_moving_ship;
	}
	
	
	public int attack;		// 攻撃力
	public string atk_motion;	// 攻撃モーション
	public float yure;		// 揺れ幅
	public float osi;		// 押し
	public int attack_frame;	// 攻撃を当てるフレーム
	public bool use_find_tgt;// ターゲットを探すかどうか
	public BTL_TGT_TYPE tgt_type;	// 攻撃対象
	public bool tgt_any;		// 攻撃対象が見つからないときも攻撃するか
	public OBJ_FIND_TYPE find_type;	// 索敵方法
	public SEARCH_TYPE search_type;	// 範囲の形状
	public float search_range_out;	// 外の半径
	public float search_range_in;	// 中の半径
	public float search_range_height;// 高さ
	public float search_range_low;	// 下側
	public float rand_range;	// ランダムな攻撃位置
	public float attack_kaku;	// 攻撃の角度
	public int atk_during_moving;	// 移動中の攻撃許可
	public int atk_moving_ship;	// 船状態で移動中の攻撃許可

	/// <summary>
	/// TextRead is declared before TextWrite here, but both walk the same field order.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		attack				= tr.ReadInt32();
		atk_motion			= tr.ReadString();
		yure				= tr.ReadFloat();
		osi					= tr.ReadFloat();
		attack_frame		= tr.ReadInt32();
		// Convert.ToBoolean treats any non-zero int as true, so a stored -1 reads as true even
		// though the constructor would map -1 to false; TextWrite only writes 0 or 1, so values it
		// wrote round-trip unchanged.
		use_find_tgt		= System.Convert.ToBoolean( tr.ReadInt32() );
		tgt_type			= (BTL_TGT_TYPE)tr.ReadInt32();
		tgt_any				= System.Convert.ToBoolean( tr.ReadInt32() );
		find_type			= (OBJ_FIND_TYPE)tr.ReadInt32();
		search_type			= (SEARCH_TYPE)tr.ReadInt32();
		search_range_out	= tr.ReadFloat();
		search_range_in		= tr.ReadFloat();
		search_range_height	= tr.ReadFloat();
		search_range_low	= tr.ReadFloat();
		rand_range			= tr.ReadFloat();
		attack_kaku			= tr.ReadFloat();
		atk_during_moving	= tr.ReadInt32();
		atk_moving_ship		= tr.ReadInt32();
	}
	
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteInt32( attack );
		tw.WriteString( atk_motion );
		tw.WriteFloat( yure );
		tw.WriteFloat( osi );
		tw.WriteInt32( attack_frame );
		// Convert.ToInt32 on a bool yields 1 for true and 0 for false.
		tw.WriteInt32( Convert.ToInt32(use_find_tgt) );
		tw.WriteInt32( (int)tgt_type );
		tw.WriteInt32( Convert.ToInt32(tgt_any) );
		tw.WriteInt32( (int)find_type );
		tw.WriteInt32( (int)search_type );
		tw.WriteFloat( search_range_out );
		tw.WriteFloat( search_range_in );
		tw.WriteFloat( search_range_height );
		tw.WriteFloat( search_range_low );
		tw.WriteFloat( rand_range );
		tw.WriteFloat( attack_kaku );
		tw.WriteInt32( atk_during_moving );
		tw.WriteInt32( atk_moving_ship );
	}
}

/// <summary>
/// Trap settings with one flag held as bool and stored as 1 or 0.
/// </summary>
[System.Serializable]
public class ShipObjectTrapData : IdRecord
{
	public ShipObjectTrapData()
		: base( null )
	{}
	
	public ShipObjectTrapData( int _id
			, int		_attack_id
			, float		_detect_range
			, BTL_TGT_TYPE	_tgt_type
			, int		_visible_default
			, float		_boot_interval
	  )
	  : base( new IdKey(_id) )
	{
		attack_id			= _attack_id;
		detect_range		= _detect_range;
		tgt_type			= _tgt_type;
		// Positive means true, so 2 and 1 both give true while 0 and negative values give false.
		visible_default		= 0<_visible_default ? true : false;
		boot_interval		= _boot_interval;
	}
	
	
	public int		attack_id;
	public float	detect_range;
	public BTL_TGT_TYPE	tgt_type;
	public bool		visible_default;
	public float	boot_interval;

	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteInt32( attack_id );
		tw.WriteFloat( detect_range );
		tw.WriteInt32( (int)tgt_type );
		tw.WriteInt32( visible_default ? 1 : 0 );
		tw.WriteFloat( boot_interval );
	}
	
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		attack_id		= tr.ReadInt32();
		detect_range	= tr.ReadFloat();
		tgt_type		= (BTL_TGT_TYPE)tr.ReadInt32();
		// Uses the same positive-means-true rule as the constructor, so a stored 1 reads back as
		// true and 0 as false.
		visible_default	= 0 < tr.ReadInt32() ? true : false;
		boot_interval	= tr.ReadFloat();
	}
}

/// <summary>
/// Resource settings with two arrays, each stored with its own count.
/// </summary>
[System.Serializable]
public class ShipObjectResourceData : IdRecord
{
	public ShipObjectResourceData()
		: base( null )
	{}
	
	/// <summary>
	/// Both arrays are kept by reference; the constructor does not compare their lengths.
	/// </summary>
	public ShipObjectResourceData( int _id
			, RESOURCE_TYPE	_res_type
			, int[]		_capacity_ratios
			, string[]	_capacity_models
	  )
	  : base( new IdKey(_id) )
	{
		res_type			= _res_type;
		capacity_ratios		= _capacity_ratios;
		capacity_models		= _capacity_models;
	}
	
	
	public RESOURCE_TYPE	res_type;
	public int[]		capacity_ratios;
	public string[]		capacity_models;

	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		
		tw.WriteInt32( (int)res_type );
		
		int length = 0;

		// Each array writes its own count, so lengths may differ: ratios of length 2 and models of
		// length 3 produce 2, two ints, 3, three strings.
		length = capacity_ratios.Length;
		tw.WriteInt32( length );
		for( int i=0; i<length; ++i )
		{
			tw.WriteInt32( capacity_ratios[i] );
		}
		
		length = capacity_models.Length;
		tw.WriteInt32( length );
		for( int i=0; i<length; ++i )
		{
			tw.WriteString( capacity_models[i] );
		}
	}
	
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		
		res_type			= (RESOURCE_TYPE)tr.ReadInt32();
		
		int length = 0;
		
		// Both arrays are sized from counts read in sequence; a negative count makes the
		// allocation throw.
		length = tr.ReadInt32();
		capacity_ratios = new int[length];
		for( int i=0; i<length; ++i )
		{
			capacity_ratios[i] = tr.ReadInt32();
		}
		
		length = tr.ReadInt32();
		capacity_models = new string[length];
		for( int i=0; i<length; ++i )
		{
			capacity_models[i] = tr.ReadString();
		}
		
	}
}

/// <summary>
/// Marked with ObsoleteAttribute, yet it still reads and writes its fields like the other records.
/// </summary>
[System.Serializable]
[System.Obsolete("使用していない")]
public class ShipObjectBarrackData : IdRecord
{
	public ShipObjectBarrackData()
		: base( null )
	{}
	
	/// <summary>
	/// Unlike the other records here, this constructor takes a ready IdKey instead of building one
	/// from an int.
	/// </summary>
	public ShipObjectBarrackData( IdKey _key
			, OBJ_FIND_TYPE	_find_type
			, ATK_TYPE		_atk_type
			, float		_search_range_out
			, float		_search_range_in
			, float		_search_range_height
			, float		_search_range_low
			, float		_rand_range
			, float		_attack_kaku
			, int		_attack_frame
			, float		_soldier_range
	  )
	  : base( _key )
	{
		atk_type			= _atk_type;
		find_type			= _find_type;
		search_range_in		= _search_range_in;
		search_range_out	= _search_range_out;
		search_range_height	= _search_range_height;
		search_range_low	= _search_range_low;
		rand_range			= _rand_range;
		attack_kaku			= _attack_kaku;
		attack_frame		= _attack_frame;
		soldier_range		= _soldier_range;
	}
	
	
	public OBJ_FIND_TYPE find_type;	// 索敵方法
	public ATK_TYPE	atk_type;			// 探す対象の種類
	public float search_range_out;	// 外の半径
	public float search_range_in;	// 中の半径
	public float search_range_height;// 高さ
	public float search_range_low;	// 下側
	public float rand_range;	// ランダムな攻撃位置
	public float attack_kaku;	// 攻撃の角度
	public int attack_frame;	// 攻撃を当てるフレーム
	public float soldier_range;	// 兵士の出現位置
	
	/// <summary>
	/// find_type is read before atk_type, matching TextWrite and the constructor's parameter order.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		find_type			= (OBJ_FIND_TYPE)tr.ReadInt32();
		atk_type			= (ATK_TYPE)tr.ReadInt32();
		search_range_out	= tr.ReadFloat();
		search_range_in		= tr.ReadFloat();
		search_range_height	= tr.ReadFloat();
		search_range_low	= tr.ReadFloat();
		rand_range			= tr.ReadFloat();
		attack_kaku			= tr.ReadFloat();
		attack_frame		= tr.ReadInt32();
		soldier_range		= tr.ReadFloat();
		
	}
	
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteInt32( (int)find_type );
		tw.WriteInt32( (int)atk_type );
		tw.WriteFloat( search_range_out );
		tw.WriteFloat( search_range_in );
		tw.WriteFloat( search_range_height );
		tw.WriteFloat( search_range_low );
		tw.WriteFloat( rand_range );
		tw.WriteFloat( attack_kaku );
		tw.WriteInt32( attack_frame );
		tw.WriteFloat( soldier_range );
	}
}

/// <summary>
/// Ram settings with three float values col_x, col_y, col_z and two further ints.
/// </summary>
[System.Serializable]
public class ShipObjectRamData : IdRecord
{
	public ShipObjectRamData()
		: base( null )
	{}
	
	public ShipObjectRamData( int _id
			, BTL_TGT_TYPE	_tgt_type
			, int		_attack
			, int		_eff
			, float		_col_x
			, float		_col_y
			, float		_col_z
			, int		_atk_on
			, int		_def_on
	  )
	  : base( new IdKey(_id) )
	{
		tgt_type		= _tgt_type;
		attack			= _attack;
		eff				= _eff;
		col_x			= _col_x;
		col_y			= _col_y;
		col_z			= _col_z;
		atk_on			= _atk_on;
		def_on			= _def_on;
	}
	
	
	public BTL_TGT_TYPE	tgt_type;	// 攻撃対象
	public int		attack;			// 攻撃力
	public int		eff;			// 効果
	public float	col_x;			// 当たり判定
	public float	col_y;			// 当たり判定
	public float	col_z;			// 当たり判定
	public int		atk_on;
	public int		def_on;

	/// <summary>
	/// TextRead comes first here; its order of tgt_type, attack, eff, the three floats, then atk_on
	/// and def_on matches TextWrite.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		tgt_type			= (BTL_TGT_TYPE)tr.ReadInt32();
		attack				= tr.ReadInt32();
		eff					= tr.ReadInt32();
		col_x				= tr.ReadFloat();
		col_y				= tr.ReadFloat();
		col_z				= tr.ReadFloat();
		// atk_on and def_on are kept as plain ints, not converted to bool as the flags in
		// ShipObjectWeaponData are.
		atk_on				= tr.ReadInt32();
		def_on				= tr.ReadInt32();
	}
	
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteInt32( (int)tgt_type );
		tw.WriteInt32( attack );
		tw.WriteInt32( eff );
		tw.WriteFloat( col_x );
		tw.WriteFloat( col_y );
		tw.WriteFloat( col_z );
		tw.WriteInt32( atk_on );
		tw.WriteInt32( def_on );
	}
}
