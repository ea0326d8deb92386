/*
 * Ship-deck cell holding passability, jump and landing flags, a height level and value, and a cell
 * type. It serializes these as integers and a float in a fixed order that TextRead mirrors.
 */
using System.IO;

//================================================================================
// 船セルクラス
//================================================================================
public class ShipCell : CellBase
{
	public bool m_pass_flg;
	public bool m_jump_up;
	public bool m_jump_down;
	public bool m_landing;
	public int m_height_level;
	public float m_height;
	public ShipCellType m_cell_type;
	
	/// <summary>
	/// Calls Init so that a new cell starts passable-false, height 0 and type Ship.
	/// </summary>
	public ShipCell()
	{
		Init();
	}
	
	// セル情報の初期化
	public override void Init()
	{
		m_pass_flg      = false;	// 通行可能か
		m_jump_up		= false;	// ジャンプ可能か
		m_jump_down		= false;	// そこからジャンプ下vか
		m_landing		= false;	// 着地可能か？
		m_height_level	= 0;		// 高さレベル [暫定で通行可能ならば高さレベルは0,通行不可能なら１]
		m_height		= 0.0f;		// 高さ情報[通行不可能であった際、裏で上げる高さの値]
		m_cell_type		= ShipCellType.Ship; // セル属性
	}
	
	// バイナリ情報テキスト書き込み
	public override void TextWrite( TextWriter tw )
	{
		// Flags are stored as 1 or 0; the field order here must match TextRead exactly.
		tw.WriteInt32( m_pass_flg	 ? 1 : 0 );
		tw.WriteInt32( m_jump_up	 ? 1 : 0 );
		tw.WriteInt32( m_jump_down	 ? 1 : 0 );
		tw.WriteInt32( m_landing	 ? 1 : 0 );
		tw.WriteInt32( m_height_level );
		tw.WriteFloat( m_height );
		
		tw.WriteInt32( (int)m_cell_type );
	}
	
	// バイナリ情報テキスト読み込み
	public override void TextRead( TextReader tr )
	{
		// Only the value 1 reads as true; any other integer gives false.
		m_pass_flg		 = (tr.ReadInt32() == 1) ? true : false;
		m_jump_up		 = (tr.ReadInt32() == 1) ? true : false;
		m_jump_down		 = (tr.ReadInt32() == 1) ? true : false;
		m_landing		 = (tr.ReadInt32() == 1) ? true : false;
		m_height_level	 = tr.ReadInt32();
		m_height		 = tr.ReadFloat();
		
		// The integer is cast straight to the enum, so an unknown value still produces a cell type
		// that is neither Ship nor Ocean.
		m_cell_type		= (ShipCellType)tr.ReadInt32();
	}

	public bool IsShip
	{
		get
		{
			return m_cell_type == ShipCellType.Ship;
		}
	}

	public bool IsOcean
	{
		get
		{
			return m_cell_type == ShipCellType.Ocean;
		}
	}
}
