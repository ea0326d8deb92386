/*
 * Tutorial phase 2, which plays drama rts_02. Every command gets TutorialCommandWarning and is
 * reported done at once, so the drama never blocks on one.
 */
using UnityEngine;

public class TutorialCrew : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/rts_02"; } }
	public override int PhaseNumber { get { return 2; } }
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
