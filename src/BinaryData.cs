/*
 * Defines small value-equality key classes (single id, id pair, id plus level) and a record
 * hierarchy that writes and reads itself field by field through TextWriter and TextReader. Each
 * keyed record base class writes its key first and rebuilds it on read, and subclasses call base
 * before handling their own fields. The read order must therefore exactly mirror the write order.
 * The parameterless constructors pass a null key that TextRead replaces. PairIdKey also exposes
 * one shared mutable instance that callers overwrite for lookups, so a probe object is not created
 * for each call.
 */
using System;

// IDキーの定義
public class IdKey:IPrimaryKey, IEquatable<IdKey>
{
	/// <summary>
	/// Public and mutable. Changing it after the key is placed in a hash table changes its hash, so
	/// the table can no longer find it.
	/// </summary>
	public int id;
	
	private IdKey(){ }
	public IdKey ( int id ) {
		this.id = id;
	}

	/// <summary>
	/// Two keys are equal when their ids match, even if they are different objects.
	/// </summary>
	public bool Equals( IdKey other )
	{
		if( other == null ){ return false; }
		return ( this.id == other.id );
	}
	
	public override bool Equals( object obj )
	{
		if (obj == null){ return false;	}
		IdKey i = obj as IdKey;
		if (i == null){	return false; }
		return this.Equals( i );
	}

	public override int GetHashCode()
	{
		return this.id.GetHashCode();
	}
	
	public override string ToString()
	{
		return string.Format( "ID:{0}", this.id );
	}
	
	/// <summary>
	/// Casting to object makes the null checks compare references instead of calling this operator
	/// again, which would recurse.
	/// </summary>
	public static bool operator==( IdKey arg1, IdKey arg2 )
	{
		if( ((object)arg1==null)||((object)arg2==null) )
		{
			return object.Equals( arg1, arg2 );
		}
		else
		{
			return arg1.Equals( arg2 );
		}
	}
	
	public static bool operator!=( IdKey arg1, IdKey arg2 )
	{
		// Here arg1==null calls the overloaded == above, which handles nulls itself, so there is
		// no recursion.
		if( (arg1==null)||(arg2==null) )
		{
			return !( object.Equals( arg1, arg2 ) );
		}
		else
		{
			return !( arg1.Equals( arg2 ) );
		}
	}
}

// Pair-IDキーの定義
public class PairIdKey:IPrimaryKey, IEquatable<PairIdKey>
{
	public int id_1;
	public int id_2;
	
	private PairIdKey(){ }
	public PairIdKey ( int id_1, int id_2 ) {
		this.id_1 = id_1;
		this.id_2 = id_2;
	}
	/// <summary>
	/// Built with the private constructor, so both ids start at 0. Callers overwrite id_1 and id_2
	/// before each lookup and must not store this object as a dictionary key.
	/// </summary>
	public static PairIdKey instance = new PairIdKey();
	
	public bool Equals( PairIdKey other )
	{
		if( other == null ){ return false; }
		return ( ( this.id_1 == other.id_1 ) && ( this.id_2 == other.id_2 ) );
	}
	
	public override bool Equals( object obj )
	{
		if (obj == null){ return false;	}
		PairIdKey i = obj as PairIdKey;
		if (i == null){	return false; }
		return this.Equals( i );
	}

	/// <summary>
	/// XOR makes swapped pairs collide: (1,2) and (2,1) both hash to 3, and Equals tells them
	/// apart.
	/// </summary>
	public override int GetHashCode()
	{
		return this.id_1.GetHashCode() ^ this.id_2.GetHashCode();
	}
	
	public override string ToString()
	{
		return string.Format( "ID_1:{0} ID_2:{1}", this.id_1, this.id_2 );
	}
	
	public static bool operator==( PairIdKey arg1, PairIdKey arg2 )
	{
		if( ((object)arg1==null)||((object)arg2==null) )
		{
			return object.Equals( arg1, arg2 );
		}
		else
		{
			return arg1.Equals( arg2 );
		}
	}
	
	public static bool operator!=( PairIdKey arg1, PairIdKey arg2 )
	{
		if( (arg1==null)||(arg2==null) )
		{
			return !( object.Equals( arg1, arg2 ) );
		}
		else
		{
			return !( arg1.Equals( arg2 ) );
		}
	}
}

// 複合キー(ID + LEVEL)の定義
public class LevelKey:IPrimaryKey, IEquatable<LevelKey>
{
	public int id;
	public int level;
	
	private LevelKey(){ }
	public LevelKey ( int id, int level ) {
		this.id = id;
		this.level = level;
	}

	public bool Equals( LevelKey other )
	{
		if( other == null ){ return false; }
		return ( ( this.id == other.id )&&( this.level == other.level )
		       );
	}
	
	public override bool Equals( object obj )
	{
		if (obj == null){ return false;	}
		LevelKey i = obj as LevelKey;
		if (i == null){	return false; }
		return this.Equals( i );
	}

	public override int GetHashCode()
	{
		// Same XOR scheme as PairIdKey, so (5,1) and (1,5) share a hash but are not equal.
		return this.id.GetHashCode() ^ this.level.GetHashCode();
	}
	
	public override string ToString()
	{
		return string.Format( "ID:{0} Level:{1}", this.id, this.level );
	}
	
	public static bool operator==( LevelKey arg1, LevelKey arg2 )
	{
		if( ((object)arg1==null)||((object)arg2==null) )
		{
			return object.Equals( arg1, arg2 );
		}
		else
		{
			return arg1.Equals( arg2 );
		}
	}
	
	public static bool operator!=( LevelKey arg1, LevelKey arg2 )
	{
		if( (arg1==null)||(arg2==null) )
		{
			return !( object.Equals( arg1, arg2 ) );
		}
		else
		{
			return !( arg1.Equals( arg2 ) );
		}
	}
}

// テキスト入出力
[Serializable]
public abstract class BinaryData
{
	/// <summary>
	/// Each override must read fields in the same order and with the same types that its TextWrite
	/// wrote them.
	/// </summary>
	public abstract void TextWrite( TextWriter tw );
	public abstract void TextRead( TextReader tr );
}

public abstract class IdRecord : BinaryData
{
	// 共通のプロパティ
	public IdKey key;
	
	private IdRecord() { }
	public IdRecord( IdKey key ) {
		this.key = key;
	}

	/// <summary>
	/// Reads the id written by TextWrite and replaces whatever key the constructor set.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		int id = tr.ReadInt32();
		this.key = new IdKey( id );
	}

	public override void TextWrite( TextWriter tw )
	{
		tw.WriteInt32( this.key.id );
	}
}

public abstract class PairIdRecord : BinaryData
{
	// 共通のプロパティ
	public PairIdKey key;
	
	private PairIdRecord() { }
	public PairIdRecord( PairIdKey key ) {
		this.key = key;
	}

	/// <summary>
	/// Reads id_1 then id_2, matching TextWrite, and always makes a new key, never the shared
	/// instance.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		int id_1 = tr.ReadInt32();
		int id_2 = tr.ReadInt32();
		this.key = new PairIdKey( id_1, id_2 );
	}

	public override void TextWrite( TextWriter tw )
	{
		tw.WriteInt32( this.key.id_1 );
		tw.WriteInt32( this.key.id_2 );
	}
}

public abstract class LevelRecord : BinaryData
{
	// 共通のプロパティ
	public LevelKey key;
	
	private LevelRecord() { }
	public LevelRecord( LevelKey key ) {
		this.key = key;
	}

	/// <summary>
	/// Reads id then level in the order TextWrite writes them.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		int id = tr.ReadInt32();
		int level = tr.ReadInt32();
		this.key = new LevelKey( id, level );
	}

	public override void TextWrite( TextWriter tw )
	{
		tw.WriteInt32( this.key.id );
		tw.WriteInt32( this.key.level );
	}
}

public class UIDialogData : IdRecord
{
	public string title;
	public string context;
	public DialogBase.Type dialog_type;
	public string btn_txt_accept;
	public string btn_txt_deny;
	public NGUIText.Alignment alignment;

	/// <summary>
	/// For deserialization: the key stays null until TextRead fills it.
	/// </summary>
	public UIDialogData() : base( null ) { }
	/// <summary>
	/// Ad-hoc dialogs get id 0, and btn_txt_deny defaults to an empty string. Both constructors set
	/// alignment to Left, but a read record takes its alignment from the stream.
	/// </summary>
	public UIDialogData(string _title, string _context, DialogBase.Type _dialog_type, string _btn_txt_accept, string _btn_txt_deny = "") : base( new IdKey( 0 ) )
	{
		title			= _title;
		context			= _context;
		dialog_type		= _dialog_type;
		btn_txt_accept	= _btn_txt_accept;
		btn_txt_deny	= _btn_txt_deny;
		alignment		= NGUIText.Alignment.Left;
	}
	public UIDialogData(int _id, string _title, string _context, DialogBase.Type _dialog_type, string _btn_txt_accept, string _btn_txt_deny) : base( new IdKey( _id ) )
	{
		this.title			= _title;
		this.context		= _context;
		this.dialog_type	= _dialog_type;
		this.btn_txt_accept	= _btn_txt_accept;
		this.btn_txt_deny	= _btn_txt_deny;
		this.alignment		= NGUIText.Alignment.Left;
	}

	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		this.title			= tr.ReadString();
		this.context		= tr.ReadString();
		// The enums travel as their int values, so reordering or renumbering their members changes
		// how stored data is read.
		this.dialog_type	= (DialogBase.Type)tr.ReadInt32();
		this.btn_txt_accept	= tr.ReadString();
		this.btn_txt_deny	= tr.ReadString();
		this.alignment		= (NGUIText.Alignment)tr.ReadInt32();
	}

	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteString( this.title );
		tw.WriteString( this.context );
		tw.WriteInt32( (int)this.dialog_type );
		tw.WriteString( this.btn_txt_accept );
		tw.WriteString( this.btn_txt_deny );
		tw.WriteInt32( (int)this.alignment );

	}
}

public class VoiceData : PairIdRecord
{
	public string sound_name;
	
	/// <summary>
	/// For deserialization: the key stays null until TextRead fills it.
	/// </summary>
	public VoiceData() : base( null ) { }
	public VoiceData( int id_1, int id_2, string sound_name ) : base( new PairIdKey( id_1, id_2 ) )
	{
		this.sound_name = sound_name;
	}

	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		this.sound_name = tr.ReadString();
	}

	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteString( this.sound_name );
	}
}

public class CharaTexData
{
	public string tex_0;
	public string tex_1;
	
	public CharaTexData() { }
	
	public CharaTexData( string _tex_0, string _tex_1 )
	{
		tex_0 = _tex_0;
		tex_1 = _tex_1;
	}
}

public class CharacterData : IdRecord
{
	public const string INVALID_TEXTURE_NAME = "-1";
	public const int INVALID_VOICE_SET_ID  = -1;
	public const int INVALID_NICKNAME_ID   = -1;
	
	public enum CHARA_TEX_SIZE
	{
		LL_SIZE = 0,
		L_SIZE  = 1,
		M_SIZE  = 2,
		S_SIZE  = 3,
		LL_BG   = 4,
	}
	
	public int id_name;
	public int id_voice_set;
	
	public string chara_bg_tex_path;					// 背景用フルキャラテクスチャパス
	
	public CharaTexData[] chara_tex_data;				// 0：表，1：裏
	
	public CharacterData() : base( null ) { }
	
	public CharacterData( int id, int id_name, CharaTexData[] chara_tex, int id_voice_set, string chara_bg_tex_path ) : base( new IdKey( id ) )
	{
		this.id_name = id_name;
		this.chara_tex_data = chara_tex;
		this.id_voice_set = id_voice_set;
		this.chara_bg_tex_path = chara_bg_tex_path;
	}

	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		this.id_name = tr.ReadInt32();
		
		// The array is length-prefixed: a count, then a tex_0 and tex_1 string pair for each
		// element. A count of 0 gives an empty array.
		var length = tr.ReadInt32();
		this.chara_tex_data = new CharaTexData[length];
		for(int i = 0; i < length; i++)
		{
			this.chara_tex_data[ i ] = new CharaTexData();
			this.chara_tex_data[ i ].tex_0 = tr.ReadString();
			this.chara_tex_data[ i ].tex_1 = tr.ReadString();
		}
		this.id_voice_set = tr.ReadInt32();
		this.chara_bg_tex_path = tr.ReadString();
	}

	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteInt32( this.id_name );
		
		// Writes the count before the pairs so that TextRead can size the array before reading
		// them.
		tw.WriteInt32( this.chara_tex_data.Length );
		for(int i = 0; i < this.chara_tex_data.Length; i++)
		{
			tw.WriteString( this.chara_tex_data[ i ].tex_0 );
			tw.WriteString( this.chara_tex_data[ i ].tex_1 );
		}
		tw.WriteInt32( this.id_voice_set );
		tw.WriteString( this.chara_bg_tex_path );
	}
	
	/// <summary>
	/// Two lookups: the character record by chara_id, then the text for its id_name. Null means no
	/// character record exists; what GetText returns for a missing text depends on
	/// DataTableManager.
	/// </summary>
	public static string GetName( int chara_id )
	{
		CharacterData d = DataTableManager.GetData<CharacterData>( chara_id );
		if( d == null )
		{
			return null;
		}
		return DataTableManager.GetText( d.id_name );
	}
}
