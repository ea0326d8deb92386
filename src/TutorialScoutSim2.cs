/*
 * Runs a tutorial phase for the second scout ship, with two commands. "s108" pans the sim camera
 * to the first active pub icon and asks for a tap on it. "s104" highlights the scout button on the
 * gacha screen. Each command replaces m_current with a new step; Update ticks it, and
 * IsTutorialCommandDone polls it and clears it when done. The steps share the outer focus and
 * arrow fields and destroy both on tap. Any other command is passed to TutorialCommandWarning.
 */
using System;
using UnityEngine;

/// <summary>
/// 建造武偵生産（二隻目）
/// </summary>
public class TutorialScoutSim2 : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath { get { return "Tutorial/ingame/map_04_sim_02"; } }

    /// <summary>チュートリアル全体におけるフェイズ番号</summary>
    public override int PhaseNumber { get { return 36; } }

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
        case "s108":
            // Only the "s108" step reads m_sim_main, so the "s104" branch does not set it.
            m_sim_main = SimMain.GetSimMain();
            m_current = new TutorialScoutSim2_2(this);
            break;
        case "s104":
            m_current = new TutorialScoutSim2_3(this);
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
        if (m_current != null)
            m_current.Update();

        base.Update();
    }

    SimMain m_sim_main;
    FocusCircle m_focus;
    PointingArrow m_arrow;

    TutorialScoutSimBase m_current;

    abstract class TutorialScoutSimBase
    {
        protected bool m_done = false;
        protected TutorialScoutSim2 m_tutorial;
        protected Procedure m_proc = new Procedure();

        protected TutorialScoutSimBase(TutorialScoutSim2 tutorial)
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

    class TutorialScoutSim2_2 : TutorialScoutSimBase
    {
        Drama.TimeCounter m_timer;
        SimIcon m_target_icon;

        /// <summary>
        /// 艦船「工廠」をクリック
        /// </summary>
        public TutorialScoutSim2_2(TutorialScoutSim2 tutorial) : base(tutorial)
        {
            // The first stage runs on the first Update that calls m_proc.Execute, not inside the
            // constructor.
            m_proc.Func = TapPubIcon;
        }

        void TapPubIcon()
        {
            // PubIconを探す
            m_target_icon = null;
            // The first icon that is both active and of type PUB is chosen.
            foreach(SimIcon icon in m_tutorial.m_sim_main.GetIconManager.m_sim_icon_)
            {
                if(icon.gameObject.activeSelf && icon.m_icon_type == SIM_ICON_TYPE.PUB)
                {
                    m_target_icon = icon;
                    break;
                }
            }

            // 指定位置に移動
            float move_camera_time = 0.2f;
            Vector3 pos = m_target_icon.m_target_obj.transform.position;
            m_tutorial.m_sim_main.GetCamera.MoveHorizontal(
                pos,
                m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation,
                m_tutorial.m_sim_main.GetCamera.camera.orthographicSize,
                move_camera_time,
                global::UITweener.Method.EaseInOut);
            // The timer uses the tween duration, 0.2 seconds, so WaitMoveCamera places the
            // overlays once the pan has ended.
            m_timer = new Drama.TimeCounter(move_camera_time);
            m_proc.Func = WaitMoveCamera;
        }

        /// <summary>
        /// そして待つ
        /// </summary>
        void WaitMoveCamera()
        {
            if(!m_timer.IsReached)
                return;

            // やじるしとフォーカスを動的に変更していく
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            Action<GameObject> call = (obj) =>
            {
                // This tap passes no click to the icon. It calls SimGround.UnmanageObject, removes
                // the overlays and finishes the step.
                SimGround.UnmanageObject();

                // やじるしとフォーカスを消す
                UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
                UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);

                m_done = true;
            };

            BoxCollider bc = m_target_icon.gameObject.GetComponent<BoxCollider>();
            // The sizes come from the collider; for example, a 40x40 collider gives 100x100 (2.5
            // times) and 80x80 (2 times). The focus is raised 15 units.
            m_tutorial.m_focus.SetTarget_3D(m_target_icon.gameObject, (int)(bc.size.x * 2.5f), (int)(bc.size.y * 2.5f), Vector3.up * 15, (int)bc.size.x * 2, (int)bc.size.y * 2, call);
            // やじるしは上に
            m_tutorial.m_arrow.SetTarget((UIWidget)m_tutorial.m_focus.circle, UIAnchor.Side.Bottom, Vector3.up * 40);
            m_proc.Func = null;
        }
    }

    class TutorialScoutSim2_3 : TutorialScoutSimBase
    {
        GachaMain m_gacha_main;

        /// <summary>
        /// 艦船「工廠」をクリック
        /// </summary>
        public TutorialScoutSim2_3(TutorialScoutSim2 tutorial) : base(tutorial)
        {
            m_gacha_main = (GachaMain)GachaMain.Instance;
            GameObject sim_gacha = m_gacha_main.m_ui_main.m_btn_scout.gameObject;

            // ここからUI
            m_tutorial.m_focus = FocusCircle.Create();
            // Here the focus size is fixed at 880x204 and is not taken from the button's sprite.
            m_tutorial.m_focus.SetTarget(sim_gacha, 880, 204, Vector3.zero, OnCircleTap);
            m_tutorial.m_arrow = PointingArrow.Create();
            m_tutorial.m_arrow.SetTarget((UIWidget)m_tutorial.m_focus.circle, UIAnchor.Side.Top, Vector3.zero);
        }

        /// <summary>
        /// タップされた
        /// </summary>
        void OnCircleTap(GameObject go)
        {
            // The click is passed to the button's OnClick handler before the overlays are removed
            // and the step is marked done.
            go.SendMessage("OnClick");
            UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
            UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
            m_done = true;
        }
    }
}
