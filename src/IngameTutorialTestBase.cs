/*
 * Drives a Unity integration test for the single in-game tutorial phase chosen by the ingame
 * field. Awake wipes PlayerPrefs and writes the debug keys. Start, a coroutine, points
 * DebugTutorial at the end of the intro and at the selected phase, then waits for the test network
 * accessor. It then runs Prepare_FromAgitoToIngameTutorial, WaitForPhaseBegin, PhaseTest and
 * WaitForPhaseEnd in that order. Subclasses override the virtual steps and reuse the protected
 * helpers, which press UI buttons with fixed delays between them. Update reports the pass once
 * is_test_finish is set, and a FocusCircle event handler taps each new focus circle while
 * isTapFocusCircle is true.
 */
using UnityEngine;
using System.Collections;
using System.Linq.Expressions;

public class IngameTutorialTestBase : MonoBehaviour {

    /// <summary>
    /// Tutorial phase under test. Start subtracts one to get the zero-based index written to
    /// DebugTutorial and to the "ingame_index" pref, so an enum value of 3 becomes index 2.
    /// </summary>
    public TutorialIngameDef ingame;
    /// <summary>
    /// The TutorialManager's current phase, read by reflection in WaitForPhaseBegin; it stays null
    /// until that step ends, so PhaseTest overrides can rely on it being set.
    /// </summary>
    protected TutorialPhaseBase m_phase = null;
    /// <summary>
    /// Set only by OnPhaseEnd, which runs when the phase raises eventTutorialDone; WaitForPhaseEnd
    /// polls it.
    /// </summary>
    private bool is_end = false;
    private bool is_test_finish = false;
    private int server_index = 0;

	// Use this for initialization
	void Awake () {
		is_test_finish = false;
        // Deleting all prefs first means no saved state from an earlier run can change which
        // tutorial runs; the debug keys are then written fresh.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("no_tutorial", "false");
        PlayerPrefs.SetString("debug_intro", "true");
        PlayerPrefs.SetString("debug_ingame", "true"); 
    }

    IEnumerator Start() {
        SingletonBase<DebugTutorial>.Instance.intro.do_debug = true;
        // The intro is placed at its end so that the run goes on to the in-game tutorial selected
        // below.
        SingletonBase<DebugTutorial>.Instance.intro.selected_index = (int)TutorialIntroDef.End;
        SingletonBase<DebugTutorial>.Instance.ingame.do_debug = true;
        SingletonBase<DebugTutorial>.Instance.ingame.selected_index = (int)ingame - 1;

        TestNetWorkAccessor_Tutorial tnwa = gameObject.AddComponent<TestNetWorkAccessor_Tutorial>();
        // The accessor is given the login-to-Agito step as its prepare delegate; the loop then
        // checks ReadyToTest every 0.2 s until it is true.
        tnwa.prepareDelegate = Prepare_FromLoginToAgito;
        while (!TestNetWorkAccessor_Tutorial.ReadyToTest) {
            yield return new WaitForSeconds(0.2f);
        }

        PlayerPrefs.SetInt("ingame_index" , (int)ingame-1 );

        yield return new WaitForSeconds(3.0f);
        UserDataManager.SetUserData( null , false );
		yield return StartCoroutine(Prepare_FromAgitoToIngameTutorial());

        // This must finish before PhaseTest because it subscribes OnPhaseEnd; without that
        // subscription is_end never becomes true and WaitForPhaseEnd never returns.
        yield return StartCoroutine(WaitForPhaseBegin());

        yield return StartCoroutine(PhaseTest());

        yield return StartCoroutine(WaitForPhaseEnd());

		is_test_finish = true;
    }

	// Update is called once per frame
	void Update () {
		// Once the flag is set, this clears the prefs and reports the pass on every frame that
		// follows.
		if (is_test_finish) {

            PlayerPrefs.DeleteAll();

			IntegrationTest.Pass (gameObject);
		}
	}

	virtual protected IEnumerator Prepare_FromLoginToAgito() { yield break; }

	/// <summary>
	/// Agitoシーン->インゲームチュートリアルへ行くまでに行う儀式
	/// </summary>
	virtual protected IEnumerator Prepare_FromAgitoToIngameTutorial() { yield break; }

	/// <summary>
	/// テスト処理
	/// </summary>
	virtual protected IEnumerator PhaseTest() { yield break; }

    /// <summary>
    /// Read only in OnEnable and OnDisable, so it has to be set before the component is enabled to
    /// decide the subscription.
    /// </summary>
    public bool isTapFocusCircle = true;
    void OnEnable() {
        if (isTapFocusCircle) {
			FocusCircle.eventSet += OnFocusCircleSet;
        }
    }

    void OnDisable() {
        if (isTapFocusCircle) {
			FocusCircle.eventSet -= OnFocusCircleSet;
        }
    }

    void OnPhaseEnd() {
        is_end = true;
    }

    /// <summary>
    /// Each eventSet starts its own WaitForTapFocusCircle coroutine, so several events in a row
    /// give several independent tap attempts.
    /// </summary>
    void OnFocusCircleSet() {
        StartCoroutine(WaitForTapFocusCircle());
    }


    /// <summary>
    /// Polls once per frame, with no timeout, in two stages: first until TutorialManager's static
    /// s_waitPhase, read by reflection, is back to TutorialIntroDef.None, then until the instance
    /// field m_current_phase is non-null.
    /// </summary>
    protected IEnumerator WaitForPhaseBegin() {
        while(true) {
            TutorialIntroDef waitPhase = (TutorialIntroDef)TestUtil.GetStaticValue<TutorialManager>("s_waitPhase");
            if (waitPhase != TutorialIntroDef.None) {
                yield return null;
                continue;
            }
            break;
        }
        while (true) {
			m_phase = (TutorialPhaseBase)TestUtil.GetValue<TutorialManager>(TutorialManager.Instance , "m_current_phase");
            if (m_phase == null) {
                yield return null;
                continue;
            }
            break;
        }
        m_phase.eventTutorialDone += OnPhaseEnd;

        // 最初にドラマが始まらないならここ以下の処理はいらない
        yield return StartCoroutine(WaitForDramaBegin());

    }

    /// <summary>
    /// Checks is_end once per frame, then waits 3 s more before Start sets the finish flag.
    /// </summary>
    virtual protected IEnumerator WaitForPhaseEnd() {
        while(true) {
            if (!is_end) {
                yield return null;
                continue;
            }
            break;
        }
        yield return new WaitForSeconds(3.0f);
    }

    /// <summary>
    /// Waits a fixed 2 s and then looks for a DramaPlayer. If none is found the test is failed and
    /// this coroutine ends; otherwise auto click and auto select are turned on so the drama moves
    /// on without input.
    /// </summary>
    protected IEnumerator WaitForDramaBegin() {
        yield return new WaitForSeconds(2.0f);
        DramaPlayer drama_player = FindObjectOfType<DramaPlayer>();
        if (drama_player == null) {
            IntegrationTest.Fail(gameObject, "ドラマオブジェクトが見つからなかった");
            yield break;
        }
        drama_player.auto_click = true;
        drama_player.auto_select = true;
    }

    /// <summary>
    /// Taps only if a FocusCircle exists at the moment the event fires, sending OnClick to its
    /// circle object with a 0.5 s wait before and after.
    /// </summary>
    protected IEnumerator WaitForTapFocusCircle() {
        FocusCircle focus_circle = null;
        focus_circle = FindObjectOfType<FocusCircle>();
        if (focus_circle != null) {
            yield return new WaitForSeconds(0.5f);
        }
        else {
            yield break;
        }

        focus_circle.circle.gameObject.SendMessage("OnClick");

        yield return new WaitForSeconds(0.5f);       
    }

    /// <summary>
    /// Does nothing by default; `at` names the target phase for overrides that set up user data.
    /// </summary>
    virtual protected IEnumerator CreateUserData_IngameTutorialState(TutorialIngameDef at) {
        yield break;
    }

    /// <summary>
    /// ログインボーナスの表示が終わるまで待つ
    /// </summary>
    /// <returns></returns>
    protected IEnumerator CloseLoginBouns() {
        // Polls each frame, with no timeout, until a LoginBonusWindow exists. It then presses the
        // got-window OK button after 1 s and the window's back button 0.5 s later. After the loop
        // it also closes the info window.
        while (true) {
            LoginBonusWindow window = FindObjectOfType<LoginBonusWindow>();
            if (window == null) {
                yield return null;
                continue;
            }
            yield return new WaitForSeconds(1.0f);
            ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();

            yield return new WaitForSeconds(0.5f);
            ButtonClickUtil.OnClickLoginBonusWindowBackButton();
            break;
        }
        yield return new WaitForSeconds(0.5f);
        ButtonClickUtil.OnClickInfoWindowBackButton();
        yield return new WaitForSeconds(1.0f);
    }


    /// <summary>
    /// Polls each frame for a scene object named tutorial_explanation and sends OnClick to its
    /// close_button child once; it keeps waiting if the object never appears.
    /// </summary>
    protected IEnumerator CloseTutorialExplanation() {
        while (true) {
            GameObject go_explanation = GameObject.Find("tutorial_explanation");
            if (go_explanation == null) {
                yield return null;
                continue;
            }
            GameObject close_butotn = go_explanation.transform.FindChild("close_button").gameObject;
            close_butotn.gameObject.SendMessage("OnClick");
            break;
        }
    }

    /// <summary>
    /// Runs the start sequence, then calls DebugDead on every live defense ship and SetDead(0.1f)
    /// on every live defense hero, and waits a fixed 10 s before the caller goes on to the result
    /// screen.
    /// </summary>
    protected IEnumerator ExecRtsFromStart_ToRtsResult(int quest_index, bool exist_drama) {
        yield return StartCoroutine(ExecRtsFromStart_ToRtsStart(quest_index, exist_drama));

        // 「基本的に負けさせて最後の１隻を倒す」という処理は行われていないのでこっちで負け対応しておく
		foreach( Ship ship in BtlMain.GetBtlMain().GetBtlPlayerAD( AD_TYPE.DEFENSE ).m_ship ){
			if( ship.IsLive() ){
				ship.DebugDead();
			}
		}

		foreach( CharaHero hero in BtlMain.GetBtlMain().GetBtlPlayerAD( AD_TYPE.DEFENSE ).m_hero ){
			if( hero.IsLive() ){
                hero.SetDead(0.1f);
			}
		}

        yield return new WaitForSeconds(10.0f);
    }

	/// <summary>
	/// quest_index is a position in the map's quest list, not a quest ID. Each of the first three
	/// buttons is followed by a 1 s wait. When exist_drama is true the drama is skipped after 3 s,
	/// and every path ends with a 5 s wait.
	/// </summary>
	protected IEnumerator ExecRtsFromStart_ToRtsStart(int quest_index, bool exist_drama)
	{
		ButtonClickUtil.OnClickQuestDetailStart(quest_index);
		yield return new WaitForSeconds(1.0f);

		ButtonClickUtil.OnClickSortieSelectStart();
		yield return new WaitForSeconds(1.0f);

		ButtonClickUtil.OnClickYesNoDialogYes();
		yield return new WaitForSeconds(1.0f);

		ButtonClickUtil.OnClickSortieSelectFriend();

		if (exist_drama) 
		{
			yield return new WaitForSeconds(3.0f);
			ButtonClickUtil.OnClickDramaSkip();
		}

        yield return new WaitForSeconds(5.0f);
	}

}
