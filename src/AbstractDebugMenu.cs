/*
 * Base for the debug menus DebugManager switches between: each draws its buttons in OnGUI and
 * names its own state and the state Back returns to. DebugManager calls End on the menu it leaves
 * and Begin on the one it enters. The rect helpers forward to its singleton.
 */
using UnityEngine;

public abstract class AbstractDebugMenu
{
    public abstract void OnGUI();
    public abstract string GetMenuName();
    public abstract DebugState ThisState();
    public abstract DebugState PrevState();

    protected DebugManager manager { get { return SingletonBase<DebugManager>.Instance; } }

    public virtual void Begin()
    {

    }

    public virtual void End()
    {
    }

    protected Rect GetRect(float x, float y, float width, float height)
    {
        return manager.GetRect(x, y, width, height);
    }

    protected Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y)
    {
        return manager.GetRectBasedOnScreenSize(screen_width, x, screen_height, y);
    }

    protected Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y, float width, float height)
    {
        return manager.GetRectBasedOnScreenSize(screen_width, x, screen_height, y, width, height);
    }
}
