/*
 * Runs the first home-port tutorial phase. Touch is locked when the phase begins. Each drama
 * string creates a TutorialSimBase step in m_current, which Update ticks and IsTutorialCommandDone
 * polls until it reports m_done. Unlike the RTS steps, each sim step owns its own focus circle and
 * arrow. TutorialSimBase provides helpers to find the first ship and the newest built ship in the
 * fleet.
 */
using System;
using UnityEngine;

/// <summary>
/// 母港チュートリアル1
/// </summary>
public class TutorialSim1 : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath { get { return "Tutorial/intro/sim_01";} }
    public override TutorialType TutorialType { get{ return TutorialType.Intro; } }
    public override int PhaseNumber{ get{ return 10; } }

	TutorialSimBase m_current;

    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();
    }

	public override void Begin( Action callbackDone )
	{
        // Touch stays locked until the drama sends s0_unlock_touch.
        UIManager.LockTouch(); 
		base.Begin(callbackDone);
	}

    protected override void OnTutorialCommand( string param )
    {
        switch( param )
        {
        case "s0_unlock_touch":
            UIManager.UnlockTouch();
            m_current = new TutorialSim1_Null();
            break;
        case "s1":
            m_current = new TutorialSim1_BuildShip_1();
            break;
		case "s2":
			m_current = new TutorialSim1_BuildShip_2();
			break;
		case "s3":
			m_current = new TutorialSim1_BuildShip_3();
			break;
		case "s4":
			m_current = new TutorialSim1_Pub_1();
			break;
		case "s5":
			m_current = new TutorialSim1_Gacha_1();
			break;
		case "s5_wait_direction":
			m_current = new TutorialSim1_Gacha_WaitDirection();
			break;
        case "s6_kill_touch":
            m_current = new TutorialSim1_KillTouch();
            break;
		case "s11":
			m_current = new TutorialSim1_UpgradeShip_1();
			break;
		case "s12":
			m_current = new TutorialSim1_UpgradeShip_2();
			break;
		case "s16":
			m_current = new TutorialSim1_MapButton_1();
			break;
        // An unknown command still gets a TutorialSim1_Null, which is already done, so the next
        // poll completes it.
        default:
	      m_current = new TutorialSim1_Null();
          TutorialCommandWarning(param);
          break;
        }
    }

    protected override bool IsTutorialCommandDone()
    {
		if (m_current == null)
			return false;

        bool is_done = m_current.IsTutorialCommandDone();
        if( is_done ) m_current = null;

        return is_done;
    }

	public override void Update()
	{
		if (m_current != null)
			m_current.Update();

		base.Update();
	}
}

public abstract class TutorialSimBase
{
	protected bool m_done;
	protected SimMain m_sim_main;
	protected FocusCircle m_focus;
	protected PointingArrow m_arrow;
    protected Procedure m_proc = new Procedure();

	protected TutorialSimBase(){}

	public bool IsTutorialCommandDone()
	{
		return m_done;
	}

	public void Update()
	{
		m_proc.Execute();
	}

	/// <summary>
	/// Returns the first ship the fleet list enumerates. It returns null when m_sim_main is unset
	/// or the list is empty.
	/// </summary>
	public SimShip GetMotherShip()
	{
		SimShip ss = null;

		if (m_sim_main != null)
		{
			foreach (var ship in m_sim_main.GetFleetSetManager.m_ship_list)
			{
				ss = ship;
				break;
			}
		}
		return ss;
	}

	/// <summary>
	/// Picks the ship with the largest m_user_ship_id and keeps the earlier one on ties; ids 5, 12
	/// and 9 give the ship with 12.
	/// </summary>
	public SimShip GetNewBuildShip()
	{
		SimShip ss = null;

		if (m_sim_main != null)
		{
			foreach (var ship in m_sim_main.GetFleetSetManager.m_ship_list)
			{
				if (ss == null)
				{
					ss = ship;
				}
				else
				{
					if (ship.m_user_ship_id > ss.m_user_ship_id)
						ss = ship;
				}
			}
		}
		return ss;
	}

	public void CreateFocusArrow()
	{
		m_focus = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
	}

	/// <summary>
	/// The null checks let this run even when CreateFocusArrow was never called.
	/// </summary>
	public void DestroyFocusArrow()
	{
		if (m_focus != null)
			UnityEngine.Object.Destroy(m_focus.gameObject);

		if (m_arrow != null)
			UnityEngine.Object.Destroy(m_arrow.gameObject);
	}
}

public class TutorialSim1_Null : TutorialSimBase
{
	public TutorialSim1_Null() : base()
	{
	    // Set in the constructor, so the first poll completes the command.
	    m_done = true;
	}
}

/// <summary>
/// s1 建造ボタン1
/// </summary>
public class TutorialSim1_BuildShip_1 : TutorialSimBase
{
	SelectTabMenu tab;
	/// <summary>
	/// Guards the focus callback so that repeated taps open only one tab menu.
	/// </summary>
	bool		  is_tapped;

	public TutorialSim1_BuildShip_1(): base()
	{
		m_sim_main = SimMain.GetSimMain();
		CreateFocusArrow();

        m_proc.Func = TapBuild;
	}

	void TapBuild()
	{
		var obj = m_sim_main.GetSimUI.m_sim_main_ui.BuildButton;
		BoxCollider col = obj.GetComponent<BoxCollider>();
		UISprite icon = obj.GetComponentInChildren<UISprite>();

		// The callback opens the tab menu itself rather than forwarding the tap to the button.
		Action<GameObject> call_back = (go)=>{
			if (is_tapped)
				return;

			is_tapped = true;

			this.tab = SelectTabMenu.CreateTabMenu(m_sim_main.GetSimUI.m_sim_main_ui.gameObject, PANEL_TYPE.UI_MAIN);
			this.tab.SetShipList(null, null, null, null);
			this.tab.OpenAnim();

            // Waiting on the open tween keeps the focus up until the menu animation has finished.
            m_proc.Func = WaitTween;
		};

		// The size is cast to int before doubling, so a 120.6-wide collider truncates to 120 and
		// gives 240.
		m_focus.SetTarget(obj,(int)col.size.x * 2, (int)col.size.y * 2, Vector3.zero, call_back);
		m_arrow.SetTarget(icon, UIAnchor.Side.Top, Vector3.zero);
        m_proc.Func = null;
	}

    void WaitTween()
    {
		if (this.tab.IsTweenPlaying)
			return;

        DestroyFocusArrow();
        m_proc.Func = null;
        m_done = true;
	}
}
