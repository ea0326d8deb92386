// Stand-in for PigeonCoopToolkit's Better Trails (Trail, SmokeTrail): plain components that keep their last position.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public abstract class TrailBase : MonoBehaviour
	{
		public Vector3 LastPosition { get; private set; }

		public void SetLastPosition(Vector3 position)
		{
			LastPosition = position;
		}
	}

	public class Trail : TrailBase
	{
	}

	public class SmokeTrail : TrailBase
	{
	}
}
