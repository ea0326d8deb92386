/*
 * Scripts the first tutorial battle, quest 101. The drama file sends command strings, and
 * OnTutorialCommand turns each one into a nested command object in m_current, which
 * TutorialRTSBase ticks and polls until it reports done. The commands walk the player through
 * tapping the start button, pausing and resuming the battle, tapping an enemy ship, waiting for
 * and using a hero skill, and tapping through the result screen. They share the tutorial's m_focus
 * and m_arrow: most create them, point them at a UI or 3D target on their first tick, and destroy
 * them when the highlighted target is tapped.
 */
using System;
using UnityEngine;

// スマフォ起動初バトル
// 最初の出撃完了 After the first war
public class TutorialRTS1 : TutorialRTSBase
{
    protected override string DramaFilePath { get { return "Tutorial/intro/rts_01"; } }
    public override int PhaseNumber { get { return 3; } }
    public override TutorialType TutorialType { get { return TutorialType.Intro; } }

    /// <summary>
    /// Once the battle is in NEXT_SCENE, every command is ignored, so no new step is built while
    /// the scene is leaving. Otherwise each known string replaces m_current with a fresh command.
    /// An unknown string goes to TutorialCommandWarning and leaves m_current as it was.
    /// </summary>
    protected override void OnTutorialCommand( string param )
    {
        base.OnTutorialCommand(param);

        if (BtlMain.GetBtlMain().m_mode == BATTLE_MODE.NEXT_SCENE)
            return;

        switch (param)
        {
            case "battle_start":
                m_current = new TutorialRTS1_BattleStart(this);
                break;
            case "battle_stop1":
                m_current = new TutorialRTS1_BattleStop1(this);
                break;
            case "battle_stop0":
                m_current = new TutorialRTS1_BattleStop0(this);
                break;

            case "cannon_ship_focus":
                {
                    m_current = new TutorialRTS1_CannonShipFocus(this);
                }
                break;
            case "cannon_ship":
                {
                    m_current = new TutorialRTS1_CannonShip(this);
                }
                break;


            case "hero_skill_wait":
                m_current = new TutorialRTS1_HeroSkillWait(this);
                break;
            case "hero_skill_1":
                m_current = new TutorialRTS1_HeroSkill_1(this);
                break;
            case "hero_skill_2":
                {
                    m_current = new TutorialRTS1_HeroSkill_2(this);
                }
                break;
            case "hero_skill_reload":
                m_current = new TutorialRTS1_HeroSkillReload(this);
                break;

            case "result_wait":
                m_current = new TutorialRTS1_ResultWait(this);
                break;
            case "result_tap_wait":
                m_current = new TutorialRTS1_ResultTapWait(this);
                break;

            default:
                TutorialCommandWarning(param);
                break;
        }
    }

	/// <summary>
	/// These fields must be set before base.Begin. The base uses m_quest_id to record and start the
	/// battle, and DummyCommunication later loads TutorialData assets named by the three json
	/// fields.
	/// </summary>
	public override void Begin( Action callbackDone )
	{
        m_quest_id = 101;
        m_battle_start_json = "RTS1_START";
        m_battle_end_json = "RTS1_END";
        m_battle_result_json = "RTS1_RESULT";

		base.Begin(callbackDone);
	}


    /// <summary>
    /// Highlights the battle start button and finishes when it is tapped.
    /// </summary>
    private class TutorialRTS1_BattleStart : TutorialRTSCommandBase
    {
        public TutorialRTS1_BattleStart(TutorialRTS1 tutorial) : base(tutorial)
        {
			// The circle and arrow are stored on the tutorial, not on the command, so
			// TutorialRTSBase can still destroy them if the battle jumps to NEXT_SCENE.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

            // Targeting runs on the first Update tick rather than inside OnTutorialCommand.
            m_proc.Func = SetBattleStartFocus;
        }

        void SetBattleStartFocus()
        {
            GameObject go = BtlUI.Instance.m_start_btn.gameObject;

            m_tutorial.m_arrow.SetTarget(go.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));

            BoxCollider col = go.GetComponent<BoxCollider>();
            // The focus area is twice the button collider, so a 160x60 collider gives a 320x120
            // target. WaitBattleStart receives the tapped object.
            m_tutorial.m_focus.SetTarget(go, (int)(col.size.x * 2f), (int)(col.size.y * 2f), Vector3.zero, WaitBattleStart);

            // With the step cleared, the command sits idle until the focus callback fires.
            m_proc.Func = null;
        }

        void WaitBattleStart( GameObject go )
        {
            // Invokes the start button's own UIEventListener onClick handlers with the tapped
            // object, so the tap still performs the button's action.
            UIEventListener.Get(go).onClick(go);

			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
            m_proc.Func = null;
            m_done = true;
        }
    }

    /// <summary>
    /// Pauses the battle and reports done on the first poll. The UI animation list is recalculated
    /// and its flag set just after the stop. BattleStop0 undoes this by restoring speed rate 1.0
    /// and clearing the flag.
    /// </summary>
    private class TutorialRTS1_BattleStop1 : TutorialRTSCommandBase
    {
        public TutorialRTS1_BattleStop1(TutorialRTS1 tutorial) : base(tutorial)
        {
            BtlFunc.SetGameStop();
            m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
            m_btl_main.m_ui_anim_time_scale.SetFlag(true);
            m_done = true;
        }
    }

    /// <summary>
    /// Resumes the battle at speed 1.0 and turns the UI animation time scale flag off, reporting
    /// done on the first poll.
    /// </summary>
    private class TutorialRTS1_BattleStop0 : TutorialRTSCommandBase
    {
        public TutorialRTS1_BattleStop0(TutorialRTS1 tutorial)
            : base(tutorial)
        {
            BtlFunc.SetGameSpeedRate(1.0f);
            m_btl_main.m_ui_anim_time_scale.SetFlag(false);
            m_done = true;
        }
    }

    private class TutorialRTS1_CannonUI : TutorialRTSCommandBase
    {
        public TutorialRTS1_CannonUI(TutorialRTS1 tutorial) : base(tutorial)
        {
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            m_proc.Func = SetCannonUIFocus;
        }

        void SetCannonUIFocus()
        {
            m_btl_main.m_ui_anim_time_scale.CalcAnimationList();

            GameObject ui_go = BtlUI.Instance.shipCommand.cannon_btn.gameObject;

            m_tutorial.m_arrow.SetTarget(ui_go.GetComponent<UIWidget>(), UIAnchor.Side.Top, new Vector3(0f, 20f, 0f));
            m_tutorial.m_arrow.SetArrowRotation(UIAnchor.Side.Top);

            BoxCollider col = ui_go.GetComponent<BoxCollider>();
            m_tutorial.m_focus.SetTarget(ui_go, (int)(col.size.x * 2.5f), (int)(col.size.y * 2.5f), Vector3.zero, null);

            m_proc.Func = null;
            m_done = true;
        }
    }

    /// <summary>
    /// Places the arrow and focus on the enemy ship at index 1 without waiting for a tap. It
    /// reports done as soon as the targets are placed and leaves both on screen, because
    /// TutorialRTS1_CannonShip reuses them and creates none of its own.
    /// </summary>
    private class TutorialRTS1_CannonShipFocus : TutorialRTSCommandBase
    {
        GameObject ship_box_col_obj;

        public TutorialRTS1_CannonShipFocus(TutorialRTS1 tutorial)
            : base(tutorial)
        {
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            m_proc.Func = SetCannonShipFocus;
        }

        void SetCannonShipFocus()
        {
            // 敵"ハノナイ"
            Ship hanoi = m_btl_main.GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship[1];
            // The 3D arrow is anchored to the ship object with a y offset of -5.
            m_tutorial.m_arrow.SetTarget_3D(hanoi.gameObject, new Vector3(0f, -5f, 0f));
            m_tutorial.m_arrow.SetArrowRotation(UIAnchor.Side.Bottom);

            // The cast needs the ship's tap collider to be a BoxCollider; any other collider type
            // throws InvalidCastException.
            BoxCollider col = (BoxCollider)hanoi.TapCollider.BaseCollider;
            ship_box_col_obj = col.gameObject;
            // The outer size scales collider x by 12 and y by 40, offset 5 up, and the second size
            // uses 12 and 22. For example, a 2x1 collider gives 24x40 and 24x22.
            m_tutorial.m_focus.SetTarget_3D(ship_box_col_obj, (int)(col.size.x * 12f), (int)(col.size.y * 40f), new Vector3(0f, 5f, 0f),
                                                                        (int)(col.size.x * 12f), (int)(col.size.y * 22f), null);

            m_proc.Func = null;
            m_done = true;

            m_btl_main.m_ui_anim_time_scale.CalcAnimationList();
        }
    }

    /// <summary>
    /// Waits for the player to tap the enemy ship. It uses m_tutorial.m_focus and m_arrow without
    /// creating them, so a cannon_ship_focus command must have run first.
    /// </summary>
    private class TutorialRTS1_CannonShip : TutorialRTSCommandBase
    {
        GameObject ship_box_col_obj;
        public TutorialRTS1_CannonShip(TutorialRTS1 tutorial)
            : base(tutorial)
        {
            // There is no per-frame step; the command completes only through the WaitCannonShip
            // focus callback.
            m_proc.Func = null;

            // ハノナイフォーカス
            Ship hanoi = m_btl_main.GetBtlPlayer( PLAYER_TYPE.ENEMY ).m_ship[1];
            BoxCollider col = (BoxCollider)hanoi.TapCollider.BaseCollider;
            ship_box_col_obj = col.gameObject;
            // A UIEventListener is added to the collider object so that OnShipClick can hang off
            // its onClick.
            ship_box_col_obj.AddComponent<UIEventListener>();
            UIEventListener.Get(ship_box_col_obj).onClick += OnShipClick;
            // Re-targets the existing focus with the same sizes as CannonShipFocus, now with
            // WaitCannonShip as the tap callback.
            m_tutorial.m_focus.SetTarget_3D(ship_box_col_obj, (int)(col.size.x * 12f), (int)(col.size.y * 40f), new Vector3( 0f, 5f, 0f ),
                                            (int)(col.size.x * 12f), (int)(col.size.y * 22f), WaitCannonShip);
        }

        /// <summary>
        /// Runs when WaitCannonShip forwards the tap. It passes the click to the battle's touch
        /// operator, then unsubscribes itself, so it runs only once.
        /// </summary>
        void OnShipClick( GameObject go )
        {
            BtlUI.Instance.touchOperator.OnClick();

            // 戻す
            UIEventListener.Get(ship_box_col_obj).onClick -= OnShipClick;
        }

        void WaitCannonShip(GameObject go)
        {
            // Invoking onClick on the tapped object runs OnShipClick when go is the ship's
            // collider object.
            UIEventListener.Get(go).onClick(go);

			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
            m_done = true;
        }
    }

    /// <summary>
    /// Keeps the second player hero's ship button disabled and tutorial-locked, and polls until
    /// that hero's skill is ready.
    /// </summary>
    private class TutorialRTS1_HeroSkillWait : TutorialRTSCommandBase
    {
        public TutorialRTS1_HeroSkillWait(TutorialRTS1 tutorial) : base(tutorial)
        {
            m_proc.Func = SetHeroSkillWait;
        }

        /// <summary>
        /// m_proc.Func is never cleared here, so the button is disabled and locked again on every
        /// tick until the skill is ready. TutorialRTSBase then drops m_current, which ends the
        /// polling.
        /// </summary>
        void SetHeroSkillWait()
        {
            UIBtlHeroShipButton btn = BtlUI.Instance.shipSelector.heroShipButtons[1];
            btn.IsActive = false;
            // HeroSkill_1 later sets IsActive back to true and clears m_tutorial_lock.
            btn.m_tutorial_lock = true;

            // スキルチェック
            CharaHero hero = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[1];
            if (hero.m_skill_controller.IsSkillReady())
                m_done = true;
        }
    }

    /// <summary>
    /// Sets the first hero's skill and wait timers to 0.1, then polls every tick until that hero's
    /// skill reports ready.
    /// </summary>
    private class TutorialRTS1_HeroSkillReload : TutorialRTSCommandBase
    {
        public TutorialRTS1_HeroSkillReload(TutorialRTS1 tutorial)
            : base(tutorial)
        {
            m_proc.Func = SetHeroSkillWait;

            var skill = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[0];
            // The timers are only changed when the controller exists.
            if (skill.m_skill_controller != null)
            {
                skill.m_skill_controller.m_skill_timer = 0.1f;
                skill.m_skill_controller.m_wait_timer = 0.1f;
            }
        }

        void SetHeroSkillWait()
        {
            // スキルチェック
            var skill = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[0];
            if (skill.m_skill_controller.IsSkillReady())
                m_done = true;
        }
    }

    /// <summary>
    /// Releases and highlights the second hero's ship button. When it is tapped, the command
    /// selects that hero through the touch operator and finishes.
    /// </summary>
    private class TutorialRTS1_HeroSkill_1 : TutorialRTSCommandBase
    {
        /// <summary>
        /// Both fields are filled on the first tick and read later by OnHeroIconClick.
        /// </summary>
        CharaHero m_skill_hero;
        GameObject m_hero_ship_button;

        public TutorialRTS1_HeroSkill_1(TutorialRTS1 tutorial) : base(tutorial)
        {
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

            m_proc.Func = SetHeroSkillFocus;
        }

        void SetHeroSkillFocus()
        {
            m_btl_main.m_ui_anim_time_scale.CalcAnimationList();

            m_skill_hero = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[1];

            m_hero_ship_button = BtlUI.Instance.shipSelector.heroShipButtons[1].gameObject;

            var my_button = BtlUI.Instance.shipSelector.heroShipButtons[1];
            // Undoes the disable and lock that HeroSkillWait applied, so the button can take the
            // tap.
            my_button.IsActive = true;
            my_button.m_tutorial_lock = false;

            BoxCollider col = m_hero_ship_button.GetComponent<BoxCollider>();
            // The arrow sits one collider height above the button, so a 50-tall collider puts it
            // 50 units up.
            m_tutorial.m_arrow.SetTarget(m_hero_ship_button, new Vector3(0f, col.size.y, 0f));
            m_tutorial.m_arrow.SetArrowRotation(UIAnchor.Side.Top);

            // The focus area is 2.5 times the collider, so an 80x50 collider gives 200x125.
            m_tutorial.m_focus.SetTarget(m_hero_ship_button, (int)(col.size.x * 2.5f), (int)(col.size.y * 2.5f), Vector3.zero, WaitHeroSkill);

            m_hero_ship_button.AddComponent<UIEventListener>();
            // OnHeroIconClick is attached so that the click forwarded in WaitHeroSkill calls
            // TapChara for the cached hero. It removes itself after one run.
            UIEventListener.Get(m_hero_ship_button).onClick += OnHeroIconClick;

            m_proc.Func = null;
        }

        void OnHeroIconClick( GameObject go )
        {
            BtlUI.Instance.touchOperator.TapChara( m_skill_hero, false );

            // 戻す
            UIEventListener.Get(m_hero_ship_button).onClick -= OnHeroIconClick;
        }

        void WaitHeroSkill(GameObject go)
        {
            // Forwards the tap to the button's onClick, which runs OnHeroIconClick and any other
            // handlers on it.
            UIEventListener.Get(go).onClick(go);

			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
            m_proc.Func = null;
            m_done = true;
        }
    }

    /// <summary>
    /// Highlights the skill activation button. On tap, it calls TapChara for the second player hero
    /// and finishes.
    /// </summary>
    private class TutorialRTS1_HeroSkill_2 :TutorialRTSCommandBase
    {
        CharaHero m_skill_hero;
        GameObject m_skill_play_button;

        public TutorialRTS1_HeroSkill_2(TutorialRTS1 tutorial) : base(tutorial)
        {
            m_tutorial.m_focus = FocusCircle.Create();
            m_tutorial.m_arrow = PointingArrow.Create();

            m_proc.Func = SetHeroSkillFocus;
        }

        void SetHeroSkillFocus()
        {
            m_btl_main.m_ui_anim_time_scale.CalcAnimationList();

            m_skill_hero = m_btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero[1];

            // スキル発動ボタン
            m_skill_play_button = BtlUI.Instance.m_skill_play_button.gameObject;

            BoxCollider col = m_skill_play_button.GetComponent<BoxCollider>();
            // スキルボタンの上
            m_tutorial.m_arrow.SetTarget(m_skill_play_button, new Vector3(0f, -30f, 0f));
            m_tutorial.m_arrow.SetArrowRotation(UIAnchor.Side.Bottom);

            // ボタンの周囲
            m_tutorial.m_focus.SetTarget(m_skill_play_button, (int)(col.size.x * 2f), (int)(col.size.y * 2f), Vector3.zero, WaitHeroSkill);

            // Unlike HeroSkill_1, no UIEventListener is added first; UIEventListener.Get supplies
            // the listener on the button.
            UIEventListener.Get(m_skill_play_button).onClick += OnHeroIconClick;

            m_proc.Func = null;
        }

        void OnHeroIconClick( GameObject go )
        {
            // スキル発動ボタンをクリック
            BtlUI.Instance.touchOperator.TapChara( m_skill_hero, false );

            // あとはデフォに任せて
            UIEventListener.Get(m_skill_play_button).onClick -= OnHeroIconClick;
        }

        void WaitHeroSkill( GameObject go )
        {
            // Forwards the tap so OnHeroIconClick and the button's own handlers run before the
            // overlays are destroyed.
            UIEventListener.Get(go).onClick(go);

			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);

            m_proc.Func = null;
            m_done = true;
        }
    }

    /// <summary>
    /// Polls each tick until the battle enters RESULT mode, then reports done.
    /// </summary>
    private class TutorialRTS1_ResultWait : TutorialRTSCommandBase
    {
        public TutorialRTS1_ResultWait(TutorialRTS1 tutorial) : base(tutorial)
        {
            m_proc.Func = WaitResultEnd;
        }

        void WaitResultEnd()
        {
            if (m_btl_main.m_mode == BATTLE_MODE.RESULT)
            {
                m_proc.Func = null;
                m_done = true;
            }
        }
    }

    /// <summary>
    /// Highlights the result screen's next button and stays current until the battle reaches
    /// NEXT_SCENE. It then sets m_end, so TutorialRTSBase calls End().
    /// </summary>
    private class TutorialRTS1_ResultTapWait : TutorialRTSCommandBase
    {
        public TutorialRTS1_ResultTapWait(TutorialRTS1 tutorial) : base(tutorial)
        {
            m_proc.Func = SetNextButtonFocus;
            // Only the focus circle is created; this step shows no arrow.
            m_tutorial.m_focus = FocusCircle.Create();
        }

        void SetNextButtonFocus()
        {
            BoxCollider col = BtlMain.GetBtlMain().m_ui_result.m_next_button.GetComponent<BoxCollider>();
            // The focus is 2.5 times the next button's collider. WaitNextButton fires on tap,
            // while the polling step set next watches for the scene change.
            m_tutorial.m_focus.SetTarget(BtlMain.GetBtlMain().m_ui_result.m_next_button.gameObject, (int)(col.size.x * 2.5f), (int)(col.size.y * 2.5f), Vector3.zero, WaitNextButton);

            // OnClickを呼んじゃうのであとはこっち(本来はこれが先)
            m_proc.Func = WaitResultEnd;
        }

        void WaitResultEnd()
        {
            // The base Update also catches NEXT_SCENE before Execute and clears this step, setting
            // the same flags, so either path ends the command.
            if (m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE)
            {
                m_proc.Func = null;
                m_done = true;
                m_end = true;
            }
        }

        /// <summary>
        /// Forwards the tap and removes the focus but leaves m_done false. Completion comes from
        /// the NEXT_SCENE check.
        /// </summary>
        void WaitNextButton(GameObject go)
        {
            UIEventListener.Get(go).onClick(go);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
        }
    }
}
