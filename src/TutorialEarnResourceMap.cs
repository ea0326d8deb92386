/*
 * Tutorial phase 17, which plays drama map_02_map. Command m109 rings the map's sim button with an
 * arrow below it, and the step ends when the ring is tapped. Other commands raise a warning. When
 * the phase ends, it queues the SIM_EarnResource in-game tutorial.
 */
using System;
using UnityEngine;

public class TutorialEarnResourceMap : TutorialPhaseSequenceBase
{
	TutorialEarnResourceBase	m_current = null;

	MapMain			m_map_main = null;
	SimMain			m_sim_main = null;
	FocusCircle		m_focus = null;
	PointingArrow	m_arrow = null;

	#region properties
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_02_map"; } }
	public override int PhaseNumber { get { return 17; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }
	#endregion

	#region override
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		switch( param )
		{
		case "m109"	:
			m_map_main = MapMain.Instance;
			m_current = new TutorialEarnResource1( this );
			break;
		default		:
			TutorialCommandWarning( param );
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// False until a step exists and reports done; the finished step is then dropped.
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
		if( m_current != null ){ m_current.Update(); }
		base.Update();
	}

	public override void End()
	{
		base.End();

		// Runs after base.End, so the next tutorial is queued only once this phase has closed.
		TutorialManager.RequestTutorial_Ingame( new TutorialIngameDef[]{ TutorialIngameDef.SIM_EarnResource } );
	}
	#endregion

	#region classes
	abstract class TutorialEarnResourceBase
	{
		protected		bool								m_done = false;
		protected		TutorialEarnResourceMap				m_tutorial = null;

		protected		Procedure							m_proc = new Procedure();

		/// <summary>
		/// Keeps the owning phase so the step can reach its map and the shared ring and arrow
		/// fields.
		/// </summary>
		public TutorialEarnResourceBase( TutorialEarnResourceMap tutorial )
		{
			m_tutorial = tutorial;
		}

		public bool IsTutorialCommandDone()
		{
			return m_done;
		}

		public void Update()
		{
			m_proc.Execute();
		}

		public virtual bool DummyCommunication( Type type, Action<bool,ServerWebResponse> callback )
		{
			return false;
		}
	}

	class TutorialEarnResource1 : TutorialEarnResourceBase
	{
		public TutorialEarnResource1( TutorialEarnResourceMap tutorial ) : base( tutorial )
		{
			// The ring and arrow are stored on the owning phase, not on the step; the tap handler
			// destroys both.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			GameObject sim_button = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			UISprite sim_sprite = sim_button.GetComponent<UISprite>();

			Bounds bounds = sim_sprite.CalculateBounds();

			// 指差し設定
			m_tutorial.m_arrow.SetTarget( sim_sprite, UIAnchor.Side.Bottom, new Vector3( 0, 0, 0 ) );
			// Doubled sprite bounds are truncated after the multiply, so 50.4 x 30.2 gives 100 x
			// 60.
			m_tutorial.m_focus.SetTarget( sim_button, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, WaitTapSim );
		}

		/// <summary>
		/// Plays the select sound and removes the ring and arrow; unlike the resource-ship phase,
		/// it does not call the sim button's onClick.
		/// </summary>
		void WaitTapSim( GameObject go ) {
			SeManager.PlaySelect();	// 選択音再生

			GameObject.Destroy( m_tutorial.m_arrow.gameObject );
			GameObject.Destroy( m_tutorial.m_focus.gameObject );
			m_done = true;
		}
	}
	#endregion classes
}
