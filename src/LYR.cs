/// <summary>
/// Layers of the home port's 3D objects. SIM_OBJECT (17) is the layer SimUI's tap raycast hits.
/// </summary>
public enum LYR
{
	SIM_OBJECT = 17,
}
