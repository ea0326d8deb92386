/*
 * Tutorial phase 14, which plays drama sim_10. Each command only raises TutorialCommandWarning and
 * counts as done at once, so nothing waits.
 */
using UnityEngine;

public class TutorialChat : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_10"; } }
	public override int PhaseNumber { get { return 14; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning( param );
	}

	protected override bool IsTutorialCommandDone()
	{
		return	true;
	}
}
