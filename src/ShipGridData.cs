/*
 * Adds a ship ID, shape level and XYZ sizes to the generic grid data, and stores ShipCell
 * instances as its cells. TextWrite writes the base fields, then these five integers, then each
 * cell in order; TextRead reads them back in the same order. Both reading and CreateCell rebuild
 * the cell array from the row and column counts.
 */
using System.IO;
using System.Xml;
using UnityEngine;

// Shipデータ
public class ShipGridData : GridDataBase {
	
	// 艦ID
	public int m_ship_id;
	public int m_level;				//艦の形状レベル

	// サイズ
	public int m_size_x;
	public int m_size_y;
	public int m_size_z;

	public ShipGridData()  {
		// The level defaults to 1 when no data has been read.
		m_level = 1;
	}

	public ShipGridData(int numberOfRows, int numberOfColumns, float cellSize, ShipCell[] cells)
		: base(numberOfRows, numberOfColumns, cellSize, cells) {
		m_level = 1;
	}
	
	//================================================================================
	// グリッドデータ情報から、Xmlの艦のテキスト化
	//================================================================================
	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		
		tw.WriteInt32(m_ship_id);
		tw.WriteInt32(m_level);
		
		tw.WriteInt32(m_size_x);
		tw.WriteInt32(m_size_y);
		tw.WriteInt32(m_size_z);

		// Writing stops at the first null cell after a warning, so the cells after it are not
		// written.
		if(m_cells != null) {
			foreach(ShipCell cell in m_cells) {
			
				if(cell == null) {
					Debug.LogWarning("Gridデータが作成されていません");
					return;
				}
			
				cell.TextWrite(tw);
			}
		}
		
		return;
	}
	
	//================================================================================
	// Xml(string)から、グリッドデータ情報に反映させる
	//================================================================================
	public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		
		m_ship_id		= tr.ReadInt32();
		m_level			= tr.ReadInt32();
		
		m_size_x		= tr.ReadInt32();
		m_size_y		= tr.ReadInt32();
		m_size_z		= tr.ReadInt32();

		// Sized from CellCount only after base.TextRead has run, so the count uses the freshly
		// read header.
		m_cells			= new ShipCell[ CellCount ];
		for (int i = 0; i < m_cells.Length; ++i)
		{
			m_cells[i] = new ShipCell();
			m_cells[i].TextRead(tr);
		}
	}
	
	public override void CreateCell(int numberOfRows, int numberOfColumns, float cell_size) {

		base.CreateCell(numberOfRows, numberOfColumns, cell_size);
		
		int cell_count = m_numberOfRows * m_numberOfColumns;
		// Replaces the cell array with one fresh ShipCell per cell, rows times columns.
		m_cells = new ShipCell[cell_count];
		for (int i = 0; i < m_cells.Length; ++i)
		{
			m_cells[i] = new ShipCell{  };
		}
	}
}
