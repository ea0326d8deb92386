public enum BTL_NODE
{
	/// <summary>
	/// NONE is -1; MAX equals the four nodes.
	/// </summary>
	NONE = -1,
	VECTOR = 0,
	KOSI,
	BUKI_R,
	BUKI_L,

	MAX,
	// The object's own transform rather than a model node (ship objects).
	PRESET,
	SHIP = PRESET,
	HAND_R = BUKI_R,
	HAND_L = BUKI_L,
}
