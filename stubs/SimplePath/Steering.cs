// Stand-in for SimplePath's SimpleAI.Steering: the polyline a steering agent follows.
using UnityEngine;

namespace SimpleAI.Steering
{
	public class PolylinePathway
	{
		public PolylinePathway(Vector3[] points)
		{
			Points = points;
		}

		public Vector3[] Points { get; private set; }
		public int PointCount { get { return Points.Length; } }
	}

	// Named by the game only in a using alias; the path is kept by SteeringAgentComponent.
	public class SteeringAgent
	{
	}
}
