/*
 * Runs an integration test of a tutorial path that starts with a newly added crew member. Start
 * grants the crew, goes to map and then sim, and lets tutorial dramas play automatically. It taps
 * each focus circle as it appears and opens crew settings from the first hero icon. After closing
 * that window and waiting 5 s, it asserts that a CrewSettingWindow instance exists. The helper
 * coroutines locate tutorial objects by type or name and press them through SendMessage or a
 * position click.
 */
using UnityEngine;
using System.Collections;

public class Mantis4939 : MonoBehaviour {

	private IEnumerator Start () {
		gameObject.AddComponent<TestNetWorkAccessor_IngameTutorial> ();
		// The tutorial accessor is added, but readiness is read from the static flag on
		// TestNetWorkAccessor and polled every frame.
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return null;
		}

		TestUserDataAddtionUtil util = gameObject.AddComponent<TestUserDataAddtionUtil> ();
		// クルーを所持していない状態で追加
		util.AddUserDaraCrew(new int[]{
			1
		});
		while(!util.isDone){
			yield return null;
		}

		// マップシーンに遷移
		SceneManager.ChangeScene (SceneUtil.GetSceneChangeParam (Scene.map));
		// The map change must finish before sim is requested, because the test waits on
		// SceneManager.IsDone.
		while (!SceneManager.IsDone) {
			yield return null;
		}

		// シミュレートシーンに遷移
		SceneManager.ChangeScene (SceneUtil.GetSceneChangeParam (Scene.sim));
		yield return new WaitForSeconds (3.0f);
		ButtonClickUtil.OnClickInfoWindowBackButton();

		yield return StartCoroutine (WaitForDramaBegin ());
		yield return StartCoroutine (CloseTutorialExplanation ());

		yield return new WaitForSeconds (1.0f);
		yield return StartCoroutine (WaitForDramaBegin ());
		yield return StartCoroutine (WaitForTapFocusCircle ());

		yield return new WaitForSeconds (3f);
		// クルー設定ウィンドウを開く
		var icon = SimMain.GetSimMain ().GetSimUI.m_hero_list_new.UseHeroList.GetFirstHero ();
		icon.icon.eventClicked(icon.icon);

		yield return new WaitForSeconds (3f);

		// Each WaitForTapFocusCircle call handles one tutorial step, so the number and order of
		// these calls must match the steps the tutorial shows.
		yield return StartCoroutine (WaitForTapFocusCircle ());
		// キャラ画像クリックのセリフがあるので待ち時間調整
		yield return new WaitForSeconds (2.0f);

		yield return StartCoroutine (WaitForTapFocusCircle ());
		yield return new WaitForSeconds (1.0f);

		yield return StartCoroutine (WaitForTapFocusCircle ());
		// クルー設定の画面が描画されるのを待つ
		yield return new WaitForSeconds (1.0f);

		yield return StartCoroutine (WaitForTapFocusCircle ());
		yield return new WaitForSeconds (3f);

		yield return StartCoroutine (WaitForTapFocusCircle ());
		// クルー設定ウィンドウを閉じる
		yield return StartCoroutine (ClickCloseButton ());

		// クルー設定ウィンドウ表示ドラマまで待機
		yield return new WaitForSeconds (5f);
		// This is the only assertion, made 5 s after the close, which is when the crew settings
		// drama is expected.
		IntegrationTest.Assert (gameObject, CrewSettingWindow.Instance != null);
	}

	/// <summary>
	/// Waits 2 s and then switches the first DramaPlayer it finds to auto click and auto select. If
	/// none is found, it reports Fail, but the caller's sequence keeps running.
	/// </summary>
	protected IEnumerator WaitForDramaBegin(){
		// ドラマが表示され始めるまでちょっと待機
		yield return new WaitForSeconds (2f);
		var instance = GameObject.FindObjectOfType<DramaPlayer>();
		if (instance == null) {
			IntegrationTest.Fail (gameObject, "ドラマオブジェクトが見つからなかった");
			yield break;
		}
		instance.auto_click = true;
		instance.auto_select = true;

	}

	/// <summary>
	/// Checks once per frame, with no limit, until tutorial_explanation exists, then presses its
	/// close_button child once.
	/// </summary>
	protected IEnumerator CloseTutorialExplanation(){
		while (true) {
			GameObject go_explanation = GameObject.Find ("tutorial_explanation");
			if (go_explanation == null) {
				yield return null;

				continue;
			}
			GameObject close_butotn = go_explanation.transform.FindChild ("close_button").gameObject;
			close_butotn.gameObject.SendMessage ("OnClick");
			break;
		}
	}

	/// <summary>
	/// Waits frame by frame until any FocusCircle exists, then sends OnClick to its circle object.
	/// </summary>
	protected IEnumerator WaitForTapFocusCircle(){
		FocusCircle focus_circle = null;
		while (true) {
			focus_circle = GameObject.FindObjectOfType<FocusCircle> ();
			if (focus_circle != null) {
				break;
			}
			yield return null;
		}

		focus_circle.circle.gameObject.SendMessage ("OnClick");
		yield break;
	}


	/// <summary>
	/// Tries a screen click at the close button's position once per frame and stops when TryClick
	/// hits that button. It gives up once count passes 30, so there are at most 31 tries.
	/// </summary>
	private IEnumerator ClickCloseButton(){
		int count = 0;
		while (true) {
			count++;
			var btn = CrewSettingWindow.Instance.m_full_window.m_close_button.gameObject;
			var go = TestUtil.TryClick (btn.transform.position);
			if (go == btn) {
				yield break;
			}
			if(count > 30){
				yield break;
			}
			yield return null;
		}
	}
}
