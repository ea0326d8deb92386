/*
 * Single-shot step that disables the finger gesture tap-point event if that handler exists,
 * unlocks UI touch and finishes inside its constructor.
 */
using UnityEngine;

/// <summary>
/// タップをキルするための人
/// FGチュートリアルを挟むための人
/// </summary>
public class TutorialSim1_KillTouch : TutorialSimBase
{
	public TutorialSim1_KillTouch()
	{
		// シングルタップだとfgが挟まって邪魔
		if (SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.TapPoint].Enabled = false;
		}

		UIManager.UnlockTouch();
		
		m_done = true;
	}
}
