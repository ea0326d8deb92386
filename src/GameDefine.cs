/// <summary>
/// Layers of the formation editor's objects.
/// </summary>
public static class GameDefine
{
	/// <summary>
	/// SIM_EDIT (18) is the ship layer EditFleetSetManager raycasts for taps.
	/// </summary>
	public enum LAYER
	{
		SIM_EDIT = 18,
	}

	/// <summary>
	/// Layer of the sortie and wait area boxes; nothing tells a layer for them, so they stay on
	/// the default one, which no editor tap raycasts.
	/// </summary>
	public enum ECollisionLayer
	{
		OBJECT_PRIORITY,
	}
}
