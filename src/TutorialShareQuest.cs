/*
 * Tutorial phase 23, which plays drama map_17. Every command only raises TutorialCommandWarning
 * and is reported done at once, so the drama never waits.
 */
using UnityEngine;

public class TutorialShareQuest : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_17"; } }
	public override int PhaseNumber { get { return 23; } }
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
