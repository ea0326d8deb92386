/*
 * Runs an integration test that opens the leader settings window from the player parameter area on
 * the sim home screen. Start waits 1 s and then for the network helper, clears the start-up
 * windows, presses the leader button and checks for root_prof_tab_menu. BackToSim then closes the
 * window through its own button and checks that the window is gone. Both coroutines write the
 * shared result fields that Update reports.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimPlParamToLeaderSelect : MonoBehaviour {
	
	private bool test_finish = false;
	private bool error_flag = false;
	private string error_msg = string.Empty;

	private IEnumerator Start() {
		yield return new WaitForSeconds (1f);
		//=============================
		// テストするシーン遷移シーケンスここから
		gameObject.AddComponent<TestNetWorkAccessor> ();
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds (0.2f);
		}
		yield return new WaitForSeconds (3f);

		// ログインボーナスウィンドウのOKボタンクリック
		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds (0.5f);

		// ログインボーナスウィンドウの×ボタンクリック
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds (0.5f);

		// 通知メッセージウィンドウの×ボタンクリック
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds (0.5f);

		// リーダー設定ボタンクリック
		ButtonClickUtil.OnClickSimPlParam2LeaderSelect();
		yield return new WaitForSeconds (1.5f);

		// リーダー設定ウインドウに遷移しているか
		GameObject check_gacha_root = GameObject.Find ("root_prof_tab_menu");
		if(check_gacha_root == null){
			error_msg = "リーダー設定ウインドウが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds (0.5f);
			yield break;
		}

		// 自動で×ボタンクリックしてSimHomeシーンに戻る（この操作を書かないとstart関数の最終のyield return new WaitForSeconds (2f）になる前に次のテストが始動してしまい、うまくテスト制御できない为)
		yield return StartCoroutine(BackToSim());
		yield return new WaitForSeconds (2f);

		// テストするシーン遷移シーケンスここまで
		//=============================
		test_finish = true;
	}

	private void Update() {
		if (test_finish) {
			if(error_flag){
				IntegrationTest.Fail (gameObject, error_msg);
			}else{
				IntegrationTest.Pass (gameObject);
			}
		}
	}

	/// <summary>
	/// ×ボタンクリック
	/// </summary>
	/// <returns>The to sim.</returns>
	private IEnumerator BackToSim(){
		// This relies on Start having just found the window. If Find returns null here,
		// go.transform throws.
		GameObject go = GameObject.Find("root_prof_tab_menu");
		// The button is reached by a fixed child path and pressed through SendMessage, which calls
		// any OnClick method on that object's components.
		GameObject close_button = go.transform.FindChild ("anc_buttom_right/root/Button").gameObject;
		close_button.gameObject.SendMessage("OnClick");
		yield return new WaitForSeconds (1f);

		// SimPlParamウインドウ開いたままになっていないかチェック
		GameObject check_go = GameObject.Find("root_prof_tab_menu");
		// If the root can still be found 1 s after the click, the close is counted as failed.
		if(check_go != null){
			error_msg = "×ボタンが機能していません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds (0.5f);
			yield break;
		}

		yield break;
	}
}
