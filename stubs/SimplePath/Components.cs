// Stand-in for SimplePath's Unity components: path grid, obstacle grid, path manager and the agent parts.
using UnityEngine;
using SimpleAI.Navigation;
using SimpleAI.PathSystem;
using SimpleAI.Steering;

public class PathGridComponent : MonoBehaviour
{
	public int m_numberOfRows = 10;
	public int m_numberOfColumns = 10;
	public float m_cellSize = 1f;
	public bool m_show;
	[System.NonSerialized] PathGrid m_grid;

	// Built from the fields, with this object's position as the origin.
	public PathGrid PathGrid
	{
		get
		{
			if (m_grid == null)
			{
				m_grid = new PathGrid();
				m_grid.Awake(transform.position, m_numberOfRows, m_numberOfColumns, m_cellSize, m_show);
			}
			return m_grid;
		}
	}

	void Awake()
	{
		m_grid = null;
		m_grid = PathGrid;
	}
}

public class ObstacleGridComponent : MonoBehaviour
{
}

public class PathManagerComponent : MonoBehaviour
{
	public int m_maxNumberOfNodesPerPlanner;
	public int m_maxNumberOfPlanners;
	public int m_maxNumberOfCyclesPerFrame;
	public int m_maxNumberOfCyclesPerPlanner;
	public PathGridComponent m_pathTerrain;
	[System.NonSerialized] PathManager m_manager;

	public PathManager PathManager
	{
		get { if (m_manager == null) m_manager = new PathManager(); return m_manager; }
	}

	public PathGrid PathTerrain
	{
		get
		{
			if (m_pathTerrain == null) m_pathTerrain = GetComponent<PathGridComponent>();
			return m_pathTerrain != null ? m_pathTerrain.PathGrid : null;
		}
	}

	void Awake()
	{
		m_manager = null;
	}

	void Update()
	{
		if (m_manager != null) m_manager.Update(m_maxNumberOfPlanners, m_maxNumberOfCyclesPerFrame, m_maxNumberOfCyclesPerPlanner);
	}
}

public class PathAgentComponent : MonoBehaviour
{
	// Unset, it is the nearest PathManagerComponent up the hierarchy when this awakes.
	public PathManagerComponent m_pathManager;

	void Awake()
	{
		for (Transform t = transform; m_pathManager == null && t != null; t = t.parent)
		{
			m_pathManager = t.GetComponent<PathManagerComponent>();
		}
	}
}

public class SteeringAgentComponent : MonoBehaviour
{
	public PolylinePathway m_path;
}

// MoveToPosition plans on the path manager over the next frames, then puts the path (cell centres) on
// the steering agent and sends OnNavigationRequestSucceeded, or sends OnNavigationRequestFailed.
public class NavigationAgentComponent : MonoBehaviour
{
	public SteeringAgentComponent m_steeringAgent;
	public PathAgentComponent m_pathAgent;
	[System.NonSerialized] SimpleAI.PathSystem.PathFinder m_request;

	PathManagerComponent PathManager
	{
		get
		{
			if (m_pathAgent == null) m_pathAgent = GetComponent<PathAgentComponent>();
			return m_pathAgent != null ? m_pathAgent.m_pathManager : null;
		}
	}

	public SimpleAI.Grid PathTerrain
	{
		get { PathManagerComponent manager = PathManager; return manager != null ? manager.PathTerrain : null; }
	}

	void Awake()
	{
		m_request = null;
	}

	public bool MoveToPosition(Vector3 startPosition, Vector3 targetPosition, float replanInterval)
	{
		CancelActiveRequest();
		PathManagerComponent manager = PathManager;
		PathGrid grid = manager != null ? manager.PathTerrain : null;
		if (grid == null) return false;
		int start = grid.GetPathNodeIndex(startPosition);
		int goal = grid.GetPathNodeIndex(targetPosition);
		if (start < 0 || goal < 0) return false;
		SimpleAI.PathSystem.PathFinder request = null;
		request = manager.PathManager.Request(grid, start, goal, manager.m_maxNumberOfNodesPerPlanner, path => OnPlanned(request, grid, path));
		m_request = request;
		return true;
	}

	public void CancelActiveRequest()
	{
		PathManagerComponent manager = PathManager;
		if (m_request != null && manager != null) manager.PathManager.Cancel(m_request);
		m_request = null;
		if (m_steeringAgent == null) m_steeringAgent = GetComponent<SteeringAgentComponent>();
		if (m_steeringAgent != null) m_steeringAgent.m_path = null;
	}

	void OnPlanned(SimpleAI.PathSystem.PathFinder request, PathGrid grid, int[] path)
	{
		if (request != m_request) return;
		m_request = null;
		if (path == null)
		{
			gameObject.SendMessage("OnNavigationRequestFailed", SendMessageOptions.DontRequireReceiver);
			return;
		}
		Vector3[] points = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++) points[i] = grid.GetCellCenter(path[i]);
		if (m_steeringAgent == null) m_steeringAgent = GetComponent<SteeringAgentComponent>();
		if (m_steeringAgent != null) m_steeringAgent.m_path = new PolylinePathway(points);
		gameObject.SendMessage("OnNavigationRequestSucceeded", SendMessageOptions.DontRequireReceiver);
	}
}
