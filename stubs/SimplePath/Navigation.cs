// Stand-in for SimplePath's SimpleAI.Navigation: the path grid (blocked cells) and its companions.
using System;
using UnityEngine;

namespace SimpleAI.Navigation
{
	public class PathGrid : Grid
	{
		bool[] m_solid = new bool[0];

		public override void Awake(Vector3 origin, int numberOfRows, int numberOfColumns, float cellSize, bool show)
		{
			base.Awake(origin, numberOfRows, numberOfColumns, cellSize, show);
			m_solid = new bool[NumberOfCells];
		}

		// Indices outside the grid are ignored.
		public void SetSolidity(int index, bool solid)
		{
			if (index >= 0 && index < m_solid.Length) m_solid[index] = solid;
		}

		public bool IsBlocked(int index)
		{
			return index < 0 || index >= m_solid.Length || m_solid[index];
		}

		public int GetPathNodeIndex(Vector3 pos)
		{
			return GetCellIndex(pos);
		}
	}

	public class ObstacleGrid : Grid
	{
	}

	// Named by the game only in a using alias.
	public class GridObject
	{
	}

	// Named by the game only in a using alias; the work is NavigationAgentComponent's.
	public class NavigationAgent
	{
	}
}
