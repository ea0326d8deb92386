/*
 * After the login bonus closes, switches from sim to map. PhaseTest waits 3 s and then closes the
 * tutorial explanation.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_18_map_pvp : IngameTutorialTestBase {
    protected override IEnumerator Prepare_FromAgitoToIngameTutorial() {
        yield return StartCoroutine(CloseLoginBouns());
        ButtonClickUtil.OnClickSim2Map();
    }

    protected override IEnumerator PhaseTest() {
        yield return new WaitForSeconds(3.0f);
        yield return StartCoroutine(CloseTutorialExplanation());
    }
}
