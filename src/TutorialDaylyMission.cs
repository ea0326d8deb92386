/*
 * Tutorial phase 13, which plays drama sim_09. Each command only raises TutorialCommandWarning and
 * counts as done at once, so nothing waits.
 */
using UnityEngine;

public class TutorialDaylyMission : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_09"; } }
	public override int PhaseNumber { get { return 13; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone()
	{
		return	true;
	}
}
