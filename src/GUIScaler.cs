using UnityEngine;

/// <summary>
/// Scales the debug GUI, laid out for the 960x640 base screen, to the current screen height.
/// </summary>
public class GUIScaler
{
	static readonly GUIScaler s_instance = new GUIScaler();

	public static GUIScaler Instance { get { return s_instance; } }

	float Scale
	{
		get { return (Screen.height <= 0) ? 1f : Screen.height / StaticManager.BASE_SCREEN_HEIGHT; }
	}

	public Rect GetRect(float x, float y, float width, float height)
	{
		float s = Scale;
		return new Rect(x * s, y * s, width * s, height * s);
	}

	/// <summary>
	/// x and y are offsets from the given screen size, so a negative x counts from the right edge
	/// when screen_width is the screen's width.
	/// </summary>
	public Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y, float width, float height)
	{
		float s = Scale;
		return new Rect(screen_width + x * s, screen_height + y * s, width * s, height * s);
	}
}
