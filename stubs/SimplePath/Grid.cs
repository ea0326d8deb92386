// Stand-in for SimplePath's SimpleAI.Grid: a row-major grid of square cells on the XZ plane.
using System;
using UnityEngine;

namespace SimpleAI
{
	public class Grid
	{
		public int m_numberOfRows;
		public int m_numberOfColumns;
		public float m_cellSize;
		protected Vector3 m_origin;

		public virtual void Awake(Vector3 origin, int numberOfRows, int numberOfColumns, float cellSize, bool show)
		{
			m_origin = origin;
			m_numberOfRows = numberOfRows;
			m_numberOfColumns = numberOfColumns;
			m_cellSize = cellSize;
		}

		public virtual Vector3 Origin { get { return m_origin; } }
		public float CellSize { get { return m_cellSize; } }
		public float Width { get { return m_numberOfColumns * m_cellSize; } }
		public float Height { get { return m_numberOfRows * m_cellSize; } }
		public int NumberOfCells { get { return Math.Max(0, m_numberOfRows * m_numberOfColumns); } }

		public int GetRow(int index) { return index / m_numberOfColumns; }
		public int GetColumn(int index) { return index % m_numberOfColumns; }

		// The cell's corner nearest the origin.
		public virtual Vector3 GetCellPosition(int index)
		{
			return Origin + new Vector3(GetColumn(index) * m_cellSize, 0f, GetRow(index) * m_cellSize);
		}

		public virtual Vector3 GetCellCenter(int index)
		{
			return GetCellPosition(index) + new Vector3(m_cellSize * 0.5f, 0f, m_cellSize * 0.5f);
		}

		public virtual int GetCellIndex(Vector3 pos)
		{
			if (!IsInBounds(pos)) return -1;
			pos -= Origin;
			return (int)(pos.z / m_cellSize) * m_numberOfColumns + (int)(pos.x / m_cellSize);
		}

		public virtual Vector3 GetNearestCellCenter(Vector3 pos)
		{
			pos -= Origin;
			int col = Math.Clamp((int)Math.Floor(pos.x / m_cellSize), 0, m_numberOfColumns - 1);
			int row = Math.Clamp((int)Math.Floor(pos.z / m_cellSize), 0, m_numberOfRows - 1);
			return GetCellCenter(row * m_numberOfColumns + col);
		}

		public bool IsInBounds(int index) { return index >= 0 && index < NumberOfCells; }
		public virtual bool IsInBounds(Vector3 pos)
		{
			Vector3 o = Origin;
			return pos.x >= o.x && pos.x < o.x + Width && pos.z >= o.z && pos.z < o.z + Height;
		}

		public virtual void OnDrawGizmos()
		{
		}
	}
}
