/*
 * After the login bonus closes, opens the mission screen from sim and returns at once.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_13_daily_mission : IngameTutorialTestBase {
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial() {
        yield return StartCoroutine( CloseLoginBouns() );
        ButtonClickUtil.OnClickSim2Mission();
	}
}
