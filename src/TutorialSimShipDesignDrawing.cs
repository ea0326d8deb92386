/*
 * Pans the sim camera to the selected ship and highlights the ship design drawing control in the
 * fleet-set UI. Command "s107" creates the focus circle and arrow and completes at once, leaving
 * them on screen while the drama continues. Command "s108" destroys them and completes, so it
 * expects "s107" to have run first. Any other command raises a warning.
 */
using System;
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//		m107_Tutorial1
///////////////////////////////////////////////////////////////////////////////
public class TutorialSimShipDesignDrawing : TutorialPhaseSequenceBase
{
    /// <summary>
    /// Step that is running now. It is null between commands, in which case IsTutorialCommandDone
    /// returns false.
    /// </summary>
    TutorialSimShipDesignDrawingBase	m_current = null;
	MapMain							m_map_main;
	SimMain							m_sim_main;
	FocusCircle						m_focus;
	PointingArrow					m_arrow;

	public TutorialSimShipDesignDrawing()
	{}

	protected override string DramaFilePath {get{ return "Tutorial/ingame/sim_12";}}
	public override int PhaseNumber{get{return 29;}}
	public override TutorialType TutorialType{get{return TutorialType.Ingame;}}	// tutorialTypeなのでIngame
	
	protected override void OnTutorialCommand(string param)
	{
		switch(param){
		case "s107":
			{
				// Fetched before the step is created, because the "s107" step reads m_sim_main in
				// its constructor.
				m_sim_main = SimMain.GetSimMain();
				m_current = new TutorialSimShipDesignDrawing1(this);
			}
			break;
		case "s108":
			{
				m_current = new TutorialSimShipDesignDrawing2(this);
			}
			break;
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	
	/// <summary>
	/// Returns true once for each finished step and then clears it, so later polls return false
	/// until the next command.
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

	abstract class TutorialSimShipDesignDrawingBase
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
		protected TutorialSimShipDesignDrawing			m_tutorial;
		
		
		protected Procedure		m_proc = new Procedure();
		
		protected TutorialSimShipDesignDrawingBase(TutorialSimShipDesignDrawing tutorial)
		{
			m_tutorial = tutorial;
		}
	}

	class TutorialSimShipDesignDrawing1 : TutorialSimShipDesignDrawingBase
	{
		public TutorialSimShipDesignDrawing1(TutorialSimShipDesignDrawing tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			// Moves the camera over 0.2 to the selected ship, keeping the current rotation and
			// orthographic size.
			Vector3 pos = tutorial.m_sim_main.GetFleetSetManager.m_selected_sim_ship.transform.position;
			Quaternion rot = tutorial.m_sim_main.GetCamera.transform.rotation;
			float orthographic = tutorial.m_sim_main.GetCamera.camera.orthographicSize;
			tutorial.m_sim_main.GetCamera.MoveHorizontal(pos, rot, orthographic, 0.2f, UITweener.Method.EaseInOut);

			GameObject go = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.ShipDesignDrawing;
			// The sprite is read from the control itself, not from its children.
			UISprite sprite = go.GetComponent<UISprite>();

			Bounds bound = sprite.CalculateBounds();

			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			// A null callback means no tap is awaited; the highlight stays until "s108" removes
			// it, and the step is marked done straight away.
			m_tutorial.m_focus.SetTarget(go, (int)(bound.size.x * 2), (int)(bound.size.y * 2), Vector3.zero, null);
			
			m_done = true;
		}
	}

	class TutorialSimShipDesignDrawing2 : TutorialSimShipDesignDrawingBase
	{
		public TutorialSimShipDesignDrawing2(TutorialSimShipDesignDrawing tutorial) : base(tutorial)
		{
			// Destroys the objects that the "s107" step left in the outer fields.
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			m_done = true;
		}
	}
}
