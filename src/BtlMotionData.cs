/*
 * Holds one battle motion's settings under an integer key, either set from table values through
 * the constructor or restored from a stream. TextWrite emits the base record and then every field
 * in one fixed order, and TextRead consumes that same order, so the two must change together when
 * a field is added, removed or moved.
 */
using System.IO;



[System.Serializable]
public class BtlMotionData : IdRecord
{
	/// <summary>
	/// Passes a null key to the base; every field keeps its default until it is assigned or read by
	/// TextRead.
	/// </summary>
	public BtlMotionData()
		: base( null )
	{}
	
	public BtlMotionData( int _id
			, BTL_MOT_PRIO		_prio
			, int		_mot_lock
			, int		_move_lock
			, int		_ang_lock
			, int		_muteki
			, int		_weapon_off
			, float		_scale
			, MOTION_ATTACK_TYPE	_motion_atk_type
			, string	_name
			, BTL_MOTION			_next_motion_id
			, HERO_VOICE_ID			_voice_id
	  )
	  : base( new IdKey(_id) )
	{
		prio						= _prio;
		mot_lock					= _mot_lock;
		move_lock					= _move_lock;
		ang_lock					= _ang_lock;
		muteki						= _muteki;
		weapon_off					= _weapon_off;
		scale						= _scale;
		motion_atk_type				= _motion_atk_type;
		name						= _name;
		next_motion_id				= _next_motion_id;
		voice_id					= _voice_id;
	}
	
	
	public BTL_MOT_PRIO	prio;// 行動優先度
	public int		mot_lock;// モーションロック
	public int		move_lock;// 移動なし
	public int		ang_lock;// 方向なし
	public int		muteki;// 無敵
	public int		weapon_off;// 武器消し
	public float	scale;// スケール
	public MOTION_ATTACK_TYPE	motion_atk_type;// 攻撃タイプ定数MOTION_ATTACK_TYPE
	public string	name;// モーション名
	public BTL_MOTION			next_motion_id;
	public HERO_VOICE_ID		voice_id;

	/// <summary>
	/// Enums go out as their int values, so renumbering BTL_MOT_PRIO, MOTION_ATTACK_TYPE,
	/// BTL_MOTION or HERO_VOICE_ID changes what stored data means.
	/// </summary>
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteInt32( (int)prio );
		tw.WriteInt32( mot_lock );
		tw.WriteInt32( move_lock );
		tw.WriteInt32( ang_lock );
		tw.WriteInt32( muteki );
		tw.WriteInt32( weapon_off );
		tw.WriteFloat( scale );
		tw.WriteInt32( (int)motion_atk_type );
		tw.WriteString( name );
		tw.WriteInt32( (int)next_motion_id );
		tw.WriteInt32( (int)voice_id );
	}

	
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		// Casting does not check that the read int names a defined enum member; any int is kept as
		// is.
		prio				= (BTL_MOT_PRIO)tr.ReadInt32();
		mot_lock			= tr.ReadInt32();
		move_lock			= tr.ReadInt32();
		ang_lock			= tr.ReadInt32();
		muteki				= tr.ReadInt32();
		weapon_off			= tr.ReadInt32();
		scale				= tr.ReadFloat();
		motion_atk_type		= (MOTION_ATTACK_TYPE)tr.ReadInt32();
		name				= tr.ReadString();
		next_motion_id		= (BTL_MOTION)tr.ReadInt32();
		voice_id			= (HERO_VOICE_ID)tr.ReadInt32();
	}
}
