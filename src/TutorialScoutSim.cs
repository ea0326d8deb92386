/*
 * Runs a tutorial phase that, when the drama sends "s107", leads the player through building the
 * first scout ship on the sim screen. The step moves through its stages by assigning m_proc.Func:
 * tap the build button, then tap the top item of the tab menu. After the tap on the item, it waits
 * out a camera pan, sets a temporary ship from an owned ship at level 0, and finally taps the
 * upgrade button. Each tap stage creates a focus circle and arrow in the outer fields and destroys
 * them when its tap arrives. Other commands are ignored without a warning. When the phase ends, it
 * requests SIM_Scout2.
 */
using System;
using UnityEngine;

/// <summary>
/// 建造武偵生産（一隻目）
/// </summary>
public class TutorialScoutSim : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath { get { return "Tutorial/ingame/map_04_sim"; } }

    /// <summary>チュートリアル全体におけるフェイズ番号</summary>
    public override int PhaseNumber { get { return 6; } }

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
        case "s107":
            // Every stage of the step reads m_sim_main, so it has to be set before the constructor
            // runs.
            m_sim_main = SimMain.GetSimMain();
            m_current = new TutorialScoutSim1(this);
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

    /// <summary>チュートリアル制御の解放</summary>
    public override void End()
    {
        base.End();
        TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Scout2);
    }

    SimMain m_sim_main;
    FocusCircle m_focus;
    PointingArrow m_arrow;

    TutorialScoutSimBase m_current;

    abstract class TutorialScoutSimBase
    {
        protected bool m_done = false;
        protected TutorialScoutSim m_tutorial;
        protected Procedure m_proc = new Procedure();

        protected TutorialScoutSimBase(TutorialScoutSim tutorial)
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
    /// 艦船「工廠」をクリック
    /// </summary>
    class TutorialScoutSim1 : TutorialScoutSimBase
    {
        public TutorialScoutSim1(TutorialScoutSim tutorial) : base(tutorial)
        {
            GameObject gacha = m_tutorial.m_sim_main.GetSimUI.m_sim_main_ui.BuildButton;
            // If the build button is hidden, the step is marked done at once and no overlays are
            // created, so the phase finishes without asking for a tap.
            if(!gacha.activeSelf)
            {
                m_done = true;
                return;
            }
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            BoxCollider bc = gacha.GetComponent<BoxCollider>();
            UISprite sprite = gacha.GetComponentInChildren<UISprite>();
            Action<GameObject> call = (obj) =>
            {
                // The click is passed to the button's own OnClick handler, and BuildShip becomes
                // the stage that m_proc runs on a later Update.
                obj.SendMessage("OnClick");
                UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
                UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
                m_proc.Func = BuildShip;
            };
            // Here the collider size is cast to int before doubling; for example, a width of 120.6
            // becomes 120 and then 240.
            m_tutorial.m_focus.SetTarget(gacha, (int)bc.size.x * 2, (int)bc.size.y * 2, Vector3.zero, call);
            m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
            // No stage is assigned until the tap callback sets BuildShip.
            m_proc.Func = null;
        }

        /// <summary>
        /// 艦船を設定
        /// </summary>
        private void BuildShip()
        {
            // やじるしとフォーカスを動的に変更していく
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();
            m_tab = SelectTabMenu.s_select_tab_menu;
            // The target is the first list item of the current SelectTabMenu.
            GameObject top_icon = m_tab.m_list.m_items[0].icon.gameObject;
            BoxCollider bc = top_icon.GetComponentInChildren<BoxCollider>();
            UISprite sprite = top_icon.GetComponentInChildren<UISprite>();

            // 提督にこれしか装備艦船がnullの人はまずいないと考えられる
            m_ship_all_data = null;
            // The first ship with level 0, in the enumeration order of Ships, is chosen.
            // WaitMoveCamera later builds the temporary ship from its key.
            foreach(SvShipAllData data in UserDataManager.Ships.Values)
            {
                if(data.level == 0)
                {
                    m_ship_all_data = data;
                    break;
                }
            }

            // The same duration drives both the camera tween and m_timer, so WaitMoveCamera goes
            // on when the pan ends.
            float move_time = 0.2f;
            Action<GameObject> call = (obj) =>
            {
                // 武偵が出撃する
                m_timer = new Drama.TimeCounter(move_time);
                Vector3 pos = new Vector3(-30, 0, -70);
                m_tutorial.m_sim_main.GetCamera.MoveHorizontal(
                    pos,
                    m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation,
                    m_tutorial.m_sim_main.GetCamera.camera.orthographicSize,
                    move_time,
                    global::UITweener.Method.EaseInOut);

                // 艦隊設定へ
                m_proc.Func = WaitMoveCamera;
            };
            // The focus area is 2.5 times the collider size; for example, an 80x80 collider gives
            // 200x200.
            m_tutorial.m_focus.SetTarget(top_icon, (int)(bc.size.x * 2.5f), (int)(bc.size.y * 2.5f), Vector3.zero, call);
            m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
            m_proc.Func = null;

        }

        Drama.TimeCounter m_timer;
        SelectTabMenu m_tab;
        SvShipAllData m_ship_all_data;

        /// <summary>
        /// Returns each tick until the timer is reached. It then builds the temporary ship, closes
        /// the tab menu, removes the overlays and moves to TapBuild.
        /// </summary>
        void WaitMoveCamera()
        {
            if(!m_timer.IsReached)
                return;

            m_tutorial.m_sim_main.GetFleetSetManager.BuildTempUserShip(m_ship_all_data.key);

            // ポップアップを消す
            m_tab.CloseAndDestroy();

            // やじるしとフォーカスを消す
            UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
            UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
            m_proc.Func = TapBuild;
        }

        void TapBuild()
        {
            // やじるしとフォーカスを動的に変更していく
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            GameObject build_button = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
            UISprite sprite = build_button.GetComponentInChildren<UISprite>();
            Action<GameObject> call = (obj) =>
            {
                // 建造する部分
                obj.SendMessage("OnClick");
                UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
                UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
                m_done = true;
            };
            // The tap passes the click to the upgrade button's OnClick and then marks the whole
            // step done.
            m_tutorial.m_focus.SetTarget(build_button, sprite.width * 2, sprite.width * 2, Vector3.zero, call);
            m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
            // From here, only the tap callback moves the step forward, by setting m_done.
            m_proc.Func = null;
        }
    }
}
