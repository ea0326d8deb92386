/*
 * Runs a tutorial phase that, when the drama sends "s105", leads the player through two taps on
 * the map screen: first the OK button of the ship-got window, then the sim button. A single focus
 * circle and arrow are created in the step's constructor. They are kept in the outer class's
 * fields and retargeted between the two taps instead of being recreated. Update ticks the step and
 * IsTutorialCommandDone polls it, then clears it. When the phase ends, it requests the SIM_Scout
 * in-game tutorial.
 */
using System;
using UnityEngine;

/// <summary>
/// 演習終了後
/// </summary>
public class TutorialScoutMap : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath { get { return "Tutorial/ingame/map_04_map"; } }

    /// <summary>チュートリアル全体におけるフェイズ番号</summary>
    public override int PhaseNumber { get { return 32; } }

    public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

    /// <summary>ある程度の動作をここで定義する</summary>
    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();
    }

    /// <summary>チュートリアル制御の開始</summary>
    protected override void OnTutorialCommand(string param)
    {
        switch(param)
        {
        case "s105":
            // WaitTapShipGotWindow later reads m_map_main.m_map_ui, so the map must be stored
            // before the step is created.
            m_map_main = MapMain.Instance;
            m_current = new TutorialScoutMap1(this);
            break;
        default:
            TutorialCommandWarning(param);
            break;
        }
    }

    /// <summary>存在する場合には、チュートリアル制御の終了判定の動作</summary>
    protected override bool IsTutorialCommandDone()
    {
        if(m_current == null)
            return false;

        if(m_current.IsTutorialCommandDone())
        {
            m_current = null;
            return true;
        }

        return false;
    }

    public override void Update()
    {
        if(m_current != null)
            m_current.Update();

        base.Update();
    }

    /// <summary>チュートリアル制御の解放</summary>
    public override void End()
    {
        base.End();

        // After the base teardown, the scout sim tutorial is queued, which chains this phase into
        // the next one.
        TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Scout);
    }

    MapMain m_map_main;
    FocusCircle m_focus;
    PointingArrow m_arrow;

    TutorialScoutMapBase m_current;

    abstract class TutorialScoutMapBase
    {
        protected bool m_done = false;
        protected TutorialScoutMap m_tutorial;
        protected Procedure m_proc = new Procedure();

        protected TutorialScoutMapBase(TutorialScoutMap tutorial)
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

        public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
        {
            return false;
        }
    }

    class TutorialScoutMap1 : TutorialScoutMapBase
    {
        public TutorialScoutMap1(TutorialScoutMap tutorial) : base(tutorial)
        {
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            GameObject go = MapShipGotWindow.GetOkButton();
            // The arrow points at the sprite of the button's tween target, while the focus is
            // placed on the button object itself.
            UISprite sp = go.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();
            m_tutorial.m_arrow.SetTarget(sp, UIAnchor.Side.Bottom, new Vector3(0, 0, 0));
            // The focus area is twice the sprite size; for example, a 100x40 sprite gives 200x80.
            m_tutorial.m_focus.SetTarget(go, sp.width * 2, sp.height * 2, Vector3.zero, WaitTapShipGotWindow);
        }

        private void WaitTapShipGotWindow(GameObject go)
        {
            // The window is closed without running its callback. The same focus and arrow are then
            // moved onto the sim button.
            MapShipGotWindow.Instance.CloseWithoutCallback();

            GameObject sim_icon = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
            UISprite sim_icon_sprite = sim_icon.GetComponent<UISprite>();
            m_tutorial.m_arrow.SetTarget(sim_icon_sprite, UIAnchor.Side.Bottom, new Vector3(0, 0, 0));
            m_tutorial.m_focus.SetTarget(sim_icon, sim_icon_sprite.width * 2, sim_icon_sprite.height * 2, Vector3.zero, WaitTapSim);
        }

        private void WaitTapSim(GameObject go)
        {
            // This last tap only plays the select sound and removes the overlays; no click is
            // passed on to the sim button.
            SeManager.PlaySelect();
            UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
            UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
            m_done = true;
        }
    }
}
