/*
 * Runs a tutorial phase that, when the drama sends "s105", leads the player to the building whose
 * landmark id equals MARKET_ID. It pans the camera to that building, waits for a tap that opens
 * it, and then has the player tap its info button. TutorialSimLandmark only starts the step,
 * forwards Update and polls for completion. TutorialLandmark_1 holds its own focus, arrow and
 * Procedure and moves through TapMarket, WaitMoveCamera and TapInfo. If no such building exists,
 * the step ends at once and removes its focus.
 */
using UnityEngine;
using System;

/// <summary>
/// モノリスセットアップ
/// </summary>
public class TutorialSimLandmark : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath { get { return "Tutorial/ingame/sim_08"; } }

    /// <summary>チュートリアル全体におけるフェイズ番号</summary>
    public override int PhaseNumber { get { return 12; } }

    public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

    /// <summary>チュートリアル制御の開始</summary>
    protected override void OnTutorialCommand(string param)
    {
        if(param == "s105")
        {
            // Each "s105" starts a new step; this step gets SimMain by itself.
            m_current = new TutorialLandmark_1();
        }
        else
        {
            TutorialCommandWarning(param);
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

    TutorialLandmark_1 m_current;
}

public class TutorialLandmark_1
{
    /// <summary>
    /// 工廠
    /// </summary>
    public const int MARKET_ID = 11;

    bool m_done = false;
    SimMain m_sim_main;
    FocusCircle m_focus;
    PointingArrow m_arrow;
    SimBuilding m_market;
    Drama.TimeCounter m_timer;
    /// <summary>
    /// Holds the action that the focus tap runs. It stays null until the camera pan finishes, so
    /// taps during the pan do nothing.
    /// </summary>
    Action<GameObject> on_tap;
    Procedure m_proc = new Procedure();

    public TutorialLandmark_1()
    {
        m_sim_main = SimMain.GetSimMain();
        m_proc.Func = TapMarket;

        // いきなりフォーカスで酒保を囲う
        // やじるしとフォーカスを動的に変更していく
        m_focus = FocusCircle.Create();
    }

    public bool IsTutorialCommandDone()
    {
        return m_done;
    }

    public void Update()
    {
        m_proc.Execute();
    }

    /// <summary>
    /// 工廠をクリック
    /// </summary>
    void TapMarket()
    {
        m_market = null;
        foreach(SimBuilding building in SimBuildingManager.m_sim_building)
        {
            // The landmark user id is checked as a key in Landmarks before its landmark_id is
            // read.
            if(building != null && UserDataManager.Landmarks.ContainsKey(building.m_landmark_user_id) && UserDataManager.Landmarks[building.m_landmark_user_id].landmark_id == MARKET_ID)
            {
                m_market = building;
                break;
            }
        }
        if(m_market == null)
        {
            m_proc.Func = null;
            m_done = true;
            // At this point only the focus exists, and DestroyFocusArrow checks each overlay for
            // null before destroying it.
            DestroyFocusArrow();
            return;
        }

        // The focus callback reads on_tap when a tap arrives, so WaitMoveCamera can set the tap
        // action later without retargeting the focus.
        Action<GameObject> call = (go) =>
        {
            if(on_tap != null)
                on_tap(go);
        };
        m_focus.SetTarget_3D(m_market.gameObject, 300, 300, Vector3.up * 10, 300, 300, call);

        // 指定位置に移動
        float move_camera_time = 0.2f;
        m_sim_main.GetCamera.MoveHorizontal(
            m_market.transform.position,
            m_sim_main.GetCamera.transform.rotation,
            m_sim_main.GetCamera.transform.camera.orthographicSize,
            move_camera_time,
            global::UITweener.Method.EaseInOut);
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

        Action<GameObject> call = (obj) =>
        {
            // The tap calls the building's own OnTapEvent, and TapInfo becomes the next stage.
            m_market.OnTapEvent();
            m_proc.Func = TapInfo;
        };
        on_tap = call;

        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Top, Vector3.down * 40);
        m_proc.Func = null;
    }

    /// <summary>
    /// 情報をタップ
    /// </summary>
    void TapInfo()
    {
        SimBuildingSetUI window = m_sim_main.GetSimUI.m_building_set_ui;
        GameObject btn = window.InfoButton1;
        UISprite sprite = btn.GetComponentInChildren<UISprite>();
        // If the first info button has no UISprite among its children, InfoButton2 is used
        // instead.
        if(sprite == null)
        {
            btn = window.InfoButton2;
            sprite = btn.GetComponentInChildren<UISprite>();
        }

        Action<GameObject> call = (obj) =>
        {
            // The tap is passed to the info button's UIEventListener onClick. The overlays are
            // then removed and the step is marked done.
            UIEventListener.Get(btn).onClick(btn);
            DestroyFocusArrow();
            m_done = true;
        };
        // The same focus and arrow are moved from the 3D building onto the 2D info button.
        m_focus.SetTarget(btn, sprite.width * 2, sprite.width * 2, Vector3.zero, call);
        m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
        m_proc.Func = null;
    }

    /// <summary>
    /// 消す
    /// </summary>
    private void DestroyFocusArrow()
    {
        if(m_focus != null)
            UnityEngine.Object.Destroy(m_focus.gameObject);
        if(m_arrow != null)
            UnityEngine.Object.Destroy(m_arrow.gameObject);
    }
}
