/*
 * Runs the TestNetWorkAccessor setup but puts only the intro tutorial into debug mode.
 */
using UnityEngine;
using UnityTest;

public class TestNetWorkAccessor_IngameTutorial : TestNetWorkAccessor
{
    public override void setTutorialState()
    {
        SingletonBase<DebugTutorial>.Instance.intro.do_debug=true;
        SingletonBase<DebugTutorial>.Instance.intro.selected_index = 15;
    }
}
