/*
 * Sets dump_on to false and then runs the base Start coroutine, yielding until it finishes.
 */
using System.Collections;

public class TutorialJSONChecker : TutorialJSONDumper
{
    protected override IEnumerator Start()
    {
        dump_on = false;
        yield return StartCoroutine(base.Start());
    }
}
