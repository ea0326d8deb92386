/*
 * Extends the scout tutorial test so that the random-tap monkey component is destroyed as soon as
 * the phase-end wait starts, before the base wait runs.
 */
using UnityEngine;
using System.Collections;

public class mantis3926 : IngameTutorial_32_map_scout {

	public TutorialMonkey monkey;

	protected override IEnumerator WaitForPhaseEnd(){
		GameObject.Destroy (monkey);
		return base.WaitForPhaseEnd ();
	}
}
