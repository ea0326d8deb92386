/// <summary>
/// Phase 20 (monster battle) plays its drama and warns on any command it is given.
/// </summary>
public class TutorialMonster : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/rts_06"; } }
	public override int PhaseNumber { get { return 20; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}
