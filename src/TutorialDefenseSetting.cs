/*
 * Tutorial phase 15, which plays drama sim_11. Command s106 starts a step that rings the PvP
 * button and then the defense button; s107 closes the sortie window. Update drives the active step
 * each frame, and the drama's wait for a command ends when that step sets m_done.
 */
using System;
using UnityEngine;

public class TutorialDefenseSetting : TutorialPhaseSequenceBase
{
	TutorialDefenseSettingBase			m_current = null;

	#region properties
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_11"; } }
	public override int PhaseNumber { get { return 15; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }
	#endregion

	#region override
	protected override void OnTutorialCommand(string param)
	{
		switch( param )
		{
		case "s107"	:	m_current = new TutorialDefenseSetting_2(); break;
		case "s106"	:	m_current = new TutorialDefenseSetting_1(); break;
		default		: TutorialCommandWarning(param); break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// With no active step this reports false; a finished step is dropped so the next command
		// starts fresh.
		if( m_current == null ){ return false; }

		bool ret = m_current.IsTutorialCommandDone();
		if( ret == true )
		{
			m_current = null;
		}

		return ret;
	}

	public override void Update()
	{
		// The step runs before base.Update, so a step finishing this frame is seen by the base in
		// the same frame.
		if (m_current != null)
			m_current.Update();

		base.Update();
	}
	#endregion
}

public abstract class TutorialDefenseSettingBase
{
	protected bool				m_done = false;	// 終了しているか

	protected SimMain			m_sim_main = null;
	protected FocusCircle		m_focus = null;
	protected PointingArrow		m_arrow = null;

	/// <summary>
	/// Each step stores its current stage function in m_proc.Func and sets the next one before it
	/// returns; Update runs m_proc each frame.
	/// </summary>
	protected Procedure m_proc = new Procedure();

	#region Users	
	public bool IsTutorialCommandDone()
	{
		return m_done;
	}
	public void Update()
	{
		m_proc.Execute();
	}
	/// <summary>
	/// Each call creates new objects, so it should run once per step; DestroyFocusArrow removes
	/// them.
	/// </summary>
	public void CreateFocusArrow()
	{
		m_focus = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
	}
	public void DestroyFocusArrow()
	{
		if (m_focus != null)
		{
			UnityEngine.Object.Destroy(m_focus.gameObject);
		}
		if (m_arrow != null)
		{
			UnityEngine.Object.Destroy(m_arrow.gameObject);
		}
	}
	#endregion
}

// PvPの守りタップ
public class TutorialDefenseSetting_1 : TutorialDefenseSettingBase
{
	#region implementation
	public TutorialDefenseSetting_1()
	{
		m_sim_main = SimMain.GetSimMain();
		CreateFocusArrow();

		m_proc.Func = TapPvp;
	}

	void TapPvp()
	{
		GameObject	pvp_button = m_sim_main.GetSimUI.m_sim_main_ui.PvPButton;
		BoxCollider	box = pvp_button.GetComponent<BoxCollider>();
		Action<GameObject> tapFunc = (GameObject obj) =>
		{
			UIEventListener.Get(pvp_button).onClick(pvp_button);
		};
		
		// The size is cast before doubling: a 100.6 x 40.3 collider gives 100 x 40, then a 200 x
		// 80 ring. Tapping the ring calls the button's own onClick.
		m_focus.SetTarget(pvp_button, (int)box.size.x * 2, (int)box.size.y * 2, Vector3.zero, tapFunc);
		m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Top, Vector3.zero);
		
		m_proc.Func = WaitSortieSelect;
	}

	void WaitSortieSelect()
	{
		// Polls every Update until the sortie window exists, then moves the same ring and arrow
		// onto the defense button.
		if (SortieSelectWindow.Instance != null) {
			PvPMenu		pvp_menu = SortieSelectWindow.GetPvPMenu().GetComponent<PvPMenu>();
			GameObject	def_button = pvp_menu.m_defense_button.gameObject;
			BoxCollider	box = def_button.GetComponent<BoxCollider>();
			Action<GameObject> tapFunc = (GameObject obj) =>
			{
				UIEventListener.Get(def_button).onClick(def_button);
				
				DestroyFocusArrow();
				m_done = true;
			};
			
			m_focus.SetTarget(def_button, (int)box.size.x * 2, (int)box.size.y * 2, Vector3.zero, tapFunc);
			m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Top, Vector3.zero);
			
			// Clearing Func stops polling; the step now waits for the tap callback to set m_done.
			m_proc.Func = null;
		}
	}
	#endregion
}

// 資源艦選択（何もしない）
public class TutorialDefenseSetting_2 : TutorialDefenseSettingBase
{
	public TutorialDefenseSetting_2()
	{
		// Finishes within the constructor, so the next IsTutorialCommandDone check returns true.
		SortieSelectWindow.CloseWindow();

		m_proc.Func = null;
		m_done = true;
	}
}
