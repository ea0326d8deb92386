/*
 * Draws two rows of buttons on every GUI pass that change the manager's placement settings
 * directly; the page keeps no state of its own.
 */
using UnityEngine;

/// <summary>
/// Tool page: free character placement, the character scale, and the side a character is added to.
/// </summary>
public class DebugToolMenu : AbstractDebugMenu
{
	public override void OnGUI()
	{
		float x = 50f;
		float y = 50f;
		float x_space = 200f;
		float y_space = 100f;
		int x_count = 0;

		if (GUI.Button(GetRect(x + x_count++ * x_space, y, 120f, 60f), "CHARA SET FREE\n" + manager.is_charaset_free))
		{
			manager.is_charaset_free = !manager.is_charaset_free;
		}
		if (GUI.Button(GetRect(x + x_count++ * x_space, y, 120f, 60f), "SCALE -"))
		{
			// Clamped at 0.1 so the scale never reaches zero: 0.2 minus 0.1 gives 0.1, and further
			// taps stay at 0.1.
			manager.m_chara_scale = Mathf.Max(0.1f, manager.m_chara_scale - 0.1f);
		}
		GUI.Label(GetRect(x + x_count++ * x_space, y, 120f, 60f), "SCALE " + manager.m_chara_scale.ToString("0.0"));
		if (GUI.Button(GetRect(x + x_count++ * x_space, y, 120f, 60f), "SCALE +"))
		{
			manager.m_chara_scale += 0.1f;
		}

		// Resetting the column counter starts the second row back at x, one y_space lower.
		x_count = 0;
		if (GUI.Button(GetRect(x + x_count++ * x_space, y + y_space, 120f, 60f), "ADD PLAYER"))
		{
			manager.SetPlIdx((int)PLAYER_TYPE.PLAYER);
		}
		if (GUI.Button(GetRect(x + x_count++ * x_space, y + y_space, 120f, 60f), "ADD ENEMY"))
		{
			manager.SetPlIdx((int)PLAYER_TYPE.ENEMY);
		}
		if (GUI.Button(GetRect(x + x_count++ * x_space, y + y_space, 120f, 60f), "ADD OFF"))
		{
			// Passes -1, a value that is neither the PLAYER nor the ENEMY side.
			manager.SetPlIdx(-1);
		}
	}

	public override string GetMenuName()
	{
		return "TOOL";
	}

	public override DebugState ThisState()
	{
		return DebugState.Tool;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}
}
