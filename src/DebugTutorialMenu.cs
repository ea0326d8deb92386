/*
 * Draws the page from the DebugTutorial singleton on every GUI pass and writes each switch change
 * to PlayerPrefs at once; the in-game index is kept only in memory.
 */
using UnityEngine;

/// <summary>
/// Tutorial page: the DebugTutorial switches. The on/off choices are kept in the prefs that
/// DebugTutorial starts from.
/// </summary>
public class DebugTutorialMenu : AbstractDebugMenu
{
	public override void OnGUI()
	{
		DebugTutorial debug = SingletonBase<DebugTutorial>.Instance;
		// Without the singleton only a notice is drawn, so no later line reads a null instance.
		if (debug == null)
		{
			GUI.Label(GetRect(50f, 50f, 300f, 60f), "NO DebugTutorial");
			return;
		}

		float x = 50f;
		float y = 50f;
		float x_space = 200f;
		float y_space = 100f;

		if (GUI.Button(GetRect(x, y, 120f, 60f), "INTRO DEBUG\n" + debug.intro.do_debug))
		{
			debug.intro.do_debug = !debug.intro.do_debug;
			PlayerPrefs.SetString(DebugTutorial.PREFS_INTRO, debug.intro.do_debug ? "true" : "false");
		}

		if (GUI.Button(GetRect(x, y + y_space, 120f, 60f), "INGAME DEBUG\n" + debug.ingame.do_debug))
		{
			debug.ingame.do_debug = !debug.ingame.do_debug;
			PlayerPrefs.SetString(DebugTutorial.PREFS_INGAME, debug.ingame.do_debug ? "true" : "false");
		}
		if (GUI.Button(GetRect(x + x_space, y + y_space, 120f, 60f), "PREV"))
		{
			debug.ingame.selected_index = Mathf.Max(0, debug.ingame.selected_index - 1);
		}
		// Index 0 shows TutorialIngameDef value 1, the same shift IngameNumber applies.
		GUI.Label(GetRect(x + x_space * 2, y + y_space, 240f, 60f), ((TutorialIngameDef)(debug.ingame.selected_index + 1)).ToString());
		if (GUI.Button(GetRect(x + x_space * 3, y + y_space, 120f, 60f), "NEXT"))
		{
			// Capping the index at MAX - 2 keeps the shown value, index + 1, at MAX - 1 or below;
			// with MAX 10, the index stops at 8 and shows 9.
			debug.ingame.selected_index = Mathf.Min((int)TutorialIngameDef.MAX - 2, debug.ingame.selected_index + 1);
		}
	}

	public override string GetMenuName()
	{
		return "TUTORIAL";
	}

	public override DebugState ThisState()
	{
		return DebugState.Tutorial;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}
}
