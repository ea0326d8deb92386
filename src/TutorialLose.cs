/*
 * Tutorial phase 35, which plays drama rts_08. Every command only raises TutorialCommandWarning
 * and is reported done at once, so the drama never waits.
 */
using UnityEngine;

public class TutorialLose : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/rts_08"; } }
	public override int PhaseNumber { get { return 35; } }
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
