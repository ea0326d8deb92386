/*
 * Highlights the sortie maximum label in the sortie selection window. Command "m104" creates a
 * step that puts a focus circle around the label and completes at once; any other command raises a
 * warning. The circle stays on screen through the rest of the drama and is destroyed in End before
 * base.End runs, so End expects "m104" to have run first.
 */
using System;
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//		m019_Tutorial1
///////////////////////////////////////////////////////////////////////////////
public class TutorialSortieSelect3 : TutorialPhaseSequenceBase
{
    /// <summary>
    /// Step that is running now. It is null between commands, in which case IsTutorialCommandDone
    /// returns false.
    /// </summary>
    TutorialSortieSelectBase			m_current = null;
	MapMain							m_map_main;
	SimMain							m_sim_main;
	FocusCircle						m_focus;
	PointingArrow					m_arrow;

	public TutorialSortieSelect3()
	{}

	protected override string DramaFilePath {get{ return "Tutorial/ingame/map_20";}}
	public override int PhaseNumber{get{return 27;}}
	public override TutorialType TutorialType{get{return TutorialType.Ingame;}}	// tutorialTypeなのでIngame
	
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	
	protected override void OnTutorialCommand(string param)
	{
		switch(param){
		case "m104":
			{
				m_current = new TutorialSortieSelect3_1(this);
			}
			break;
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	
	/// <summary>
	/// Returns true once for each finished step, then clears it until the next command arrives.
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		if (null == m_current){
			return(false);
		}
		
		bool result = m_current.IsTutorialCommandDone();
		if ( true == result ){
			m_current = null;
		}
		return(result);
	}

	public override void Update()
	{
		if (null != m_current){
		    m_current.Update();
		}
		base.Update();
	}

	public override void End()
	{
		// Destroys the circle that the "m104" step created; the step itself never removes it.
		UnityEngine.Object.Destroy(m_focus.gameObject);
		base.End();
	}

	abstract class TutorialSortieSelectBase
	{
		#region Public API

		public bool IsTutorialCommandDone()
		{
			return(m_done);
		}

		public void Update()
		{
			m_proc.Execute();
		}

		public virtual bool DummyCommunication(System.Type type, Action<bool, ServerWebResponse> callback)
		{
			return(false);    // 何もしない
		}

		#endregion


		protected bool			m_done = false;
		protected TutorialSortieSelect3			m_tutorial;
		
		
		protected Procedure		m_proc = new Procedure();
		
		protected TutorialSortieSelectBase(TutorialSortieSelect3 tutorial)
		{
			m_tutorial = tutorial;
		}
	}

	class TutorialSortieSelect3_1 : TutorialSortieSelectBase
	{
		public TutorialSortieSelect3_1(TutorialSortieSelect3 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();

			// The label is read through a static accessor, so no SimMain or window field is needed
			// here.
			var label = SortieSelectWindow.GetSortieMaxLabel();

			// The circle is three times the label's size. For example, an 80x20 label gives
			// 240x60. No callback is set, so no tap is awaited.
			m_tutorial.m_focus.SetTarget(label.gameObject, label.width * 3, label.height * 3, Vector3.zero, null);
			
			// Marked done at once, so the drama continues while the highlight stays visible.
			m_done = true;
		}
	}
}
