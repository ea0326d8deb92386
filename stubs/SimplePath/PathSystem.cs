// Stand-in for SimplePath's SimpleAI.PathSystem: A* planners (4 neighbours) run a few steps per frame by a manager.
using System;
using System.Collections.Generic;
using SimpleAI.Navigation;

namespace SimpleAI.PathSystem
{
	public class PathFinder
	{
		readonly PathGrid m_grid;
		readonly int m_goal;
		readonly int m_maxNodes;
		readonly float[] m_cost;
		readonly int[] m_parent;
		readonly bool[] m_closed;
		readonly PriorityQueue<int, float> m_open = new PriorityQueue<int, float>();
		int m_visited;

		public readonly Action<int[]> OnDone;
		public bool IsDone { get; private set; }
		// Cell indices from start to goal; null when no path was found.
		public int[] Path { get; private set; }

		public PathFinder(PathGrid grid, int start, int goal, int maxNodes, Action<int[]> onDone)
		{
			m_grid = grid;
			m_goal = goal;
			m_maxNodes = maxNodes;
			OnDone = onDone;
			int n = grid.NumberOfCells;
			m_cost = new float[n];
			m_parent = new int[n];
			m_closed = new bool[n];
			for (int i = 0; i < n; i++) { m_cost[i] = float.MaxValue; m_parent[i] = -1; }
			if (start < 0 || start >= n || grid.IsBlocked(goal)) { IsDone = true; return; }
			m_cost[start] = 0f;
			m_open.Enqueue(start, Estimate(start));
		}

		// Runs up to 'cycles' node expansions; returns how many were used.
		public int Step(int cycles)
		{
			int used = 0;
			while (!IsDone && used < cycles)
			{
				used++;
				if (m_open.Count == 0 || (m_maxNodes > 0 && m_visited >= m_maxNodes)) { IsDone = true; break; }
				int node = m_open.Dequeue();
				if (m_closed[node]) continue;
				m_closed[node] = true;
				m_visited++;
				if (node == m_goal)
				{
					List<int> path = new List<int>();
					for (int i = node; i != -1; i = m_parent[i]) path.Add(i);
					path.Reverse();
					Path = path.ToArray();
					IsDone = true;
					break;
				}
				int cols = m_grid.m_numberOfColumns, row = m_grid.GetRow(node), col = m_grid.GetColumn(node);
				if (row > 0) Relax(node, node - cols);
				if (row < m_grid.m_numberOfRows - 1) Relax(node, node + cols);
				if (col > 0) Relax(node, node - 1);
				if (col < cols - 1) Relax(node, node + 1);
			}
			return used;
		}

		void Relax(int from, int to)
		{
			if (m_closed[to] || m_grid.IsBlocked(to)) return;
			float cost = m_cost[from] + 1f;
			if (cost >= m_cost[to]) return;
			m_cost[to] = cost;
			m_parent[to] = from;
			m_open.Enqueue(to, cost + Estimate(to));
		}

		float Estimate(int node)
		{
			return Math.Abs(m_grid.GetRow(node) - m_grid.GetRow(m_goal)) + Math.Abs(m_grid.GetColumn(node) - m_grid.GetColumn(m_goal));
		}
	}

	public class PathManager
	{
		readonly List<PathFinder> m_planners = new List<PathFinder>();

		public PathFinder Request(PathGrid grid, int start, int goal, int maxNodes, Action<int[]> onDone)
		{
			PathFinder planner = new PathFinder(grid, start, goal, maxNodes, onDone);
			m_planners.Add(planner);
			return planner;
		}

		public void Cancel(PathFinder planner)
		{
			m_planners.Remove(planner);
		}

		// Limits of 0 or less mean no limit. Finished planners report after the frame's work.
		public void Update(int maxPlanners, int cyclesPerFrame, int cyclesPerPlanner)
		{
			int budget = cyclesPerFrame > 0 ? cyclesPerFrame : int.MaxValue;
			int active = Math.Min(m_planners.Count, maxPlanners > 0 ? maxPlanners : int.MaxValue);
			List<PathFinder> done = new List<PathFinder>();
			for (int i = 0; i < active && budget > 0; i++)
			{
				PathFinder planner = m_planners[i];
				budget -= planner.Step(Math.Min(budget, cyclesPerPlanner > 0 ? cyclesPerPlanner : int.MaxValue));
				if (planner.IsDone) done.Add(planner);
			}
			foreach (PathFinder planner in done)
			{
				m_planners.Remove(planner);
				if (planner.OnDone != null) planner.OnDone(planner.Path);
			}
		}
	}
}
