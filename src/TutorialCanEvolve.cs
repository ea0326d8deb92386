/*
 * Tutorial phase 31, which plays drama sim_14. It ignores every command without a warning and
 * reports each command as done at once.
 */
using UnityEngine;

public class TutorialCanEvolve : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_14"; } }
	public override int PhaseNumber { get { return 31; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
	}

	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}
