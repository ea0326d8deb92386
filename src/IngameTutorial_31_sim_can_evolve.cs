/*
 * Preparation yields one frame and does nothing else; every other step is inherited from the base
 * class.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_31_sim_can_evolve : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return null;
	}
}
