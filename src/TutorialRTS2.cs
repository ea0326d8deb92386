/*
 * Scripts the second tutorial battle, quest 102, with one command. battle_start highlights the
 * start button and forwards the tap. It then keeps polling until the battle reaches NEXT_SCENE and
 * sets m_end, so TutorialRTSBase finishes the phase.
 */
using UnityEngine;
using System;

// スマフォ起動2戦目(HPゲージが赤になったら撤退できる)
// 2回目の出撃完了
public class TutorialRTS2 : TutorialRTSBase
{
    protected override string DramaFilePath { get { return "Tutorial/intro/rts_02"; } }

    // チュートリアル戦のおかげでいつもより数値が増えてます
    // とりあえず、ちょっと増やしてます
    public override int PhaseNumber { get { return 7; } }

    public override TutorialType TutorialType { get { return TutorialType.Intro; } }

    /// <summary>
    /// Unlike TutorialRTS1, there is no base call and no NEXT_SCENE guard. An unknown string goes
    /// to TutorialCommandWarning and leaves m_current unchanged.
    /// </summary>
    protected override void OnTutorialCommand(string param)
    {
        switch (param)
        {
            case "battle_start":
                m_current = new TutorialRTS2_BattleStart(this);
                break;

            default:
                TutorialCommandWarning(param);
                break;
        }
    }

	/// <summary>
	/// These are set before base.Begin, which records and starts quest m_quest_id;
	/// DummyCommunication reads the three json names later.
	/// </summary>
	public override void Begin( Action callbackDone )
	{
        m_quest_id = 102;
        m_battle_start_json = "RTS2_START";
        m_battle_end_json = "RTS2_END";
        m_battle_result_json = "RTS2_RESULT";

		base.Begin(callbackDone);
	}

    private class TutorialRTS2_BattleStart : TutorialRTSCommandBase
    {
        public TutorialRTS2_BattleStart(TutorialRTS2 tutorial) : base(tutorial)
        {
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            m_proc.Func = SetBattleStartFocus;
        }

        void SetBattleStartFocus()
        {
            GameObject go = BtlUI.Instance.m_start_btn.gameObject;

            m_tutorial.m_arrow.SetTarget(go.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, Vector3.zero);

            BoxCollider col = go.GetComponent<BoxCollider>();
            m_tutorial.m_focus.SetTarget(go, (int)(col.size.x * 2f), (int)(col.size.y * 2f), Vector3.zero, WaitBattleStart);

            m_proc.Func = null;
        }

        void WaitBattleStart(GameObject go)
        {
            UIEventListener.Get(go).onClick(go);

            UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
            UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);

            // Instead of finishing on the tap, the command stays current for the whole battle by
            // switching to the NEXT_SCENE poll.
            m_proc.Func = WaitResultEnd;

        }

        void WaitResultEnd()
        {
            if (m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE)
            {
                m_proc.Func = null;
                m_done = true;
                m_end = true;
            }
        }
    }
}
