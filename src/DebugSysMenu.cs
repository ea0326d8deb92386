using UnityEngine;

/// <summary>
/// System page: the monkey tests (random taps every other frame; the chimpanzee one repeats the last
/// real tap) and the game speed.
/// </summary>
public class DebugSysMenu : AbstractDebugMenu
{
	public override void OnGUI()
	{
		float x = 50f;
		float y = 50f;
		float x_space = 200f;
		int x_count = 0;

		if (GUI.Button(GetRect(x + x_count++ * x_space, y, 120f, 60f), "MONKEY\n" + DebugManager.monkeyTest))
		{
			DebugManager.monkeyTest = !DebugManager.monkeyTest;
		}
		if (GUI.Button(GetRect(x + x_count++ * x_space, y, 120f, 60f), "CHIMPANZEE\n" + DebugManager.chimpanzeeTest))
		{
			DebugManager.chimpanzeeTest = !DebugManager.chimpanzeeTest;
		}
		// Steps through 1, 2 and 4 times speed.
		if (GUI.Button(GetRect(x + x_count++ * x_space, y, 120f, 60f), "SPEED x" + Time.timeScale))
		{
			Time.timeScale = (Time.timeScale >= 4f) ? 1f : Time.timeScale * 2f;
		}
	}

	public override string GetMenuName()
	{
		return "SYSTEM";
	}

	public override DebugState ThisState()
	{
		return DebugState.System;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}
}
