/*
 * Tutorial phase 28, which plays drama map_22_map. Command m111 closes any open ship-got window,
 * then rings the map's sim button with an arrow above it. Tapping the ring removes the guides,
 * presses the button and ends the step. When the phase ends, it queues the SIM_ResourceShip
 * in-game tutorial.
 */
using System;
using UnityEngine;

public class TutorialMapResourceShip : TutorialPhaseSequenceBase
{
	TutorialMapResourceShipBase	m_current = null;

	MapMain			m_map_main = null;
	SimMain			m_sim_main = null;
	FocusCircle		m_focus = null;
	PointingArrow	m_arrow = null;

	#region properties
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_22_map"; } }
	public override int PhaseNumber { get { return 28; } }
	public override TutorialType TutorialType { get { return global::TutorialType.Ingame; } }
	#endregion

	#region override
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand( string param )
	{
		// There is no default branch, so other commands are ignored silently and
		// IsTutorialCommandDone stays false until m111 has arrived and been tapped.
		switch( param )
		{
		case "m111"	:
			m_map_main = MapMain.Instance;
			m_current = new TutorialMapResourceShip1( this );
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// False while no step exists; the finished step is dropped once it reports done.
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
		TutorialManager.RequestTutorial_Ingame( new TutorialIngameDef[]{ TutorialIngameDef.SIM_ResourceShip } );
	}
	#endregion

	#region classes
	abstract class TutorialMapResourceShipBase
	{
		protected		bool						m_done = false;
		protected		TutorialMapResourceShip		m_tutorial = null;

		protected		Procedure					m_proc = new Procedure();

		public TutorialMapResourceShipBase( TutorialMapResourceShip tutorial )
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

	class TutorialMapResourceShip1 : TutorialMapResourceShipBase
	{
		public TutorialMapResourceShip1( TutorialMapResourceShip tutorial ) : base( tutorial )
		{
			// The window is closed first so it does not sit over the highlighted sim button.
			MapShipGotWindow mapShipGotWindow = MapShipGotWindow.Instance;
			if (mapShipGotWindow != null) {
				mapShipGotWindow.m_window.Close();
			}

			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			GameObject sim_button = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			UISprite sim_sprite = sim_button.GetComponent<UISprite>();

			// The bounds are doubled and then truncated for the ring, so 50.4 x 30.2 gives 100 x
			// 60.
			Bounds bounds = sim_sprite.CalculateBounds();

			// 指差し設定
			Action<GameObject>	tapFunc = ( GameObject obj ) =>
			{
				// Object.Destroy takes effect only after the current update, so the ring and arrow
				// still exist while the button's onClick runs below.
				GameObject.Destroy( m_tutorial.m_arrow.gameObject );
				GameObject.Destroy( m_tutorial.m_focus.gameObject );
				UIEventListener.Get( sim_button ).onClick( sim_button );
				m_done = true;
			};
			m_tutorial.m_arrow.SetTarget( sim_sprite, UIAnchor.Side.Top, Vector3.zero );
			m_tutorial.m_focus.SetTarget( sim_button, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, tapFunc );
		}
	}
	#endregion classes
}
