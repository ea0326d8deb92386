/*
 * Runs an integration test that opens the stamina recovery dialog from the player parameter area
 * on the sim home screen. Start waits 1 s and then for the network helper, clears the start-up
 * windows, presses the stamina button and checks for window_dialog_stamina_recovery. BackToSim
 * presses the dialog's cancel button and checks the scene name. Update reports Pass or Fail from
 * the fields the two coroutines share.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimPlParamToStaminaWindow : MonoBehaviour {
	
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

		// スタミナボタンクリック
		ButtonClickUtil.OnClickSimPlParam2StaminaWindow();
		yield return new WaitForSeconds (1.5f);

		// スタミナを補給ウインドウに遷移しているか
		GameObject check_stamina_recovery = GameObject.Find ("window_dialog_stamina_recovery");
		if(check_stamina_recovery == null){
			error_msg = "スタミナを補給ウインドウが開いていません";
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

	private IEnumerator BackToSim(){
		// This depends on Start having just found the dialog under this name. A null result here
		// throws at go.transform.
		GameObject go = GameObject.Find("window_dialog_stamina_recovery");
		// The cancel button sits several levels deep. If any node on this path is renamed,
		// FindChild returns null and the .gameObject access throws.
		GameObject cancelbutton = go.transform.FindChild ("root/window_bg/dialog_stamina_recovery/position_node/common_button/Button01_cancel").gameObject;
		cancelbutton.gameObject.SendMessage("OnClick");
		yield return new WaitForSeconds (1.5f);

		// スタミナを補給ウインドウ開いたままになっていないかチェック
		if(SceneManager.CurrentScene.name != "sim"){
			error_msg = "×ボタンが機能していません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds (0.5f);
			yield break;
		}
	}
}
