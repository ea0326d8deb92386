/*
 * Runs a tutorial phase that plays the drama at DramaFilePath and, when that drama sends the
 * command "m102", leads the player to tap the PvP button on the map screen. OnTutorialCommand
 * stores the map and starts a TutorialPvP1 step, Update ticks that step each frame, and
 * IsTutorialCommandDone polls it. The step places a focus circle and an arrow on the button
 * through the outer class's fields. It destroys both when the tap arrives and then reports itself
 * done.
 */
using System;
using UnityEngine;

/// <summary>
/// 始めての演習チュートリアル
/// </summary>
public class TutorialPvP : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath { get { return "Tutorial/ingame/map_03"; } }

    /// <summary>チュートリアル全体におけるフェイズ番号</summary>
    public override int PhaseNumber { get { return 18; } }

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
        case "m102":
            // The map must be stored before the step is built, because the TutorialPvP1
            // constructor reads m_map_main.m_map_ui straight away.
            m_map_main = MapMain.Instance;
            m_current = new TutorialPvP1(this);
            break;
        default:
            TutorialCommandWarning(param);
            break;
        }
    }

    /// <summary>存在する場合には、チュートリアル制御の終了判定の動作</summary>
    protected override bool IsTutorialCommandDone()
    {
        // Until "m102" has started a step, the command never reads as done.
        if(m_current == null)
            return false;

        if(m_current.IsTutorialCommandDone())
        {
            // Clearing the step means true is reported once; later polls return false until
            // another command starts a new step.
            m_current = null;
            return true;
        }

        return false;
    }

    public override void Update()
    {
        // The current step is ticked before the base update.
        if (m_current != null)
            m_current.Update();

        base.Update();
    }

    MapMain m_map_main;
    SimMain m_sim_main;
    FocusCircle m_focus;
    PointingArrow m_arrow;

    TutorialPvPBase m_current;

    abstract class TutorialPvPBase
    {
        protected bool m_done = false;
        protected TutorialPvP m_tutorial;
        protected Procedure m_proc = new Procedure();

        protected TutorialPvPBase(TutorialPvP tutorial)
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

    /// <summary>
    /// 演習へ進む
    /// </summary>
    class TutorialPvP1 : TutorialPvPBase
    {
        public TutorialPvP1(TutorialPvP tutorial)
            : base(tutorial)
        {
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            GameObject sim_icon = m_tutorial.m_map_main.m_map_ui.m_obj_pvp_button.m_pvp_button.gameObject;
            UISprite sim_icon_sprite = sim_icon.GetComponent<UISprite>();
            Bounds bounds = sim_icon_sprite.CalculateBounds();
            m_tutorial.m_arrow.SetTarget(sim_icon_sprite, UIAnchor.Side.Bottom, new Vector3(0, 0, 0));
            // The focus area is twice the sprite bounds, truncated to int; for example, 60x40
            // bounds give 120x80. WaitTapSim runs when the highlighted area is tapped.
            m_tutorial.m_focus.SetTarget(sim_icon, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, WaitTapSim);
        }

        private void WaitTapSim(GameObject go)
        {
            // The tap is passed on to the button's own onClick handler, so the real PvP action
            // still runs before the overlays are removed.
            UIEventListener.Get(go).onClick(go);
            UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
            UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
            m_done = true;
        }
    }
}
