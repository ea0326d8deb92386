/*
 * Holds the size of a row-by-column grid of cells and writes or reads that size through a text
 * stream. Subclasses extend the write and read hooks with their own data, and must keep both in
 * the same field order.
 */
using System.IO;

//================================================================================
// グリッド情報ベースクラス
//================================================================================
public class GridDataBase
{
	// コンストラクタ
	public GridDataBase()
	{
	}
	
	// セル情報を指定して作成時のコンストラクタ
	public GridDataBase( int numberOfRows, int numberOfColumns, float cellSize, CellBase[] cells )
	{
		// The caller's array is kept by reference, not copied, so later changes to it show through
		// GetCells.
		m_numberOfRows		= numberOfRows;
		m_numberOfColumns	= numberOfColumns;
		m_cellSize			= cellSize;
		m_cells				= cells;
	}
	
	
	// 生成済みセル情報を参照するためのゲッター
	public CellBase[] GetCells()
	{
		return m_cells;
	}
	
	// 指定した初期値で生成する
	public virtual void CreateCell( int numberOfRows, int numberOfColumns, float cell_size )
	{
		// The base version only records the dimensions and leaves m_cells unchanged.
		m_numberOfRows			= numberOfRows;
		m_numberOfColumns		= numberOfColumns;
		m_cellSize				= cell_size;
	}
	
	// バイナリ情報テキスト書き込み
	public virtual void TextWrite( TextWriter tw )
	{
		// グリッドの規模
		tw.WriteInt32( m_numberOfRows );
		// Written in the order rows, columns, cell size; TextRead must read them back in the same
		// order.
		tw.WriteInt32( m_numberOfColumns );
		tw.WriteFloat( m_cellSize );
	}
	
	// バイナリ情報テキスト読み込み
	public virtual void TextRead( TextReader tr )
	{
		// グリッドの規模
		m_numberOfRows			= tr.ReadInt32();
		m_numberOfColumns		= tr.ReadInt32();
		m_cellSize				= tr.ReadFloat();
	}

	public int CellCount
	{
		get
		{
			// Derived from the dimensions alone, so 4 rows by 5 columns gives 20 even if m_cells
			// is null or a different length.
			return this.m_numberOfRows * this.m_numberOfColumns;
		}
	}
	
	// グリッドの行数
	public int m_numberOfRows			= 0;
	// グリッドの列数
	public int m_numberOfColumns		= 0;
	// グリッドの横幅
	public float m_cellSize				= 0;
	// グリッドを構成する要素を格納したコンテナ
	protected CellBase[] m_cells		= null;
}
