/*
 * Defines the hero skill master record and its passive effect entries. SkillPassiveOneData holds a
 * target, a type, a float value and a status change number. ClHeroSkillData holds timing, motion,
 * targeting, camera and passive attack settings, plus a list of passive entries. Both store enums
 * as Int32 and cast them back on TextRead, reading fields in exactly the order TextWrite emits
 * them, so adding or reordering a field means changing both methods and any stored data.
 */
using System.IO;

//======================================================================
// ヒーロースキルデータ
//======================================================================
[System.Serializable]
public class SkillPassiveOneData : BinaryData
{
	public PASSIVE_TGT passive_tgt;
	public PASSIVE_TYPE passive_type;
	public float passive_value;
	public int passive_status_change;
	public SkillPassiveOneData(){}
	public SkillPassiveOneData(PASSIVE_TGT _passive_tgt, 
		PASSIVE_TYPE _passive_type, 
		float _passive_value, 
		int _passive_status_change)
	{
		passive_tgt = _passive_tgt;
		passive_type = _passive_type;
		passive_value = _passive_value;
		passive_status_change = _passive_status_change;
	}

	public override void TextWrite(TextWriter tw)
	{
		// Each entry is four values: two enum ints, a float, then an int, matched in the same
		// order by TextRead.
		tw.WriteInt32((int)passive_tgt);
		tw.WriteInt32((int)passive_type);
		tw.WriteFloat(passive_value);
		tw.WriteInt32(passive_status_change);
	}
	public override void TextRead(TextReader tr)
	{
		passive_tgt = (PASSIVE_TGT)tr.ReadInt32();
		passive_type = (PASSIVE_TYPE)tr.ReadInt32();
		passive_value = tr.ReadFloat();
		passive_status_change = tr.ReadInt32();
	}
};
[System.Serializable]
public class ClHeroSkillData : IdRecord
{
	public BTL_SKILL_TYPE skill_type;
	public float first_wait_time;
	public float interval;
	public BTL_MOTION motion;
	public int need_target;
	public int stop_clear_frame;
	public int stop_clear_damage_frame;
	public int attack_id;
	public int ship_skill_attack_idx;
	public SKILL_AI_TARGET_TYPE ai_target_type;
	public SKILL_ATTACK_RANGE_TYPE skill_range_type;
	public BTL_CAMERA camera_type;
	public SkillPassiveOneData[] passive_data;
	public int psv_atk_id;
	public BTL_MOTION psv_atk_motion;
	public int psv_atk_prob;
	public int psv_ship_weapon_idx;
	public int psv_ship_weapon_prob;
	public int sub_skill_id;
	public HERO_VOICE_ID hero_voice_id;
	/// <summary>
	/// Used before TextRead; the null key is replaced when base.TextRead reads the id.
	/// </summary>
	public ClHeroSkillData() : base((IdKey)null){}
	/// <summary>
	/// Takes a plain int id and wraps it in an IdKey for the base record.
	/// </summary>
	public ClHeroSkillData(int _id, 
		BTL_SKILL_TYPE _skill_type, 
		float _first_wait_time, 
		float _interval, 
		BTL_MOTION _motion, 
		int _need_target, 
		int _stop_clear_frame, 
		int _stop_clear_damage_frame, 
		int _attack_id, 
		int _ship_skill_attack_idx, 
		SKILL_AI_TARGET_TYPE _ai_target_type, 
		SKILL_ATTACK_RANGE_TYPE _skill_range_type, 
		BTL_CAMERA _camera_type, 
		SkillPassiveOneData[] _passive_data, 
		int _psv_atk_id, 
		BTL_MOTION _psv_atk_motion, 
		int _psv_atk_prob, 
		int _psv_ship_weapon_idx, 
		int _psv_ship_weapon_prob, 
		int _sub_skill_id, 
		HERO_VOICE_ID _hero_voice_id)
		: base(new IdKey(_id))
	{
		skill_type = _skill_type;
		first_wait_time = _first_wait_time;
		interval = _interval;
		motion = _motion;
		need_target = _need_target;
		stop_clear_frame = _stop_clear_frame;
		stop_clear_damage_frame = _stop_clear_damage_frame;
		attack_id = _attack_id;
		ship_skill_attack_idx = _ship_skill_attack_idx;
		ai_target_type = _ai_target_type;
		skill_range_type = _skill_range_type;
		camera_type = _camera_type;
		passive_data = _passive_data;
		psv_atk_id = _psv_atk_id;
		psv_atk_motion = _psv_atk_motion;
		psv_atk_prob = _psv_atk_prob;
		psv_ship_weapon_idx = _psv_ship_weapon_idx;
		psv_ship_weapon_prob = _psv_ship_weapon_prob;
		sub_skill_id = _sub_skill_id;
		hero_voice_id = _hero_voice_id;
	}

	public override void TextWrite(TextWriter tw)
	{
		// The base key fields come first, so a reader must call base.TextRead before anything
		// else.
		base.TextWrite(tw);
		tw.WriteInt32((int)skill_type);
		tw.WriteFloat(first_wait_time);
		tw.WriteFloat(interval);
		tw.WriteInt32((int)motion);
		tw.WriteInt32(need_target);
		tw.WriteInt32(stop_clear_frame);
		tw.WriteInt32(stop_clear_damage_frame);
		tw.WriteInt32(attack_id);
		tw.WriteInt32(ship_skill_attack_idx);
		tw.WriteInt32((int)ai_target_type);
		tw.WriteInt32((int)skill_range_type);
		tw.WriteInt32((int)camera_type);
		// passive_data must be non-null because its Length is written. An empty array writes a
		// count of 0, and writing then continues with the passive attack fields.
		int size = 0;
		size = passive_data.Length;
		tw.WriteInt32(size);
		for(int _i = 0; _i < size; _i++)
		{
			passive_data[_i].TextWrite(tw);
		}
		// The passive attack fields follow the variable-length passive list, so their position in
		// the stream depends on that list's count.
		tw.WriteInt32(psv_atk_id);
		tw.WriteInt32((int)psv_atk_motion);
		tw.WriteInt32(psv_atk_prob);
		tw.WriteInt32(psv_ship_weapon_idx);
		tw.WriteInt32(psv_ship_weapon_prob);
		tw.WriteInt32(sub_skill_id);
		tw.WriteInt32((int)hero_voice_id);
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		skill_type = (BTL_SKILL_TYPE)tr.ReadInt32();
		first_wait_time = tr.ReadFloat();
		interval = tr.ReadFloat();
		motion = (BTL_MOTION)tr.ReadInt32();
		need_target = tr.ReadInt32();
		stop_clear_frame = tr.ReadInt32();
		stop_clear_damage_frame = tr.ReadInt32();
		attack_id = tr.ReadInt32();
		ship_skill_attack_idx = tr.ReadInt32();
		ai_target_type = (SKILL_AI_TARGET_TYPE)tr.ReadInt32();
		skill_range_type = (SKILL_ATTACK_RANGE_TYPE)tr.ReadInt32();
		camera_type = (BTL_CAMERA)tr.ReadInt32();
		// The array is sized from the count just read, and each entry is built with the
		// parameterless constructor and filled by its own TextRead.
		int size = 0;
		size = tr.ReadInt32();
		passive_data = new SkillPassiveOneData[size];
		for(int _i = 0; _i < size; _i++)
		{
			passive_data[_i] = new SkillPassiveOneData();
			passive_data[_i].TextRead(tr);
		}
		// Reading resumes here only after every passive entry has been read, so a wrong entry size
		// would shift all later fields.
		psv_atk_id = tr.ReadInt32();
		psv_atk_motion = (BTL_MOTION)tr.ReadInt32();
		psv_atk_prob = tr.ReadInt32();
		psv_ship_weapon_idx = tr.ReadInt32();
		psv_ship_weapon_prob = tr.ReadInt32();
		sub_skill_id = tr.ReadInt32();
		// hero_voice_id is the last value of the record in the stream.
		hero_voice_id = (HERO_VOICE_ID)tr.ReadInt32();
	}
};
