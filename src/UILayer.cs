/// <summary>
/// Layers of the home port's in-world UI. Balloons sit with the icons on layer 18, which the sim UI
/// camera draws and sends events to.
/// </summary>
public enum UILayer
{
	NpcBalloonTyping = 18,
}
