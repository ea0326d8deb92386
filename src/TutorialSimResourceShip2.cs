/*
 * Guides the player to tap the gold resource ship in the sim scene, then the fleet upgrade button,
 * then the upgrade button of the upgrade info window. The drama commands "m113" and "m114" each
 * create a step object. Update drives that step's Procedure, and IsTutorialCommandDone polls its
 * m_done flag and clears the step once it is set. The "m113" step creates the focus circle and
 * arrow, moves them across its three stages, and destroys them in its last tap callback. The
 * "m114" step finishes as soon as it exists.
 */
using System;
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//		m112_Tutorial1
///////////////////////////////////////////////////////////////////////////////
public class TutorialSimResourceShip2 : TutorialPhaseSequenceBase
{
    /// <summary>
    /// Step that is running now. It is null between commands, in which case IsTutorialCommandDone
    /// returns false.
    /// </summary>
    TutorialSimResourceShip2Base	m_current = null;
	MapMain							m_map_main;
	SimMain							m_sim_main;
	FocusCircle						m_focus;
	PointingArrow					m_arrow;
	Drama.TimeCounter m_timer;

	public TutorialSimResourceShip2()
	{}

	protected override string DramaFilePath {get{ return "Tutorial/ingame/map_22_sim_b";}}
	public override int PhaseNumber{get{return 38;}}
	public override TutorialType TutorialType{get{return TutorialType.Ingame;}}	// tutorialTypeなのでIngame
	
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	
	protected override void OnTutorialCommand(string param)
	{
		switch(param){
		case "m113":	// ゴールド資源の選択
		{
			// SimMain is fetched only for "m113", the one step whose stages read
			// m_tutorial.m_sim_main.
			m_sim_main = SimMain.GetSimMain();
			m_current = new TutorialSimResourceShip2_1(this);
		}
			break;
		case "m114":	// ゴールド資源 > アップグレード
		{
			m_current = new TutorialSimResourceShip2_2(this);
		}
			break;
		}
	}
	
	/// <summary>
	/// Returns true once for each finished step, then clears it so polls return false until the
	/// next command arrives.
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

	abstract class TutorialSimResourceShip2Base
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
		protected TutorialSimResourceShip2			m_tutorial;
		
		
		protected Procedure		m_proc = new Procedure();
		
		protected TutorialSimResourceShip2Base(TutorialSimResourceShip2 tutorial)
		{
			m_tutorial = tutorial;
		}
	}

	class TutorialSimResourceShip2_1 : TutorialSimResourceShip2Base
	{
		public TutorialSimResourceShip2_1(TutorialSimResourceShip2 tutorial) : base(tutorial)
		{
			// Both objects are created unconditionally and assigned to the outer fields, so all
			// three stages of this step share them.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			// Stage order is TapShip, TapUpgrade, TapOK. Each stage advances only from its tap
			// callback.
			m_proc.Func = TapShip;
		}

		void TapShip()
		{
			SimShip gold_ship = null;
			// Picks the first ship in the fleet-set list whose type is RESOURCE_GOLD. List order
			// decides which ship is chosen when several match.
			var list = m_tutorial.m_sim_main.GetFleetSetManager.m_ship_list.ToArray();
			foreach (var ship in list)
			{
				if (ship.m_ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
				{
					gold_ship = ship;
					break;
				}
			}
			if (gold_ship == null)
			{
				Debug.Assert(false);
			}
			// Pans the camera to the ship's position over 0.1, keeping the current rotation and
			// orthographic size.
			m_tutorial.m_sim_main.GetCamera.MoveHorizontal(
				gold_ship.gameObject.transform.position,
				m_tutorial.m_sim_main.GetCamera.transform.localRotation,
				m_tutorial.m_sim_main.GetCamera.camera.orthographicSize,
				0.1f,
				UITweener.Method.EaseInOut);

			Action<GameObject> ship_func = (GameObject obj) => 
			{
				// The tap is passed on to the ship's own OnTapEvent before the step moves on to
				// the upgrade button.
				gold_ship.OnTapEvent();
				m_proc.Func = TapUpgrade;
			};
			// The focus follows the ship's 3D object raised 10 units. The arrow points at the
			// focus circle itself, shifted 40 down, rather than at a sprite.
			m_tutorial.m_focus.SetTarget_3D(gold_ship.gameObject, 300,300, Vector3.up * 10f, 300, 300, ship_func);
			m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus.circle, UIAnchor.Side.Top, Vector3.down * 40);

			m_proc.Func = null;
		}

		void TapUpgrade()
		{
			var upgradeButton = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button;
			GameObject go = upgradeButton.gameObject;
			UISprite sprite = go.GetComponentInChildren<UISprite>();
			
			Bounds bound = sprite.CalculateBounds();
			
			Action<GameObject> cb = (GameObject obj) =>
			{
				// After this click the next stage, TapOK, reads ShipUpgradeInfoWindow.Instance, so
				// the upgrade window is expected to be open by then.
				UIEventListener.Get(go).onClick(go);

				m_proc.Func = TapOK;
			};
			
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			// Twice the sprite bounds, truncated to int. For example, 120x50 gives 240x100.
			m_tutorial.m_focus.SetTarget(go, (int)(bound.size.x * 2), (int)(bound.size.y * 2), Vector3.zero, cb);
			
			m_proc.Func = null;
		}

		void TapOK()
		{
			var window = ShipUpgradeInfoWindow.Instance;
			if (window == null)
			{
				Debug.Assert(false);
			}
			GameObject go = window.UpgradeButton;
			UISprite sprite = go.GetComponentInChildren<UISprite>();
			
			Bounds bound = sprite.CalculateBounds();
			
			Action<GameObject> cb = (GameObject obj) =>
			{
				UIEventListener.Get(go).onClick(go);
				UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
				UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
				// Set only after both highlight objects are destroyed, so the command finishes
				// with nothing left on screen.
				m_done = true;
			};
			
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			m_tutorial.m_focus.SetTarget(go, (int)(bound.size.x * 2), (int)(bound.size.y * 2), Vector3.zero, cb);
			
			m_proc.Func = null;
		}
	}

	/// <summary>
	/// Completes the moment it is created, so command "m114" finishes without any highlight or
	/// player input.
	/// </summary>
	class TutorialSimResourceShip2_2 : TutorialSimResourceShip2Base
	{
		public TutorialSimResourceShip2_2(TutorialSimResourceShip2 tutorial) : base(tutorial)
		{
			m_done = true;
		}
	}
}
