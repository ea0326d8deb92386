/*
 * Tutorial phase 24, which plays drama map_18. Commands are accepted without any action or
 * warning, and each one is reported done immediately.
 */
using UnityEngine;

public class TutorialExpedition : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_18"; } }
	public override int PhaseNumber { get { return 24; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }

	#region override
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		// OnTutorialCommandはGlobalPhaseで実行されるが、map_18には[m100]が存在するため
		// TutorialCommandWarningを行わないように変更
	}

	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
	#endregion
}
