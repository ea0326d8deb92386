/*
 * Tutorial phase 22, which plays drama map_16. Every command only raises TutorialCommandWarning
 * and is reported done at once, so the drama never waits.
 */
using UnityEngine;

public class TutorialEventArea : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_16"; } }
	public override int PhaseNumber { get { return 22; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone()
	{
		return	true;
	}
}
