using UnityEngine;

/// <summary>
/// First page of the debug menu: one button for each other page.
/// </summary>
public class DebugTopMenu : AbstractDebugMenu
{
	public override void OnGUI()
	{
		float x = 50f;
		float y = 50f;
		float x_space = 200f;
		float y_space = 100f;
		int count = 0;

		foreach (AbstractDebugMenu menu in manager.debug_menu)
		{
			if (menu.ThisState() == ThisState())
			{
				continue;
			}
			// Four buttons a row.
			manager.CreateGUIButton(x + (count % 4) * x_space, y + (count / 4) * y_space, menu.GetMenuName(), menu.ThisState());
			count++;
		}
	}

	public override string GetMenuName()
	{
		return "TOP";
	}

	public override DebugState ThisState()
	{
		return DebugState.Top;
	}

	public override DebugState PrevState()
	{
		return DebugState.Close;
	}
}
