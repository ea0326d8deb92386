/*
 * Waits until the drama scene is current, gives it four seconds, then presses drama skip.
 */
using UnityEngine;
using System.Collections;

public class TutorialDramaTest : TutorialTestBase
{
	protected override IEnumerator PhaseTest()
	{
		while( !SceneManager.IsCurrentScene( "drama" ) ) {
			yield return null;
		}
		yield return new WaitForSeconds( 4.0f );

		ButtonClickUtil.OnClickDramaSkip();
	}
}
