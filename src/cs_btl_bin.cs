/*
 * Defines battle master records that round-trip through a text format. Each record derives from
 * IdRecord, lets the base class handle its id part, and pairs a TextWrite with a TextRead that
 * must consume tokens in the same sequence and width. Arrays are stored as a count followed by
 * their elements, and several ids and enums are narrowed to short or sbyte on the way out, which
 * limits the values that survive a round trip. The parameterless constructors give an empty record
 * with a null key for TextRead to fill, while the full constructors build the key from an int id.
 */
using System;
using UnityEngine;


// バイナリデータをもつクラスの基底クラス
[Serializable]
public abstract class BtlBinaryData : BinaryData { }

/// <summary>
/// Master record for an effect. TextRead must read the fields in the same order that TextWrite
/// writes them, one comma-ended text token each, because the text carries no field names.
/// </summary>
[Serializable]
public class EffectData : IdRecord
{
    public string ptc_id;
    /// <summary>
    /// These counts are bytes, written as decimal text and parsed back as bytes, so each is
    /// limited to 0..255.
    /// </summary>
    public byte btl_count;
    public byte sim_count;

    #region Constructor

    /// <summary>
    /// The cast makes null bind to the IdRecord constructor that takes an IdKey, so the key is left
    /// null for a record whose fields will come from TextRead.
    /// </summary>
    public EffectData() : base((IdKey)null) { }
    /// <summary>
    /// Builds the key from the int id and stores the other arguments as given; the byte parameter
    /// types already hold the counts to 0..255.
    /// </summary>
    public EffectData(int _id, string _ptc_id, byte _btl_count, byte _sim_count) : base(new IdKey(_id))
    {
        this.ptc_id = _ptc_id;
        this.btl_count = _btl_count;
        this.sim_count = _sim_count;
    }

    #endregion
    #region TextIO

    public override void TextWrite(TextWriter tw)
    {
        // Whatever the base record writes comes first, so TextRead has to call base.TextRead
        // before reading any field of its own.
        base.TextWrite(tw);
        tw.WriteString(this.ptc_id);
        tw.WriteByte(this.btl_count);
        tw.WriteByte(this.sim_count);
    }

    public override void TextRead(TextReader tr)
    {
        base.TextRead(tr);
        this.ptc_id = tr.ReadString();
        this.btl_count = tr.ReadByte();
        this.sim_count = tr.ReadByte();
    }

    #endregion
}

/// <summary>
/// Master record for an attack. Each array is written as its length followed by its elements, a
/// token each, and TextRead rebuilds each array with that length.
/// </summary>
[Serializable]
public class AttackData : IdRecord
{
    /// <summary>
    /// hit_count and hit_gap are sbyte, so each holds -128..127 and is written and read as a signed
    /// byte.
    /// </summary>
    public sbyte hit_count;
    public sbyte hit_gap;

    /// <summary>
    /// not_awake is 16 bits wide and goes through the WriteInt16 and ReadInt16 pair with no
    /// narrowing.
    /// </summary>
    public short not_awake;
    /// <summary>
    /// The motion enums are cast to int when written and cast back after reading, so any of their
    /// values round-trips unchanged.
    /// </summary>
    public BTL_MOTION damage_motion;
    public BTL_MOTION dead_motion;
    public float dead_time;
    public int search_tgt;
    public ATK_TGT atk_tgt;
    public int tgt_effect;
    public int multi_hit;

    /// <summary>
    /// hit and fly are narrowed to short when written, each as its decimal text. Ids outside
    /// -32768..32767 wrap when written, so a value such as 40000 reads back as -25536.
    /// </summary>
    public int[] hit;
    public int[] fly;
    /// <summary>
    /// eff_play is narrowed to short in the same way as hit and fly, so it too keeps only values in
    /// -32768..32767.
    /// </summary>
    public int[] eff_play;

    public string hit_se;
    /// <summary>
    /// se_id and se_frame are written as separate arrays, each with its own count, so nothing here
    /// keeps their lengths equal.
    /// </summary>
    public string[] se_id;
    public short[] se_frame;

    #region Constructor

    /// <summary>
    /// Empty record for TextRead to fill; the key is left null.
    /// </summary>
    public AttackData() : base((IdKey)null) { }
    /// <summary>
    /// Stores every argument as given. The arrays are kept by reference, so later changes to the
    /// caller's arrays show up in this record.
    /// </summary>
    public AttackData(int _id, sbyte _hit_count, sbyte _hit_gap, short _not_awake, BTL_MOTION _damage_motion, BTL_MOTION _dead_motion, float _dead_time, int _search_tgt, ATK_TGT _atk_tgt, int _tgt_effect, int _multi_hit, int[] _hit, int[] _fly, int[] _eff_play, string _hit_se, string[] _se_id, short[] _se_frame) : base(new IdKey(_id))
    {
        this.hit_count = _hit_count;
        this.hit_gap = _hit_gap;
        this.not_awake = _not_awake;
        this.damage_motion = _damage_motion;
        this.dead_motion = _dead_motion;
        this.dead_time = _dead_time;
        this.search_tgt = _search_tgt;
        this.atk_tgt = _atk_tgt;
        this.tgt_effect = _tgt_effect;
        this.multi_hit = _multi_hit;
        this.hit = _hit;
        this.fly = _fly;
        this.eff_play = _eff_play;
        this.hit_se = _hit_se;
        this.se_id = _se_id;
        this.se_frame = _se_frame;
    }

    #endregion
    #region TextIO

    public override void TextWrite(TextWriter tw)
    {
        // After the base part, the scalar fields go out in declaration order, with the enums
        // widened to int.
        base.TextWrite(tw);
        tw.WriteSByte(this.hit_count);
        tw.WriteSByte(this.hit_gap);
        tw.WriteInt16(this.not_awake);
        tw.WriteInt32((int)this.damage_motion);
        tw.WriteInt32((int)this.dead_motion);
        tw.WriteFloat(this.dead_time);
        tw.WriteInt32(this.search_tgt);
        tw.WriteInt32((int)this.atk_tgt);
        tw.WriteInt32(this.tgt_effect);
        tw.WriteInt32(this.multi_hit);
        // Each count is written as an Int32 ahead of its elements. A null array throws here when
        // its Length is read, after the earlier tokens have already been written.
        tw.WriteInt32(this.hit.Length);
        // Each element is cast to short before it is written, so for example 70000 is written as
        // 4464.
        for (int i = 0; i < this.hit.Length; i++){ tw.WriteInt16((short)this.hit[i]); }
        tw.WriteInt32(this.fly.Length);
        for (int i = 0; i < this.fly.Length; i++){ tw.WriteInt16((short)this.fly[i]); }
        tw.WriteInt32(this.eff_play.Length);
        for (int i = 0; i < this.eff_play.Length; i++){ tw.WriteInt16((short)this.eff_play[i]); }
        // The strings are written as they are, each ended by a comma, so a comma inside one would
        // split it into two tokens; the sound id list is a count followed by that many strings.
        tw.WriteString(this.hit_se);
        tw.WriteInt32(this.se_id.Length);
        for (int i = 0; i < this.se_id.Length; i++){ tw.WriteString(this.se_id[i]); }
        tw.WriteInt32(this.se_frame.Length);
        // se_frame is already short, so its elements are written without narrowing.
        for (int i = 0; i < this.se_frame.Length; i++){ tw.WriteInt16(this.se_frame[i]); }
    }

    public override void TextRead(TextReader tr)
    {
        base.TextRead(tr);
        // length is reused for every array, and each new count replaces the previous one before
        // the matching array is allocated.
        int length= 0;
        this.hit_count = tr.ReadSByte();
        this.hit_gap = tr.ReadSByte();
        this.not_awake = tr.ReadInt16();
        // The int is cast back to the enum; a value that names no member is kept as it is, because
        // C# enum casts do not check.
        this.damage_motion = (BTL_MOTION)tr.ReadInt32();
        this.dead_motion = (BTL_MOTION)tr.ReadInt32();
        this.dead_time = tr.ReadFloat();
        this.search_tgt = tr.ReadInt32();
        this.atk_tgt = (ATK_TGT)tr.ReadInt32();
        this.tgt_effect = tr.ReadInt32();
        this.multi_hit = tr.ReadInt32();
        // A count of 0 gives an empty array and reads no elements, while a negative count makes
        // the array allocation throw.
        length = tr.ReadInt32();
        this.hit = new int[length];
        // The short from ReadInt16 widens to int with its sign, so a value that wrapped when
        // written stays wrapped after reading.
        for (int i = 0; i < length; i++){ this.hit[i] = tr.ReadInt16(); }
        length = tr.ReadInt32();
        this.fly = new int[length];
        for (int i = 0; i < length; i++){ this.fly[i] = tr.ReadInt16(); }
        length = tr.ReadInt32();
        this.eff_play = new int[length];
        for (int i = 0; i < length; i++){ this.eff_play[i] = tr.ReadInt16(); }
        // hit_se sits between the three id arrays and the two sound arrays, matching its place in
        // TextWrite.
        this.hit_se = tr.ReadString();
        length = tr.ReadInt32();
        this.se_id = new string[length];
        for (int i = 0; i < length; i++){ this.se_id[i] = tr.ReadString(); }
        length = tr.ReadInt32();
        this.se_frame = new short[length];
        for (int i = 0; i < length; i++){ this.se_frame[i] = tr.ReadInt16(); }
    }

    #endregion
}

/// <summary>
/// Master record for one hit zone and its damage effect. Most enums here are narrowed to sbyte when
/// written, so their values must fit in -128..127.
/// </summary>
[Serializable]
public class AttackHitData : IdRecord
{
    public HIT_TGT hit_target;
    /// <summary>
    /// damage and rand_percent are full 32-bit ints and are written without narrowing.
    /// </summary>
    public int damage;
    public int rand_percent;
    /// <summary>
    /// unit_damage through monster_damage are four floats, written in declaration order right after
    /// rand_percent.
    /// </summary>
    public float unit_damage;
    public float fly_damage;
    public float obj_damage;
    public float monster_damage;
    public DAMAGE_TYPE damage_type;
    public DAMAGE_HIT damage_hit;
    /// <summary>
    /// status_change is an int but is written and read as Int16, so only -32768..32767 survives;
    /// for example, 40000 comes back as -25536.
    /// </summary>
    public int status_change;
    public HUKI_MUKI_TYPE huki_rot_type;
    /// <summary>
    /// The tate, yoko and takasa floats and their d_ partners are six floats written in a row.
    /// Reordering the field declarations does not change the text; only reordering the calls does.
    /// </summary>
    public float tate;
    public float yoko;
    public float takasa;
    public float d_tate;
    public float d_yoko;
    public float d_takasa;
    public string damage_mot;
    /// <summary>
    /// Both effect arrays are cast to short before WriteInt32. Each element is written as an int
    /// token but limited to -32768..32767, so 40000 is written and read back as -25536.
    /// </summary>
    public int[] damage_eff_chara;
    public int[] damage_eff_obj;
    public float yure;
    public float osi;
    public BTL_NODE node;
    /// <summary>
    /// start_f and end_f are short frame values written with the Int16 pair; nothing here checks
    /// that start_f is not after end_f.
    /// </summary>
    public short start_f;
    public short end_f;
    public ATTACK_COLI_TYPE katati;
    /// <summary>
    /// The shape sizes, the y range and the three offsets close the record as eight floats; nothing
    /// here checks that y_min is below y_max.
    /// </summary>
    public float radius;
    public float width;
    public float height;
    public float y_min;
    public float y_max;
    public float off_x;
    public float off_y;
    public float off_z;

    #region Constructor

    /// <summary>
    /// Empty record for TextRead to fill; the key is left null.
    /// </summary>
    public AttackHitData() : base((IdKey)null) { }
    /// <summary>
    /// Copies each argument unchanged, with the two effect arrays kept by reference.
    /// </summary>
    public AttackHitData(int _id, HIT_TGT _hit_target, int _damage, int _rand_percent, float _unit_damage, float _fly_damage, float _obj_damage, float _monster_damage, DAMAGE_TYPE _damage_type, DAMAGE_HIT _damage_hit, int _status_change, HUKI_MUKI_TYPE _huki_rot_type, float _tate, float _yoko, float _takasa, float _d_tate, float _d_yoko, float _d_takasa, string _damage_mot, int[] _damage_eff_chara, int[] _damage_eff_obj, float _yure, float _osi, BTL_NODE _node, short _start_f, short _end_f, ATTACK_COLI_TYPE _katati, float _radius, float _width, float _height, float _y_min, float _y_max, float _off_x, float _off_y, float _off_z) : base(new IdKey(_id))
    {
        this.hit_target = _hit_target;
        this.damage = _damage;
        this.rand_percent = _rand_percent;
        this.unit_damage = _unit_damage;
        this.fly_damage = _fly_damage;
        this.obj_damage = _obj_damage;
        this.monster_damage = _monster_damage;
        this.damage_type = _damage_type;
        this.damage_hit = _damage_hit;
        this.status_change = _status_change;
        this.huki_rot_type = _huki_rot_type;
        this.tate = _tate;
        this.yoko = _yoko;
        this.takasa = _takasa;
        this.d_tate = _d_tate;
        this.d_yoko = _d_yoko;
        this.d_takasa = _d_takasa;
        this.damage_mot = _damage_mot;
        this.damage_eff_chara = _damage_eff_chara;
        this.damage_eff_obj = _damage_eff_obj;
        this.yure = _yure;
        this.osi = _osi;
        this.node = _node;
        this.start_f = _start_f;
        this.end_f = _end_f;
        this.katati = _katati;
        this.radius = _radius;
        this.width = _width;
        this.height = _height;
        this.y_min = _y_min;
        this.y_max = _y_max;
        this.off_x = _off_x;
        this.off_y = _off_y;
        this.off_z = _off_z;
    }

    #endregion
    #region TextIO

    public override void TextWrite(TextWriter tw)
    {
        // The base part goes first, as in the other records in this file, and TextRead follows the
        // same order.
        base.TextWrite(tw);
        tw.WriteSByte((sbyte)this.hit_target);
        tw.WriteInt32(this.damage);
        tw.WriteInt32(this.rand_percent);
        tw.WriteFloat(this.unit_damage);
        tw.WriteFloat(this.fly_damage);
        tw.WriteFloat(this.obj_damage);
        tw.WriteFloat(this.monster_damage);
        tw.WriteSByte((sbyte)this.damage_type);
        tw.WriteSByte((sbyte)this.damage_hit);
        tw.WriteInt16((short)this.status_change);
        tw.WriteSByte((sbyte)this.huki_rot_type);
        tw.WriteFloat(this.tate);
        tw.WriteFloat(this.yoko);
        tw.WriteFloat(this.takasa);
        tw.WriteFloat(this.d_tate);
        tw.WriteFloat(this.d_yoko);
        tw.WriteFloat(this.d_takasa);
        tw.WriteString(this.damage_mot);
        // A null effect array throws here when its Length is read, after every earlier field has
        // already been written.
        tw.WriteInt32(this.damage_eff_chara.Length);
        for (int i = 0; i < this.damage_eff_chara.Length; i++){ tw.WriteInt32((short)this.damage_eff_chara[i]); }
        tw.WriteInt32(this.damage_eff_obj.Length);
        for (int i = 0; i < this.damage_eff_obj.Length; i++){ tw.WriteInt32((short)this.damage_eff_obj[i]); }
        tw.WriteFloat(this.yure);
        tw.WriteFloat(this.osi);
        tw.WriteSByte((sbyte)this.node);
        tw.WriteInt16(this.start_f);
        tw.WriteInt16(this.end_f);
        tw.WriteSByte((sbyte)this.katati);
        tw.WriteFloat(this.radius);
        tw.WriteFloat(this.width);
        tw.WriteFloat(this.height);
        tw.WriteFloat(this.y_min);
        tw.WriteFloat(this.y_max);
        tw.WriteFloat(this.off_x);
        tw.WriteFloat(this.off_y);
        tw.WriteFloat(this.off_z);
    }

    /// <summary>
    /// Mirrors TextWrite field by field, a token each. A read left out or added anywhere shifts
    /// every field read after it.
    /// </summary>
    public override void TextRead(TextReader tr)
    {
        base.TextRead(tr);
        // length serves the two effect arrays in turn, and a count of 0 yields an empty array.
        int length= 0;
        this.hit_target = (HIT_TGT)tr.ReadSByte();
        this.damage = tr.ReadInt32();
        this.rand_percent = tr.ReadInt32();
        this.unit_damage = tr.ReadFloat();
        this.fly_damage = tr.ReadFloat();
        this.obj_damage = tr.ReadFloat();
        this.monster_damage = tr.ReadFloat();
        this.damage_type = (DAMAGE_TYPE)tr.ReadSByte();
        this.damage_hit = (DAMAGE_HIT)tr.ReadSByte();
        this.status_change = tr.ReadInt16();
        this.huki_rot_type = (HUKI_MUKI_TYPE)tr.ReadSByte();
        this.tate = tr.ReadFloat();
        this.yoko = tr.ReadFloat();
        this.takasa = tr.ReadFloat();
        this.d_tate = tr.ReadFloat();
        this.d_yoko = tr.ReadFloat();
        this.d_takasa = tr.ReadFloat();
        this.damage_mot = tr.ReadString();
        length = tr.ReadInt32();
        this.damage_eff_chara = new int[length];
        // The elements were written as int tokens, so they are read with ReadInt32. Values written
        // by TextWrite already lie in short range, and nothing narrows them again here.
        for (int i = 0; i < length; i++){ this.damage_eff_chara[i] = tr.ReadInt32(); }
        length = tr.ReadInt32();
        this.damage_eff_obj = new int[length];
        for (int i = 0; i < length; i++){ this.damage_eff_obj[i] = tr.ReadInt32(); }
        this.yure = tr.ReadFloat();
        this.osi = tr.ReadFloat();
        this.node = (BTL_NODE)tr.ReadSByte();
        this.start_f = tr.ReadInt16();
        this.end_f = tr.ReadInt16();
        this.katati = (ATTACK_COLI_TYPE)tr.ReadSByte();
        this.radius = tr.ReadFloat();
        this.width = tr.ReadFloat();
        this.height = tr.ReadFloat();
        this.y_min = tr.ReadFloat();
        this.y_max = tr.ReadFloat();
        this.off_x = tr.ReadFloat();
        this.off_y = tr.ReadFloat();
        this.off_z = tr.ReadFloat();
    }

    #endregion
}

/// <summary>
/// Master record for a projectile. Most fields are floats; each enum is narrowed to sbyte or written
/// as an int, as fixed per field by TextWrite.
/// </summary>
[Serializable]
public class AttackFlyData : IdRecord
{
    public float col_r;
    public string mdl;
    /// <summary>
    /// eff_id is the only array in this record and, unlike the id arrays in the other records, is
    /// written as full ints with no narrowing.
    /// </summary>
    public int[] eff_id;
    public string eff_node;
    public BTL_NODE_TYPE eff_node_type;
    public float eff_fade;
    public float eff_speed;
    public float global_z;
    public float rx;
    public float ry;
    public float rz;
    public string fly_attach_node;
    public float mx;
    public float my;
    public float mz;
    public float px;
    public float py;
    public float pz;
    public float prx;
    public float pry;
    public float prz;
    public FLY_TYPE fly_type;
    public float tate;
    public float yoko;
    public float takasa;
    public float ax;
    public float ay;
    public float az;
    public float add_ang;
    public OBJ_PART_TYPE tgt_part_type;
    public float tgt_offset_tate;
    public float tgt_offset_yoko;
    public float tgt_offset_takasa;
    public float mdl_sx;
    public float mdl_sy;
    public float mdl_sz;
    public float eff_sx;
    public float eff_sy;
    public float eff_sz;
    /// <summary>
    /// life, wait and wait_draw_off are shorts written with the Int16 pair.
    /// </summary>
    public short life;
    public short wait;
    public BTL_NODE wait_node;
    public BTL_NODE_TYPE node_type;
    public short wait_draw_off;
    /// <summary>
    /// hit_count, no_kabe_coli and force_cancel are sbytes written as signed bytes, so each holds
    /// -128..127.
    /// </summary>
    public sbyte hit_count;
    public sbyte no_kabe_coli;
    public sbyte force_cancel;
    /// <summary>
    /// tgt_type is written as a full int, unlike the enums that are narrowed to sbyte.
    /// </summary>
    public FLY_TGT_TYPE tgt_type;
    public float range_radius;
    public float range_h_min;
    public float range_h_max;
    public int start_owner_rot_y;
    public BTL_CAM_MOT_ID cam_mot_id;
    public int cam_mot_wait;
    /// <summary>
    /// bom_at_id and bom_at_id_o are ints narrowed to Int16 on write, while their BOM_TYPE partners
    /// go out as full ints.
    /// </summary>
    public int bom_at_id;
    public BOM_TYPE bom_type;
    public int bom_at_id_o;
    public BOM_TYPE bom_type_o;
    public BTL_CAM_MOT_ID bom_cam_mot_id_o;
    /// <summary>
    /// The homing fields are bytes for the frame and wait values and floats for the angle and
    /// decay. The byte fields are limited to 0..255.
    /// </summary>
    public byte ho_frame; // 誘導開始フレーム
    public float ho_kaku; // 誘導弾の誘導角度
    public byte ho_wait; // 誘導開始までの時間
    public float ho_gensui; // 誘導の減衰

    #region Constructor

    /// <summary>
    /// Empty record for TextRead to fill; the key is left null.
    /// </summary>
    public AttackFlyData() : base((IdKey)null) { }
    /// <summary>
    /// Copies each argument as given, with eff_id kept by reference. The homing byte parameters
    /// already limit those values to 0..255.
    /// </summary>
    public AttackFlyData(int _id, float _col_r, string _mdl, int[] _eff_id, string _eff_node, BTL_NODE_TYPE _eff_node_type, float _eff_fade, float _eff_speed, float _global_z, float _rx, float _ry, float _rz, string _fly_attach_node, float _mx, float _my, float _mz, float _px, float _py, float _pz, float _prx, float _pry, float _prz, FLY_TYPE _fly_type, float _tate, float _yoko, float _takasa, float _ax, float _ay, float _az, float _add_ang, OBJ_PART_TYPE _tgt_part_type, float _tgt_offset_tate, float _tgt_offset_yoko, float _tgt_offset_takasa, float _mdl_sx, float _mdl_sy, float _mdl_sz, float _eff_sx, float _eff_sy, float _eff_sz, short _life, short _wait, BTL_NODE _wait_node, BTL_NODE_TYPE _node_type, short _wait_draw_off, sbyte _hit_count, sbyte _no_kabe_coli, sbyte _force_cancel, FLY_TGT_TYPE _tgt_type, float _range_radius, float _range_h_min, float _range_h_max, int _start_owner_rot_y, BTL_CAM_MOT_ID _cam_mot_id, int _cam_mot_wait, int _bom_at_id, BOM_TYPE _bom_type, int _bom_at_id_o, BOM_TYPE _bom_type_o, byte _ho_frame, float _ho_kaku, byte _ho_wait, float _ho_gensui) : base(new IdKey(_id))
    {
        this.col_r = _col_r;
        this.mdl = _mdl;
        this.eff_id = _eff_id;
        this.eff_node = _eff_node;
        this.eff_node_type = _eff_node_type;
        this.eff_fade = _eff_fade;
        this.eff_speed = _eff_speed;
        this.global_z = _global_z;
        this.rx = _rx;
        this.ry = _ry;
        this.rz = _rz;
        this.fly_attach_node = _fly_attach_node;
        this.mx = _mx;
        this.my = _my;
        this.mz = _mz;
        this.px = _px;
        this.py = _py;
        this.pz = _pz;
        this.prx = _prx;
        this.pry = _pry;
        this.prz = _prz;
        this.fly_type = _fly_type;
        this.tate = _tate;
        this.yoko = _yoko;
        this.takasa = _takasa;
        this.ax = _ax;
        this.ay = _ay;
        this.az = _az;
        this.add_ang = _add_ang;
        this.tgt_part_type = _tgt_part_type;
        this.tgt_offset_tate = _tgt_offset_tate;
        this.tgt_offset_yoko = _tgt_offset_yoko;
        this.tgt_offset_takasa = _tgt_offset_takasa;
        this.mdl_sx = _mdl_sx;
        this.mdl_sy = _mdl_sy;
        this.mdl_sz = _mdl_sz;
        this.eff_sx = _eff_sx;
        this.eff_sy = _eff_sy;
        this.eff_sz = _eff_sz;
        this.life = _life;
        this.wait = _wait;
        this.wait_node = _wait_node;
        this.node_type = _node_type;
        this.wait_draw_off = _wait_draw_off;
        this.hit_count = _hit_count;
        this.no_kabe_coli = _no_kabe_coli;
        this.force_cancel = _force_cancel;
        this.tgt_type = _tgt_type;
        this.range_radius = _range_radius;
        this.range_h_min = _range_h_min;
        this.range_h_max = _range_h_max;
        this.start_owner_rot_y = _start_owner_rot_y;
        this.cam_mot_id = _cam_mot_id;
        this.cam_mot_wait = _cam_mot_wait;
        this.bom_at_id = _bom_at_id;
        this.bom_type = _bom_type;
        this.bom_at_id_o = _bom_at_id_o;
        this.bom_type_o = _bom_type_o;
        this.ho_frame = _ho_frame;
        this.ho_kaku = _ho_kaku;
        this.ho_wait = _ho_wait;
        this.ho_gensui = _ho_gensui;
    }

    #endregion
    #region TextIO

    /// <summary>
    /// Writes the fields in declaration order, all but bom_cam_mot_id_o. eff_id is written as its
    /// count followed by one int per element, a token each, so it must not be null.
    /// </summary>
    public override void TextWrite(TextWriter tw)
    {
        // The base part goes first, so TextRead's base.TextRead call must come before col_r.
        base.TextWrite(tw);
        tw.WriteFloat(this.col_r);
        tw.WriteString(this.mdl);
        tw.WriteInt32(this.eff_id.Length);
        for (int i = 0; i < this.eff_id.Length; i++){ tw.WriteInt32(this.eff_id[i]); }
        tw.WriteString(this.eff_node);
        tw.WriteSByte((sbyte)this.eff_node_type);
        tw.WriteFloat(this.eff_fade);
        tw.WriteFloat(this.eff_speed);
        tw.WriteFloat(this.global_z);
        tw.WriteFloat(this.rx);
        tw.WriteFloat(this.ry);
        tw.WriteFloat(this.rz);
        tw.WriteString(this.fly_attach_node);
        tw.WriteFloat(this.mx);
        tw.WriteFloat(this.my);
        tw.WriteFloat(this.mz);
        tw.WriteFloat(this.px);
        tw.WriteFloat(this.py);
        tw.WriteFloat(this.pz);
        tw.WriteFloat(this.prx);
        tw.WriteFloat(this.pry);
        tw.WriteFloat(this.prz);
        // fly_type and tgt_part_type are narrowed to sbyte here, so their values must fit in
        // -128..127 to read back unchanged.
        tw.WriteSByte((sbyte)this.fly_type);
        tw.WriteFloat(this.tate);
        tw.WriteFloat(this.yoko);
        tw.WriteFloat(this.takasa);
        tw.WriteFloat(this.ax);
        tw.WriteFloat(this.ay);
        tw.WriteFloat(this.az);
        tw.WriteFloat(this.add_ang);
        tw.WriteSByte((sbyte)this.tgt_part_type);
        tw.WriteFloat(this.tgt_offset_tate);
        tw.WriteFloat(this.tgt_offset_yoko);
        tw.WriteFloat(this.tgt_offset_takasa);
        tw.WriteFloat(this.mdl_sx);
        tw.WriteFloat(this.mdl_sy);
        tw.WriteFloat(this.mdl_sz);
        tw.WriteFloat(this.eff_sx);
        tw.WriteFloat(this.eff_sy);
        tw.WriteFloat(this.eff_sz);
        tw.WriteInt16(this.life);
        tw.WriteInt16(this.wait);
        tw.WriteSByte((sbyte)this.wait_node);
        tw.WriteSByte((sbyte)this.node_type);
        tw.WriteInt16(this.wait_draw_off);
        tw.WriteSByte(this.hit_count);
        tw.WriteSByte(this.no_kabe_coli);
        tw.WriteSByte(this.force_cancel);
        // tgt_type, cam_mot_id and both BOM_TYPE values leave as full ints, so no narrowing limit
        // applies to them.
        tw.WriteInt32((int)this.tgt_type);
        tw.WriteFloat(this.range_radius);
        tw.WriteFloat(this.range_h_min);
        tw.WriteFloat(this.range_h_max);
        tw.WriteInt32(this.start_owner_rot_y);
        tw.WriteInt32((int)this.cam_mot_id);
        tw.WriteInt32(this.cam_mot_wait);
        // The cast to short wraps ids outside -32768..32767; for example, 40000 is written as
        // -25536 and reads back that way.
        tw.WriteInt16((short)this.bom_at_id);
        tw.WriteInt32((int)this.bom_type);
        tw.WriteInt16((short)this.bom_at_id_o);
        tw.WriteInt32((int)this.bom_type_o);
        // The homing values close the record: two bytes written with WriteByte, each followed by a
        // float.
        tw.WriteByte(this.ho_frame);
        tw.WriteFloat(this.ho_kaku);
        tw.WriteByte(this.ho_wait);
        tw.WriteFloat(this.ho_gensui);
    }

    /// <summary>
    /// Reads the fields back in exactly the write order and types, a token each. The length read
    /// before eff_id sets the array size, and 0 gives an empty array.
    /// </summary>
    public override void TextRead(TextReader tr)
    {
        base.TextRead(tr);
        // length is used only once here, to size eff_id.
        int length= 0;
        this.col_r = tr.ReadFloat();
        this.mdl = tr.ReadString();
        length = tr.ReadInt32();
        this.eff_id = new int[length];
        // Each element is read as Int32, matching the write, which does not narrow them.
        for (int i = 0; i < length; i++){ this.eff_id[i] = tr.ReadInt32(); }
        this.eff_node = tr.ReadString();
        this.eff_node_type = (BTL_NODE_TYPE)tr.ReadSByte();
        this.eff_fade = tr.ReadFloat();
        this.eff_speed = tr.ReadFloat();
        this.global_z = tr.ReadFloat();
        this.rx = tr.ReadFloat();
        this.ry = tr.ReadFloat();
        this.rz = tr.ReadFloat();
        this.fly_attach_node = tr.ReadString();
        this.mx = tr.ReadFloat();
        this.my = tr.ReadFloat();
        this.mz = tr.ReadFloat();
        this.px = tr.ReadFloat();
        this.py = tr.ReadFloat();
        this.pz = tr.ReadFloat();
        this.prx = tr.ReadFloat();
        this.pry = tr.ReadFloat();
        this.prz = tr.ReadFloat();
        this.fly_type = (FLY_TYPE)tr.ReadSByte();
        this.tate = tr.ReadFloat();
        this.yoko = tr.ReadFloat();
        this.takasa = tr.ReadFloat();
        this.ax = tr.ReadFloat();
        this.ay = tr.ReadFloat();
        this.az = tr.ReadFloat();
        this.add_ang = tr.ReadFloat();
        this.tgt_part_type = (OBJ_PART_TYPE)tr.ReadSByte();
        this.tgt_offset_tate = tr.ReadFloat();
        this.tgt_offset_yoko = tr.ReadFloat();
        this.tgt_offset_takasa = tr.ReadFloat();
        this.mdl_sx = tr.ReadFloat();
        this.mdl_sy = tr.ReadFloat();
        this.mdl_sz = tr.ReadFloat();
        this.eff_sx = tr.ReadFloat();
        this.eff_sy = tr.ReadFloat();
        this.eff_sz = tr.ReadFloat();
        this.life = tr.ReadInt16();
        this.wait = tr.ReadInt16();
        this.wait_node = (BTL_NODE)tr.ReadSByte();
        this.node_type = (BTL_NODE_TYPE)tr.ReadSByte();
        this.wait_draw_off = tr.ReadInt16();
        this.hit_count = tr.ReadSByte();
        this.no_kabe_coli = tr.ReadSByte();
        this.force_cancel = tr.ReadSByte();
        this.tgt_type = (FLY_TGT_TYPE)tr.ReadInt32();
        this.range_radius = tr.ReadFloat();
        this.range_h_min = tr.ReadFloat();
        this.range_h_max = tr.ReadFloat();
        this.start_owner_rot_y = tr.ReadInt32();
        this.cam_mot_id = (BTL_CAM_MOT_ID)tr.ReadInt32();
        this.cam_mot_wait = tr.ReadInt32();
        // bom_at_id comes back through ReadInt16 and widens to int with its sign, so an id that
        // wrapped on write stays wrapped.
        this.bom_at_id = tr.ReadInt16();
        this.bom_type = (BOM_TYPE)tr.ReadInt32();
        this.bom_at_id_o = tr.ReadInt16();
        this.bom_type_o = (BOM_TYPE)tr.ReadInt32();
        // The homing frame and wait are read with ReadByte, matching the WriteByte calls, and the
        // floats between them keep the written order.
        this.ho_frame = tr.ReadByte();
        this.ho_kaku = tr.ReadFloat();
        this.ho_wait = tr.ReadByte();
        this.ho_gensui = tr.ReadFloat();
    }

    #endregion
}
