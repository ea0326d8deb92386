/*
 * An ingame tutorial phase that only plays its drama script. Every command from the script raises
 * a warning, and IsTutorialCommandDone reports each one as finished immediately, so the script
 * never waits on player input.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//		m019_Tutorial1
///////////////////////////////////////////////////////////////////////////////
public class TutorialSortieSelect2 : TutorialPhaseSequenceBase
{
	public TutorialSortieSelect2()
	{}

	protected override string DramaFilePath {get{ return "Tutorial/ingame/map_19";}}
	public override int PhaseNumber{get{return 26;}}
	public override TutorialType TutorialType{get{return TutorialType.Ingame;}}	// tutorialTypeなのでIngame
	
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
		// Always true, so the drama script continues without waiting.
		return(true);
	}
}
