/*
 * Overrides both preparation and PhaseTest with a single one-frame wait, so the base flow runs
 * without any UI actions.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_15_sim_defense_setting : IngameTutorialTestBase {

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial() {
        yield return null;
	}

    protected override IEnumerator PhaseTest() {
        yield return null;
    }
}
