/// <summary>
/// Master data type values.
/// </summary>
public static class Defines
{
	/// <summary>
	/// Landmark types (SvLandmarkData.type); the inn (3) raises the hero limit.
	/// </summary>
	public enum LandmarkType
	{
		LANDMARK_TYPE_YADOYA = 3,
	}
}
