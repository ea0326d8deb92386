/*
 * After the login bonus closes, opens the chat screen from the sim scene and returns at once.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_14_sim_chat : IngameTutorialTestBase {
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial() {
        yield return StartCoroutine(CloseLoginBouns());
        ButtonClickUtil.OnClickSim2Chat();
	}
}
