/*
 * Defines serializable battle data records for effect playback, cameras, heroes, unit types,
 * attack multipliers, crew, ship cannons and cannon levels, and writes each to and reads each from
 * a TextWriter/TextReader stream. Each keyed record has two constructors. The parameterless one
 * passes a null key and is used when TextRead will fill the object from a stream. The full one
 * builds the key from the given id. In TextWrite and TextRead each keyed record lets its base
 * record handle its own part first, then moves its own fields in one fixed order, so a field or
 * width changed on one side must be changed identically on the other. Arrays and the nested
 * AttackPowerRate carry their own element count in the stream, so readers size arrays from the
 * data instead of from a constant.
 */
using System;
using UnityEngine;

/// <summary>
/// Describes one effect placement: which effect plays, the node it attaches to, a start and end
/// frame window, position offsets, rotation, scale, speed, a force type and fade, plus five flags
/// held as raw bytes rather than bools.
/// </summary>
[Serializable]
public class EffectPlayData : IdRecord {
	public int	eff_id;
	public BTL_NODE		eff_node;
	public BTL_NODE_TYPE eff_node_type;
	/// <summary>
	/// Frames are 16-bit, so only values from -32768 to 32767 can be stored here and in
	/// eff_end_frame.
	/// </summary>
	public short	eff_start_frame;
	public short	eff_end_frame;
	public float	off_x;
	public float	off_y;
	public float	off_z;
	public float	global_z;

	public float	rx;
	public float	ry;
	public float	rz;
	public float	sx;
	public float	sy;
	public float	sz;
	public float	speed;
	public  BTL_EFF_FORCE_TYPE force;
	public float	fade;
	/// <summary>
	/// Stored as a byte instead of a bool, so any value from 0 to 255 is kept and round-trips
	/// unchanged. The same holds for the four byte fields below.
	/// </summary>
	public byte		no_chara_scale;
	public byte		slow_off;

	public byte		start_play_anim;
	public byte		start_play_anim_reverse;

	public byte		hit_range_scale;
	/// <summary>
	/// Leaves every field at its default. Meant to be followed by TextRead, which supplies the key
	/// and all values.
	/// </summary>
	public EffectPlayData() : base((IdKey)null) { }
	public EffectPlayData(int _id,int _eff_id,BTL_NODE _eff_node,BTL_NODE_TYPE _eff_node_type,short _eff_start_frame,short _eff_end_frame,float _off_x,float _off_y,float _off_z,float _global_z,float _rx,float _ry,float _rz,float _sx,float _sy,float _sz,float _speed,BTL_EFF_FORCE_TYPE _force,float _fade,byte _no_chara_scale,byte _slow_off,byte _start_play_anim,byte _start_play_anim_reverse,byte _hit_range_scale) : base(new IdKey(_id)) {
		eff_id = _eff_id;
		eff_node = _eff_node;
		eff_node_type = _eff_node_type;
		eff_start_frame = _eff_start_frame;
		eff_end_frame = _eff_end_frame;
		off_x = _off_x;
		off_y = _off_y;
		off_z = _off_z;
		global_z = _global_z;
		rx = _rx;
		ry = _ry;
		rz = _rz;
		sx = _sx;
		sy = _sy;
		sz = _sz;
		speed = _speed;
		force = _force;
		fade = _fade;
		no_chara_scale = _no_chara_scale;
		slow_off = _slow_off;
		start_play_anim = _start_play_anim;
		start_play_anim_reverse = _start_play_anim_reverse;
		hit_range_scale = _hit_range_scale;
	}
	
	/// <summary>
	/// The stream layout after the base part is: int32 eff_id, two sbyte enums, two int16 frames,
	/// eleven floats from off_x through speed, a byte force, float fade, then the five byte flags.
	/// TextRead must consume exactly this sequence.
	/// </summary>
	public override void TextWrite (TextWriter tw) {
		base.TextWrite (tw);
		
		tw.WriteInt32( eff_id );
		// Both node enums are narrowed to sbyte, so only underlying values from -128 to 127
		// survive the round trip. In the default unchecked context a value of 200 is written as
		// -56 and reads back as -56.
		tw.WriteSByte( (sbyte)eff_node );
		tw.WriteSByte( (sbyte)eff_node_type );
		tw.WriteInt16( eff_start_frame );
		tw.WriteInt16( eff_end_frame );
		tw.WriteFloat( off_x );
		tw.WriteFloat( off_y );
		tw.WriteFloat( off_z );
		tw.WriteFloat( global_z );
		tw.WriteFloat( rx );
		tw.WriteFloat( ry );
		tw.WriteFloat( rz );
		tw.WriteFloat( sx );
		tw.WriteFloat( sy );
		tw.WriteFloat( sz );
		tw.WriteFloat( speed );
		// The force enum is written as an unsigned byte, unlike the node enums, so its usable
		// range is 0 to 255.
		tw.WriteByte( (byte)force );
		tw.WriteFloat( fade );
		tw.WriteByte( no_chara_scale );
		tw.WriteByte( slow_off );
		tw.WriteByte( start_play_anim );
		tw.WriteByte( start_play_anim_reverse );
		tw.WriteByte( hit_range_scale );
	}
	
	/// <summary>
	/// Mirrors TextWrite field for field. Reading the wrong width anywhere shifts every later field
	/// and every record after it in the same stream.
	/// </summary>
	public override void TextRead (TextReader tr) {
		base.TextRead (tr);
		
		eff_id = tr.ReadInt32();
		eff_node = (BTL_NODE)tr.ReadSByte();
		eff_node_type = (BTL_NODE_TYPE)tr.ReadSByte();
		eff_start_frame = (short)tr.ReadInt16();
		eff_end_frame = (short)tr.ReadInt16();
		off_x = tr.ReadFloat();
		off_y = tr.ReadFloat();
		off_z = tr.ReadFloat();
		global_z = tr.ReadFloat();
		rx = tr.ReadFloat();
		ry = tr.ReadFloat();
		rz = tr.ReadFloat();
		sx = tr.ReadFloat();
		sy = tr.ReadFloat();
		sz = tr.ReadFloat();
		speed = tr.ReadFloat();
		force = (BTL_EFF_FORCE_TYPE)tr.ReadByte();
		fade = tr.ReadFloat();
		no_chara_scale = (byte)tr.ReadByte();
		slow_off = (byte)tr.ReadByte();
		start_play_anim = (byte)tr.ReadByte();
		start_play_anim_reverse = (byte)tr.ReadByte();
		hit_range_scale = (byte)tr.ReadByte();
	}
}

/// <summary>
/// Holds one battle camera setup: camera and target types, framing sizes with limits, distance and
/// box dimensions, field of view, Euler angles, position, offsets, timing, a follow-on camera, an
/// off type, a list of camera motion ids and several integer flags. Copy can overwrite one instance
/// from another.
/// </summary>
[Serializable]
public class BtlCameraData : IdRecord {
	
	public  BTL_CAMERA_TYPE type;
	public  CAMERA_TARGET_TYPE target_type;
	public float rate;
	public float size;
	public float min_size;
	public float max_size;
	public float dist;
	public float height;
	public float width;
	public float depth;
	public float fovy_deg;
	public float angle_x;
	public float angle_y;
	public float angle_z;
	
	public float pos_x;
	public float pos_y;
	public float pos_z;
	public float offset_height;
	public float offset_width;
	public int time;
	/// <summary>
	/// Kept as a plain int next to time. Nothing in this class derives one from the other.
	/// </summary>
	public int end_minus_time;						
	public BTL_CAMERA next_id;
	public CAMERA_OFF_TYPE off_type;
	/// <summary>
	/// Serialized with a leading element count, so its length may vary from record to record.
	/// </summary>
	public BTL_CAM_MOT_ID[] cam_mot_id;
	public int head_2d;
	public int kosi_2d;
	public float shift_lim_top;
	public float shift_lim_bottom;
	public int lock_flag;
	public int update_min_max_size;
	
	public	BtlCameraData () : base( (IdKey)null ) { }
	public	BtlCameraData (
		int		_id,
		BTL_CAMERA_TYPE _type,
		CAMERA_TARGET_TYPE _target_type,
		float _rate,
		float _size,
		float _min_size,
		float _max_size,
		float _dist,
		float _height,
		float _width,
		float _depth,
		float _fovy_deg,
		float _angle_x,
		float _angle_y,
		float _angle_z,
		float _pos_x,
		float _pos_y,
		float _pos_z,
		float _offset_height,
		float _offset_width,
		int _time,
		int _end_minus_time,
		BTL_CAMERA _next_id,
		CAMERA_OFF_TYPE _off_type,
		BTL_CAM_MOT_ID[] _cam_mot_id,
		int		_head_2d,
		int		_kosi_2d,
		float _shift_lim_top,
		float _shift_lim_bottom,
		int _lock_flag,
		int _update_min_max_size
	) : base( new IdKey(_id) ) {
		type  = _type;
		target_type = _target_type;
		rate  = _rate;
		size = _size;
		min_size = _min_size;
		max_size = _max_size;
		dist = _dist;
		height  = _height;
		width = _width;
		depth = _depth;
		fovy_deg = _fovy_deg;
		angle_x = _angle_x;
		angle_y = _angle_y;
		angle_z = _angle_z;
		pos_x = _pos_x;
		pos_y = _pos_y;
		pos_z = _pos_z;
		offset_height = _offset_height;
		offset_width = _offset_width;
		time = _time;
		end_minus_time = _end_minus_time;
		next_id = _next_id;
		off_type = _off_type;
		// The caller's array is stored by reference, so later changes to that array show up in
		// this record.
		cam_mot_id = _cam_mot_id;
		head_2d = _head_2d;
		kosi_2d = _kosi_2d;
		shift_lim_top = _shift_lim_top;
		shift_lim_bottom = _shift_lim_bottom;
		lock_flag = _lock_flag;
		update_min_max_size = _update_min_max_size;
	}
	/////////////////////////////////////////
	public void Copy( BtlCameraData camera ){
		this.key = new IdKey( camera.key.id );
		this.type = camera.type;
		target_type = camera.target_type;
		rate = camera.rate;
		size = camera.size;
		min_size = camera.min_size;
		max_size = camera.max_size;
		dist = camera.dist;
		height = camera.height;
		width = camera.width;
		depth = camera.depth;
		fovy_deg = camera.fovy_deg;
		angle_x = camera.angle_x;
		angle_y = camera.angle_y;
		angle_z = camera.angle_z;
		pos_x = camera.pos_x;
		pos_y = camera.pos_y;
		pos_z = camera.pos_z;
		offset_height = camera.offset_height;
		offset_width = camera.offset_width;
		time = camera.time;
		end_minus_time= camera.end_minus_time;
		next_id = camera.next_id;
		off_type = camera.off_type;
		cam_mot_id = camera.cam_mot_id;
		head_2d = camera.head_2d;
		kosi_2d = camera.kosi_2d;
		shift_lim_top = camera.shift_lim_top;
		shift_lim_bottom = camera.shift_lim_bottom;
		lock_flag = camera.lock_flag;
		update_min_max_size = camera.update_min_max_size;
	}
	////////////////////////////////////////////
	public override void TextWrite (TextWriter tw) {
		base.TextWrite (tw);
		
		// type, target_type and next_id are narrowed to sbyte (range -128 to 127), while off_type
		// and the motion ids use the full int32.
		tw.WriteSByte ((sbyte)this.type);
		tw.WriteSByte ((sbyte)this.target_type);
		tw.WriteFloat (this.rate);
		tw.WriteFloat (this.size);
		tw.WriteFloat (this.min_size);
		tw.WriteFloat (this.max_size);
		tw.WriteFloat (this.dist);
		tw.WriteFloat (this.height);
		tw.WriteFloat (this.width);
		tw.WriteFloat (this.depth);
		tw.WriteFloat (this.fovy_deg);
		tw.WriteFloat (this.angle_x);
		tw.WriteFloat (this.angle_y);
		tw.WriteFloat (this.angle_z);
		tw.WriteFloat (this.pos_x);
		tw.WriteFloat (this.pos_y);
		tw.WriteFloat (this.pos_z);
		tw.WriteFloat (this.offset_height);
		tw.WriteFloat (this.offset_width);
		tw.WriteInt32 (this.time);
		tw.WriteInt32 (this.end_minus_time);
		tw.WriteSByte ((sbyte)this.next_id);
		tw.WriteInt32 ((int)this.off_type);
		// The count goes first so the reader can allocate the array before its elements. An empty
		// array writes just a count of 0. The array must be non-null, because its Length is read
		// here.
		tw.WriteInt32 (this.cam_mot_id.Length);
		for (int i = 0; i < this.cam_mot_id.Length; i++) {
			tw.WriteInt32 ((int)this.cam_mot_id[i]);
		}
		tw.WriteInt32 (this.head_2d);
		tw.WriteInt32 (this.kosi_2d);
		tw.WriteFloat (this.shift_lim_top);
		tw.WriteFloat (this.shift_lim_bottom);
		tw.WriteInt32 (this.lock_flag);
		tw.WriteInt32 (update_min_max_size);
		
	}	

	//////////////////////////////////////
	public override void TextRead (TextReader tr) {
		base.TextRead (tr);
		
		int length;
		this.type = (BTL_CAMERA_TYPE) tr.ReadSByte ();
		this.target_type = (CAMERA_TARGET_TYPE) tr.ReadSByte ();
		this.rate = tr.ReadFloat ();
		this.size = tr.ReadFloat ();
		this.min_size = tr.ReadFloat ();
		this.max_size = tr.ReadFloat ();
		this.dist = tr.ReadFloat ();
		this.height = tr.ReadFloat ();
		this.width = tr.ReadFloat ();
		this.depth = tr.ReadFloat ();
		this.fovy_deg = tr.ReadFloat ();
		this.angle_x = tr.ReadFloat ();
		this.angle_y = tr.ReadFloat ();
		this.angle_z = tr.ReadFloat ();
		this.pos_x = tr.ReadFloat ();
		this.pos_y = tr.ReadFloat ();
		this.pos_z = tr.ReadFloat ();
		this.offset_height = tr.ReadFloat ();
		this.offset_width = tr.ReadFloat ();
		this.time = tr.ReadInt32 ();
		this.end_minus_time = tr.ReadInt32 ();
		this.next_id = (BTL_CAMERA)tr.ReadSByte ();
		this.off_type = (CAMERA_OFF_TYPE)tr.ReadInt32 ();
		// The count comes from the stream. Zero gives an empty array, and a negative count makes
		// the array allocation throw.
		length = tr.ReadInt32 ();
		// A new array is always allocated, so any array held before the read is dropped, including
		// one shared through Copy.
		this.cam_mot_id = new BTL_CAM_MOT_ID[length];
		for (int i = 0; i < length; i++) {
			this.cam_mot_id[i] = (BTL_CAM_MOT_ID)tr.ReadInt32 ();
		}
		this.head_2d  = tr.ReadInt32();
		this.kosi_2d  = tr.ReadInt32();
		this.shift_lim_top = tr.ReadFloat ();
		this.shift_lim_bottom = tr.ReadFloat ();
		this.lock_flag = tr.ReadInt32 ();
		this.update_min_max_size = tr.ReadInt32 ();
		
	}

}

/// <summary>
/// Holds a hero's display and battle-related values: unit type as a raw int, model name and scale,
/// an awakened-model flag, right and left weapon model ids, a battle icon name, a level-up shout
/// id, a character id, a fighting value, two poster acquisition method ints and a change-date
/// string.
/// </summary>
[Serializable]
public class ClHeroData : IdRecord {
	public int unit_type;					// UNIT_TYPE
	public string mdl_name;				// MODEL_NAME
	public float scale;
	
	public bool awaken_mdl_flag;
	public string buki_r_mdl_id;
	public string buki_l_mdl_id;
	public string ui_btl_icon;				
	public int uid_hero_levelup_shout;
	public int character_id;
	public float fighting;
	public int poster_get_method1;
	public int poster_get_method2;
	/// <summary>
	/// Kept and serialized as an unparsed string. No date conversion happens in this class.
	/// </summary>
	public string poster_get_method_change_date;

	public ClHeroData() : base( (IdKey)null ) { }
	public ClHeroData(
		int			_id,
		int			_unit_type,
		string		_mdl_name,
		float		_scale,
		int			_awaken_mdl_flag,
		string		_buki_r_mdl_id,
		string		_buki_l_mdl_id,
		string		_ui_btl_icon,
		int			_uid_hero_levelup_shout,
		int			_character_id,
		float		_fighting,
		int			_poster_get_method1,
		int			_poster_get_method2,
		string		_poster_get_method_change_date
	) : base( new IdKey(_id) ) {
		unit_type				= _unit_type;
		mdl_name				= _mdl_name;
		scale					= _scale;
		// Only positive inputs become true here. With -1 this constructor yields false, yet an int
		// -1 read through TextRead yields true, because Convert.ToBoolean treats any non-zero
		// value as true.
		awaken_mdl_flag			= ( 0 < _awaken_mdl_flag );
		buki_r_mdl_id			= _buki_r_mdl_id;
		buki_l_mdl_id			= _buki_l_mdl_id;
		ui_btl_icon				= _ui_btl_icon;
		uid_hero_levelup_shout	= _uid_hero_levelup_shout;
		character_id			= _character_id;
		fighting				= _fighting;
		poster_get_method1		= _poster_get_method1;
		poster_get_method2		= _poster_get_method2;
		poster_get_method_change_date = _poster_get_method_change_date;
	}
	
	public override void TextWrite (TextWriter tw) {
		base.TextWrite (tw);
		
		tw.WriteInt32 ( this.unit_type );
		tw.WriteString ( this.mdl_name );
		tw.WriteFloat ( this.scale );
		// Convert.ToInt32 on a bool writes 1 for true and 0 for false, so a record written by this
		// method always reads back to the same flag.
		tw.WriteInt32 ( Convert.ToInt32(this.awaken_mdl_flag) );
		tw.WriteString ( this.buki_r_mdl_id );
		tw.WriteString ( this.buki_l_mdl_id );
		tw.WriteString ( this.ui_btl_icon );
		tw.WriteInt32 ( this.uid_hero_levelup_shout );
		tw.WriteInt32 ( this.character_id );
		tw.WriteFloat ( this.fighting );
		tw.WriteInt32 ( this.poster_get_method1 );
		tw.WriteInt32 ( this.poster_get_method2 );
		tw.WriteString ( this.poster_get_method_change_date );
	}
	public override void TextRead (TextReader tr) {
		base.TextRead (tr);
		
		this.unit_type = tr.ReadInt32 ();
		this.mdl_name = tr.ReadString ();
		this.scale = tr.ReadFloat ();
		this.awaken_mdl_flag = System.Convert.ToBoolean( tr.ReadInt32 () );
		this.buki_r_mdl_id = tr.ReadString ();
		this.buki_l_mdl_id = tr.ReadString ();
		this.ui_btl_icon = tr.ReadString ();
		this.uid_hero_levelup_shout = tr.ReadInt32 ();
		this.character_id = tr.ReadInt32 ();
		this.fighting = tr.ReadFloat ();
		this.poster_get_method1 = tr.ReadInt32 ();
		this.poster_get_method2 = tr.ReadInt32 ();
		this.poster_get_method_change_date = tr.ReadString ();
	}
}

/// <summary>
/// Holds damage multipliers: one per unit type in unit_type_rate, plus one for ship objects and one
/// for monsters. It derives from BinaryData, not a keyed record, so its TextWrite and TextRead
/// handle only these three fields and call no base method.
/// </summary>
[Serializable]
public class AttackPowerRate : BinaryData {
	public float[]	unit_type_rate;
	public float	ship_obj_rate;
	public float	monster_rate;
	
	public AttackPowerRate() {
		// Allocates ten slots, all 0.0 until Init sets them or TextRead replaces the array.
		unit_type_rate = new float[ 10 ];
	}
	/// <summary>
	/// Takes the caller's array by reference and does not check its length. It may differ from the
	/// ten slots the default constructor makes.
	/// </summary>
	public AttackPowerRate( float[] _unit_type_rate, float _ship_obj_rate, float _monster_rate ) {
		unit_type_rate	= _unit_type_rate;
		ship_obj_rate	= _ship_obj_rate;
		monster_rate	= _monster_rate;
	}
	
	/// <summary>
	/// Resets every multiplier to 1.0. The loop follows the array's actual length, so an array of
	/// any size is fully reset. The array must already exist.
	/// </summary>
	public void Init () {
		for ( int i = 0; i < unit_type_rate.Length; ++i ) {
			unit_type_rate[ i ] = 1.0f;
		}
		ship_obj_rate	= 1.0f;
		monster_rate	= 1.0f;
	}
	
	public override void TextWrite (TextWriter tw) {
		// The count precedes the values, so the reader uses the stored length. A record written
		// with 12 entries reads back with 12, not 10.
		tw.WriteInt32 ( this.unit_type_rate.Length );
		for ( int i = 0; i < this.unit_type_rate.Length; ++i ) {
			tw.WriteFloat ( this.unit_type_rate[ i ] );
		}
		tw.WriteFloat ( this.ship_obj_rate );
		tw.WriteFloat ( this.monster_rate );
	}
	public override void TextRead (TextReader tr) {
		int typeCount = tr.ReadInt32 ();
		// Replaces the array allocated by the default constructor with one sized to the stored
		// count.
		this.unit_type_rate = new float[ typeCount ];
		for ( int i = 0; i < typeCount; ++i ) {
			this.unit_type_rate[ i ] = tr.ReadFloat ();
		}
		this.ship_obj_rate = tr.ReadFloat ();
		this.monster_rate = tr.ReadFloat ();
	}
}

/// <summary>
/// Describes a unit type: targeting, movement, attack and search modes, collision and jump sizes, a
/// nested AttackPowerRate, ship-return behaviour, an AI stop mode, death and hit sounds, UI offsets
/// and icons, its motion list and a gacha banner transform with a frame number.
/// </summary>
[Serializable]
public class ClUnitTypeData : IdRecord {
	public  UNIT_TYPE unit_type;
	public float offset_y;
	public string motion_set;
	public BTL_TGT_TYPE tgt;
	public bool tgt_any;

	public BTL_MOVE_TYPE move_type;
	  
	public ATK_TYPE	atk_type;

	public OBJ_FIND_TYPE find_type;
	public bool ocean_atk;
	public bool do_counter;
	public bool cannoneer;

	public float col_radius;
	public float radius;
	public float height;
	/// <summary>
	/// Must be non-null before TextWrite, which calls into it directly to write its part of the
	/// stream.
	/// </summary>
	public  AttackPowerRate attack_power;
	
	public float jump_r;
	public float jump_v;
	public float jump_ship_vy;
	
	public float yure_pow;
	public int attack_id;					// SKILL_ID
	public  SEARCH_TYPE search_type;
	public ATK_RANGE_TYPE atk_range_type;
	public  DEF_RANGE_TYPE def_range_type;
	////////////////////////////////////////////		
	public  RETURN_SHIP_TYPE return_type_my_ship_ok;
	public  RETURN_SHIP_TYPE return_type_owner_ship_ok;
	public  RETURN_SHIP_TYPE return_type_both_ship_ng;

	public UNIT_AI_STOP unit_ai_stop;
	////////////////////////////////////////////
	public  int dead_eff;

	// se
	public string player_dead_se;
	public string dead_se;
	public string hit_se;
	
	// gui
	public float hp_pos_y;	
	public float hp_disp_time;
	public float tgt_cursor_pos_y;
	public float dmg_y;
	public int shadow_size;	
	public string icon_name;
	public string ornament_name;
	
	public BTL_MOTION[] motion_list;
	
	/// <summary>
	/// Each banner vector is serialized as three separate floats in x, y, z order. The rotation and
	/// scale vectors follow the same pattern.
	/// </summary>
	public  Vector3 gacha_banner_pos;
	public  Vector3 gacha_banner_rot;
	public  Vector3 gacha_banner_scale;	
	public  int gacha_banner_frame;
	
	public ClUnitTypeData() : base( (IdKey)null ) { }
	/// <summary>
	/// The five int flag parameters become bools by testing 0 &lt; value, so zero and negative
	/// inputs give false.
	/// </summary>
	public ClUnitTypeData(
		int			_id,
		UNIT_TYPE		_unit_type,
		float		_offset_y,
		string		_motion_set,
		BTL_TGT_TYPE		_tgt,
		int			_tgt_any,
		BTL_MOVE_TYPE		_move_type,
		ATK_TYPE	_atk_type,
		OBJ_FIND_TYPE	_find_type,
		int			_ocean_atk,
		int			_do_counter,
		int			_cannoneer,
		float		_col_radius,
		float		_radius,
		float		_height,
		AttackPowerRate	_attack_power,
		float		_jump_r,
		float		_jump_v,
		float		_jump_ship_vy,
		float		_yure_pow,
		int			_attack_id,
		SEARCH_TYPE	_search_type,
		ATK_RANGE_TYPE	_atk_range_type,
		DEF_RANGE_TYPE	_def_range_type,
		RETURN_SHIP_TYPE	_return_type_my_ship_ok,
		RETURN_SHIP_TYPE	_return_type_owner_ship_ok,
		RETURN_SHIP_TYPE	_return_type_both_ship_ng,
		UNIT_AI_STOP		_unit_ai_stop,
		int			_dead_eff,
		string		_player_dead_se,
		string		_dead_se,
		string		_hit_se,
		float		_hp_pos_y,
		float		_hp_disp_time,
		float		_tgt_cursor_pos_y,
		float		_dmg_y,
		int			_shadow_size,
		string		_icon_name,
		string		_ornament_name,
		BTL_MOTION[]	_motion_list,
		Vector3		_gb_pos,
		Vector3		_gb_rot,
		Vector3		_gb_scale,
		int			_gb_anim_frame
	) : base( new IdKey(_id) ) {
		unit_type			= _unit_type;
		offset_y			= _offset_y;
		motion_set			= _motion_set;
		tgt					= _tgt;
		tgt_any				= ( 0 < _tgt_any );
		move_type			= _move_type;
		atk_type			= _atk_type;
		find_type			= _find_type;
		ocean_atk			= ( 0 < _ocean_atk );
		do_counter			= ( 0 < _do_counter );
		cannoneer			= ( 0 < _cannoneer );
		col_radius			= _col_radius;
		radius				= _radius;
		height				= _height;
		attack_power		= _attack_power;
		jump_r				= _jump_r;
		jump_v				= _jump_v;
		jump_ship_vy		= _jump_ship_vy;
		yure_pow			= _yure_pow;
		attack_id			= _attack_id;
		search_type			= _search_type;
		atk_range_type		= _atk_range_type;
		def_range_type		= _def_range_type;
		return_type_my_ship_ok		= _return_type_my_ship_ok;
		return_type_owner_ship_ok	= _return_type_owner_ship_ok;
		return_type_both_ship_ng	= _return_type_both_ship_ng;
		unit_ai_stop				= _unit_ai_stop;
		dead_eff					= _dead_eff;
		player_dead_se				= _player_dead_se;
		dead_se						= _dead_se;
		hit_se						= _hit_se;
		hp_pos_y					= _hp_pos_y;
		hp_disp_time				= _hp_disp_time;
		tgt_cursor_pos_y			= _tgt_cursor_pos_y;
		dmg_y						= _dmg_y;
		shadow_size					= _shadow_size;
		icon_name					= _icon_name;
		ornament_name				= _ornament_name;
		motion_list					= _motion_list;
		gacha_banner_pos			= _gb_pos;
		gacha_banner_rot			= _gb_rot;
		gacha_banner_scale			= _gb_scale;
		gacha_banner_frame			= _gb_anim_frame;
	}
	
	public override void TextWrite (TextWriter tw) {
		base.TextWrite (tw);
		
		tw.WriteInt32 ( (int)this.unit_type );
		tw.WriteFloat ( this.offset_y );
		tw.WriteString ( this.motion_set );
		tw.WriteInt32 ( (int)this.tgt );
		tw.WriteInt32 ( Convert.ToInt32( this.tgt_any ) );
		tw.WriteInt32 ( (int)this.move_type );
		tw.WriteInt32 ( (int)this.atk_type );
		tw.WriteInt32 ( (int)this.find_type );
		tw.WriteInt32 ( Convert.ToInt32( this.ocean_atk ) );
		tw.WriteInt32 ( Convert.ToInt32( this.do_counter ) );
		tw.WriteInt32 ( Convert.ToInt32( this.cannoneer ) );
		tw.WriteFloat ( this.col_radius );
		tw.WriteFloat ( this.radius );
		tw.WriteFloat ( this.height );
		// The nested rates are written inline between height and jump_r, with their own element
		// count and no separator. TextRead must call AttackPowerRate.TextRead at exactly this
		// point.
		this.attack_power.TextWrite ( tw );
		tw.WriteFloat ( this.jump_r );
		tw.WriteFloat ( this.jump_v );
		tw.WriteFloat ( this.jump_ship_vy );
		tw.WriteFloat ( this.yure_pow );
		tw.WriteInt32 ( this.attack_id );
		tw.WriteInt32 ( (int)this.search_type );
		tw.WriteInt32 ( (int)this.atk_range_type );
		tw.WriteInt32 ( (int)this.def_range_type );
		tw.WriteInt32 ( (int)this.return_type_my_ship_ok );
		tw.WriteInt32 ( (int)this.return_type_owner_ship_ok );
		tw.WriteInt32 ( (int)this.return_type_both_ship_ng );
		tw.WriteInt32 ( (int)this.unit_ai_stop );
		tw.WriteInt32 ( this.dead_eff );
		tw.WriteString ( this.player_dead_se );
		tw.WriteString ( this.dead_se );
		tw.WriteString ( this.hit_se );
		tw.WriteFloat ( this.hp_pos_y );
		tw.WriteFloat ( this.hp_disp_time );
		tw.WriteFloat ( this.tgt_cursor_pos_y );
		tw.WriteFloat ( this.dmg_y );
		tw.WriteInt32 ( this.shadow_size );
		tw.WriteString ( this.icon_name );
		tw.WriteString ( this.ornament_name );
		
		//BTL_MOTION[]
		tw.WriteInt32 ( this.motion_list.Length );
		for ( int i = 0; i < this.motion_list.Length; ++i ) {
			tw.WriteInt32 ( (int)this.motion_list[ i ] );
		}
		//Vector3 gb_pos
		tw.WriteFloat ( this.gacha_banner_pos.x );
		tw.WriteFloat ( this.gacha_banner_pos.y );
		tw.WriteFloat ( this.gacha_banner_pos.z );
		tw.WriteFloat ( this.gacha_banner_rot.x );
		tw.WriteFloat ( this.gacha_banner_rot.y );
		tw.WriteFloat ( this.gacha_banner_rot.z );
		tw.WriteFloat ( this.gacha_banner_scale.x );
		tw.WriteFloat ( this.gacha_banner_scale.y );
		tw.WriteFloat ( this.gacha_banner_scale.z );
		tw.WriteInt32 ( this.gacha_banner_frame );
	}
	public override void TextRead (TextReader tr) {
		int length;
		
		base.TextRead (tr);
		
		this.unit_type = (UNIT_TYPE)tr.ReadInt32 ();
		this.offset_y = tr.ReadFloat ();
		this.motion_set = tr.ReadString ();
		this.tgt = (BTL_TGT_TYPE)tr.ReadInt32 ();
		this.tgt_any = Convert.ToBoolean ( tr.ReadInt32 () );
		this.move_type = (BTL_MOVE_TYPE)tr.ReadInt32 ();
		this.atk_type = (ATK_TYPE)tr.ReadInt32 ();
		this.find_type = (OBJ_FIND_TYPE)tr.ReadInt32 ();
		this.ocean_atk = Convert.ToBoolean ( tr.ReadInt32 () );
		this.do_counter = Convert.ToBoolean ( tr.ReadInt32 () );
		this.cannoneer = Convert.ToBoolean ( tr.ReadInt32 () );
		this.col_radius = tr.ReadFloat ();
		this.radius = tr.ReadFloat ();
		this.height = tr.ReadFloat ();
		// A fresh instance is created first because TextRead is an instance method. Its default
		// ten-slot array is then replaced by one sized from the stream.
		this.attack_power = new AttackPowerRate();
		this.attack_power.TextRead ( tr );
		this.jump_r = tr.ReadFloat ();
		this.jump_v = tr.ReadFloat ();
		this.jump_ship_vy = tr.ReadFloat ();
		this.yure_pow = tr.ReadFloat ();
		this.attack_id = tr.ReadInt32 ();
		this.search_type = (SEARCH_TYPE)tr.ReadInt32 ();
		this.atk_range_type = (ATK_RANGE_TYPE)tr.ReadInt32 ();
		this.def_range_type = (DEF_RANGE_TYPE)tr.ReadInt32 ();
		this.return_type_my_ship_ok = (RETURN_SHIP_TYPE)tr.ReadInt32 ();
		this.return_type_owner_ship_ok = (RETURN_SHIP_TYPE)tr.ReadInt32 ();
		this.return_type_both_ship_ng = (RETURN_SHIP_TYPE)tr.ReadInt32 ();
		this.unit_ai_stop = (UNIT_AI_STOP)tr.ReadInt32 ();
		this.dead_eff = tr.ReadInt32 ();
		this.player_dead_se = tr.ReadString ();
		this.dead_se = tr.ReadString ();
		this.hit_se = tr.ReadString ();
		this.hp_pos_y = tr.ReadFloat ();
		this.hp_disp_time = tr.ReadFloat ();
		this.tgt_cursor_pos_y = tr.ReadFloat ();
		this.dmg_y = tr.ReadFloat ();
		this.shadow_size = tr.ReadInt32 ();
		this.icon_name = tr.ReadString ();
		this.ornament_name = tr.ReadString ();
		
		//BTL_MOTION[]
		length = tr.ReadInt32 ();
		this.motion_list = new BTL_MOTION[ length ];
		for ( int i = 0; i < length; ++i ) {
			this.motion_list[ i ] = (BTL_MOTION)tr.ReadInt32 ();
		}
		
		//Vector3 gb_pos
		Vector3 gb_pos = Vector3.zero;
		gb_pos.x = tr.ReadFloat ();
		gb_pos.y = tr.ReadFloat ();
		gb_pos.z = tr.ReadFloat ();
		this.gacha_banner_pos = gb_pos;
		
		Vector3 gb_rot = Vector3.zero;
		gb_rot.x = tr.ReadFloat ();
		gb_rot.y = tr.ReadFloat ();
		gb_rot.z = tr.ReadFloat ();
		this.gacha_banner_rot = gb_rot;
		
		Vector3 gb_scale = Vector3.zero;
		gb_scale.x = tr.ReadFloat ();
		gb_scale.y = tr.ReadFloat ();
		gb_scale.z = tr.ReadFloat ();
		this.gacha_banner_scale = gb_scale;
		
		this.gacha_banner_frame = tr.ReadInt32 ();
	}
}

/// <summary>
/// Pairs a record id with two model id strings, at_mdl_id and df_mdl_id, serialized in that order
/// after the base part.
/// </summary>
[Serializable]
public class ClCrewData : IdRecord {
	
	public string at_mdl_id;
	public string df_mdl_id;
	
	public ClCrewData() : base( (IdKey)null ) { }
	public ClCrewData(
		int		_id,
		string	_at_mdl_id,
		string	_df_mdl_id
	) : base( new IdKey(_id) ) {
		at_mdl_id		= _at_mdl_id;
		df_mdl_id		= _df_mdl_id;
	}
	
	public override void TextWrite (TextWriter tw) {
		base.TextWrite (tw);
		
		tw.WriteString ( this.at_mdl_id );
		tw.WriteString ( this.df_mdl_id );
	}
	public override void TextRead (TextReader tr) {
		base.TextRead (tr);
		
		this.at_mdl_id = tr.ReadString ();
		this.df_mdl_id = tr.ReadString ();
	}
}

/// <summary>
/// Holds a ship cannon entry: a code name, a UI icon, an attack (skill) id, a def_atk_on value with
/// its target type, and a text id.
/// </summary>
[Serializable]
public class ClShipCannonData : IdRecord {

	public string code_name;
	
	public string ui_icon;
	public int attack_id;					// SKILL_ID
	
	/// <summary>
	/// Kept as a raw int rather than converted to bool, so any stored value is preserved exactly
	/// through TextWrite and TextRead.
	/// </summary>
	public int def_atk_on;
	public  BTL_TGT_TYPE def_tgt_type;
	
	public int text_uid;
	
	public ClShipCannonData() : base( (IdKey)null ) { }
	public ClShipCannonData(
		int _id,
		string _code_name,
		string _ui_icon,
		int _attack_id,
		int _def_atk_on,
		BTL_TGT_TYPE _def_tgt_type,
		int _text_uid
	) : base( new IdKey(_id) ) {
		code_name	= _code_name;
		ui_icon		= _ui_icon;
		attack_id	= _attack_id;
		
		def_atk_on		= _def_atk_on;
		def_tgt_type	= _def_tgt_type;
		
		text_uid	= _text_uid;
	}
	
	public override void TextWrite (TextWriter tw) {
		base.TextWrite (tw);
		
		tw.WriteString ( this.code_name );
		tw.WriteString ( this.ui_icon );
		tw.WriteInt32 ( this.attack_id );
		tw.WriteInt32 ( this.def_atk_on );
		tw.WriteInt32 ( (int)this.def_tgt_type );
		tw.WriteInt32 ( this.text_uid );
	}
	public override void TextRead (TextReader tr) {
		base.TextRead (tr);
		
		this.code_name = tr.ReadString ();
		this.ui_icon = tr.ReadString ();
		this.attack_id = tr.ReadInt32 ();
		this.def_atk_on = tr.ReadInt32 ();
		this.def_tgt_type = (BTL_TGT_TYPE)tr.ReadInt32 ();
		this.text_uid = tr.ReadInt32 ();
	}
}

/// <summary>
/// Holds per-level cannon data. It is keyed by a LevelKey built from both an id and a level, so one
/// cannon id can have a separate texture name for each level.
/// </summary>
[Serializable]
public class ClShipCannonLevelData : LevelRecord {
	public string texture_name;
	
	/// <summary>
	/// Passes a null LevelKey. TextRead is expected to supply the key and texture_name afterwards.
	/// </summary>
	public ClShipCannonLevelData() : base( (LevelKey)null ) { }
	public ClShipCannonLevelData(
		int _id,
		int _level,
		string _texture_name
	) : base( new LevelKey(_id,_level) ) {
		texture_name	= _texture_name;
	}
	
	public override void TextWrite (TextWriter tw) {
		base.TextWrite (tw);
		
		tw.WriteString ( this.texture_name );
	}
	/// <summary>
	/// Reads only texture_name after the base part, matching TextWrite, which writes nothing else.
	/// </summary>
	public override void TextRead (TextReader tr) {
		base.TextRead (tr);
		
		this.texture_name = tr.ReadString ();
	}
}
