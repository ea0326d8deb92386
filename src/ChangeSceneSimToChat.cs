/*
 * Runs an integration test that opens the chat window from the sim home screen and then closes it.
 * Start waits for the network helper and then until the current scene is sim. It presses only the
 * back buttons of the login-bonus and notice windows before pressing chat. Update reports Pass or
 * Fail from the fields Start sets.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimToChat : MonoBehaviour {
	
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

		// シーンが切り替わったらSimHomeシーンのときだけOK
		while (SceneManager.CurrentScene.name != "sim") {
			yield return new WaitForSeconds (0.2f);
		}
		yield return new WaitForSeconds (1f);

		// ログインボーナスウィンドウの×ボタンクリック
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds (1f);

		// 通知メッセージウィンドウの×ボタンクリック
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds (1f);

		// チャットボタンクリック
		ButtonClickUtil.OnClickSim2Chat();
		yield return new WaitForSeconds (1f);

		// SimHomeシーンからチャットウインドウに遷移しているか
		GameObject check_obj = GameObject.Find ("window_chat_log_window(Clone)");
		if(check_obj == null){
			error_msg = "チャットウインドウが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds (0.5f);
			yield break;
		}

		// CLOSEボタンクリックでチャットウインドウを閉じれるか
		ButtonClickUtil.OnClickChatClose();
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
}
