/*
 * Destroys the assigned TutorialMonkey component and then returns the base class's phase-end wait
 * unchanged.
 */
using System.Collections;
// 画面が真っ白になるかテスト

public class Mantis3471 : TutorialTestBase 
{
    public TutorialMonkey monkey;


    protected override IEnumerator WaitForPhaseEnd()
    {
        Destroy(monkey);
        return base.WaitForPhaseEnd(); 
    }
}
