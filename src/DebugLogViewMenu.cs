/*
 * Menu entry for the log viewer. Entering it turns DebugLogView on and leaving turns it off. OnGUI
 * stays empty because the viewer draws itself.
 */
using UnityEngine;

public class DebugLogViewMenu : AbstractDebugMenu
{
    public override void OnGUI()
    {
    }

    public override string GetMenuName()
    {
        return "LOG View";
    }

    public override DebugState ThisState()
    {
        return DebugState.LogView;
    }

    public override DebugState PrevState()
    {
        return DebugState.Top;
    }

    public override void Begin()
    {
        SingletonBase<DebugLogView>.Instance.Enable(true);

        base.Begin();
    }

    public override void End()
    {
        SingletonBase<DebugLogView>.Instance.Enable(false);

        base.End();
    }
}
