/*
 * Base for tutorial integration tests. Awake clears PlayerPrefs and sets the tutorial debug keys.
 * Start selects the intro named by intro, waits for the test network accessor, clears user data,
 * then runs WaitForPhaseBegin, the overridable PhaseTest and WaitForPhaseEnd in that order. The
 * phase's eventTutorialDone sets is_end, which ends WaitForPhaseEnd; Start then sets
 * is_test_finish, and from then on Update passes the test every frame. While the component is
 * enabled, each FocusCircle eventSet starts a coroutine that taps the circle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialTestBase : MonoBehaviour {
	public TutorialIntroDef intro;

	/// <summary>
	/// When true, WaitForPhaseBegin also waits for the phase's start scene and switches the drama
	/// player to auto click and auto select.
	/// </summary>
	public bool reqireDrama = true;

	protected TutorialPhaseBase m_phase;


	private bool is_end;
	private bool is_test_finish;

	private int server_index ;

	private void Awake(){
		is_test_finish = false;

		// フラグオールリセット(前回、ゲームを遊んでいた場合、ドラマを見ているというフラグが立ってしまっていることがあるので、それを下ろす。)
		PlayerPrefs.DeleteAll( );

		// 差し替えられるチュートリアルインターフェィスのフックソース
		PlayerPrefs.SetString( "no_tutorial", "false" );
		PlayerPrefs.SetString( "debug_intro", "true" );
	}

	private IEnumerator Start()
	{
		SingletonBase<DebugTutorial>.Instance.intro.do_debug = true;
		SingletonBase<DebugTutorial>.Instance.intro.selected_index = ( int )intro;
		
		gameObject.AddComponent<TestNetWorkAccessor_Tutorial>();
		while( ! TestNetWorkAccessor_Tutorial.ReadyToTest ) {
			yield return new WaitForSeconds( 0.2f );
		}

		// 認証を通す
		yield return new WaitForSeconds( 3 );
		
		// UserDataManagerクリア
		UserDataManager.SetUserData((UserData)null);

		// ここから
		yield return StartCoroutine( WaitForPhaseBegin() );
		yield return StartCoroutine( PhaseTest() );
		yield return StartCoroutine( WaitForPhaseEnd() );

		is_test_finish = true;
	}

	/// <summary>
	/// Once finished, PlayerPrefs is wiped and Pass is called on every frame, since nothing clears
	/// is_test_finish.
	/// </summary>
	private void Update() {
		if( is_test_finish ){
			PlayerPrefs.DeleteAll( );
			IntegrationTest.Pass( gameObject );

		}
	}

	protected virtual IEnumerator PhaseTest() {
		// これを定義して、チュートリアルにまつわるイベントの待機を行う。
		yield break;
	}

	void OnEnable() {
		FocusCircle.eventSet += OnFocusCircleSet;
	}

	void OnDisable() {
		FocusCircle.eventSet -= OnFocusCircleSet;
	}

	void OnPhaseEnd() {
		is_end = true;
	}

	void OnFocusCircleSet() {
		StartCoroutine( WaitForTapFocusCircle() );
	}


	protected IEnumerator WaitForPhaseBegin() {
		while( !TutorialManager.IsTutorial ){
			yield return null;
		}

		// チュートリアルフェーズ待機中
		while( true ){
			// Reads the private static s_waitPhase as an int and casts it; the loop ends only once
			// it equals None.
			TutorialIntroDef waitPhase = ( TutorialIntroDef )( int )TestUtil.GetStaticValue<TutorialManager>( "s_waitPhase" );

			if( waitPhase != TutorialIntroDef.None ){
				yield return null;
			}else{
				break;	// 待機フラグが折れました
			}
		}

		while( true ){
			m_phase = ( TutorialPhaseBase )TestUtil.GetValue<TutorialManager>( SingletonBase<TutorialManager>.Instance, "m_current_phase" );

			// Waits until a current phase exists and its number equals intro; for example, with
			// intro cast to 5, a phase numbered 4 keeps the loop waiting.
			if( m_phase == null || m_phase.PhaseNumber != ( int )intro ){
				yield return null;
			}else{
				break;
			}
		}
		
		// Subscribing only after the match means is_end is set by the phase under test.
		m_phase.eventTutorialDone += OnPhaseEnd;


		// シーンの取得
		if( reqireDrama )
		{
			yield return StartCoroutine( WaitForDramaBegin() );
		}
	}

	protected virtual IEnumerator WaitForPhaseEnd() {
		while( !is_end ){
			yield return null;
		}
	}

	protected IEnumerator WaitForDramaBegin() {
		Dictionary<TutorialIntroDef, string> scenes = (Dictionary<TutorialIntroDef, string>)TestUtil.GetValue<TutorialManager>( SingletonBase<TutorialManager>.Instance, "m_start_scene" );

		// シーンが滑ってしまう場合があるのでだめでもさらに2秒待機。
		{
			// The dictionary indexer throws if m_start_scene has no entry for intro; a null entry
			// skips the scene wait.
			string scene_name = scenes[intro];
			if( scene_name != null ){
				while( SceneManager.CurrentScene.name != scene_name ) {
					yield return null;
				}
			}			
		}
		yield return new WaitForSeconds( 2.0f );
		
		// チュートリアルドラマ用
		DramaPlayer instance = FindObjectOfType<DramaPlayer>();
		// Without a DramaPlayer, the test is failed and the auto flags are never set.
		if( instance == null ){
			IntegrationTest.Fail( gameObject, "ドラマオブジェクトが見つからなかった" );
			yield break;
		}

		instance.auto_click = true;
		instance.auto_select = true;
	}

	protected IEnumerator WaitForTapFocusCircle() {
		FocusCircle focus_circle = null;
		focus_circle = FindObjectOfType<FocusCircle>();

		if( focus_circle != null ){
			yield return new WaitForSeconds( 0.5f );
		}

		focus_circle.circle.gameObject.SendMessage( "OnClick" );
		yield return new WaitForSeconds( 0.5f );
	}
}
