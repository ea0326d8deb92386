/*
 * Tutorial phase 33, which plays drama map_02_sim. Command m105 pans the sim camera to building 5,
 * and m106 waits for that building's icon, then rings it in 3D mode. The step ends when the icon
 * is tapped. Each step's Update runs before the phase's own Update.
 */
using System;
using UnityEngine;

public class TutorialEarnResourceSim : TutorialPhaseSequenceBase
{
	TutorialEarnResourceBase	m_current = null;

	MapMain			m_map_main = null;
	SimMain			m_sim_main = null;
	FocusCircle		m_focus = null;
	PointingArrow	m_arrow = null;

	#region properties
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_02_sim"; } }
	public override int PhaseNumber { get { return 33; } }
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
		case "m105"	:
			m_sim_main = SimMain.GetSimMain();
			m_current = new TutorialEarnResource2( this );
			break;
		case "m106"	:
			// This step reads m_tutorial.m_sim_main, which only m105 sets, so m105 must come first
			// in this phase.
			m_current = new TutorialEarnResource3( this );
			break;
		default		:
			TutorialCommandWarning( param );
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// False while no step exists; a finished step is dropped so the next command starts fresh.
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
	#endregion

	#region classes
	abstract class TutorialEarnResourceBase
	{
		protected		bool								m_done = false;
		protected		TutorialEarnResourceSim				m_tutorial = null;

		protected		Procedure							m_proc = new Procedure();

		public TutorialEarnResourceBase( TutorialEarnResourceSim tutorial )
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

	class TutorialEarnResource2 : TutorialEarnResourceBase
	{
		SimBuilding m_gold_ship = null;

		public TutorialEarnResource2( TutorialEarnResourceSim tutorial ) : base( tutorial )
		{
			// If building 5 is absent, the step ends at once without moving the camera.
			m_gold_ship = m_tutorial.m_sim_main.GetBuildingManager.GetSimBuilding( 5 );
			if( m_gold_ship == null )
			{
				m_done = true;
				return;
			}

			Vector3 pos = m_gold_ship.transform.position;
			// Keeps the camera's current rotation and orthographic size and changes only position,
			// with a 0.2 ease-in-out move.
			m_tutorial.m_sim_main.GetCamera.MoveHorizontal( pos, m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation, m_tutorial.m_sim_main.GetCamera.camera.orthographicSize, 0.2f, UITweener.Method.EaseInOut );
			// Done right after starting the move, so the drama does not wait for the camera to
			// arrive.
			m_done = true;
		}
	}

	class TutorialEarnResource3 : TutorialEarnResourceBase
	{
		SimBuilding m_gold_ship = null;

		public TutorialEarnResource3( TutorialEarnResourceSim tutorial ) : base( tutorial )
		{
			m_proc.Func = WaitResourceIcon;
		}

		void WaitResourceIcon() {
			// Checked again on every poll; if the building disappears, the step ends without a
			// highlight.
			m_gold_ship = m_tutorial.m_sim_main.GetBuildingManager.GetSimBuilding( 5 );
			if( m_gold_ship == null )
			{
				m_done = true;
				m_proc.Func = null;
				return;
			}

			GameObject go = (m_gold_ship.m_sim_icon != null) ? m_gold_ship.m_sim_icon.gameObject : null;
			// Keeps polling each Update until the building's sim icon exists.
			if (go != null)
			{
				m_tutorial.m_focus = FocusCircle.Create();
				m_tutorial.m_arrow = PointingArrow.Create();
				UISprite	sprite = go.transform.GetComponentInChildren<UISprite>();
				BoxCollider	box = go.GetComponent<BoxCollider>();
				// The ring is square, using twice the sprite height on both sides (a 64 height
				// gives 128 x 128). It sits 15 units above the icon in world space, with a tap box
				// of box.size.y squared.
				m_tutorial.m_focus.SetTarget_3D( go, (sprite.height * 2), (sprite.height * 2),
					new Vector3( 0f, 15f, 0f ), (int)box.size.y, (int)box.size.y, WaitTapGoldShip );
				m_tutorial.m_arrow.SetTarget( m_tutorial.m_focus, UIAnchor.Side.Top );

				m_proc.Func = null;
			}
		}

		/// <summary>
		/// go is the ring's target, the icon itself, which gets OnClick before the ring and arrow
		/// are removed.
		/// </summary>
		void WaitTapGoldShip( GameObject go ) {
			go.SendMessage( "OnClick" );
			GameObject.Destroy( m_tutorial.m_arrow.gameObject );
			GameObject.Destroy( m_tutorial.m_focus.gameObject );
			m_done = true;
		}
	}
	#endregion classes
}
