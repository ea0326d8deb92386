/*
 * Runs an integration test that opens the shop window from the player parameter area on the sim
 * home screen. Start checks that the full-window clone appears. BackToSim presses the resource
 * back button and checks that the scene is sim again. Start and BackToSim both set the result
 * fields, and Update turns them into Pass or Fail.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimPlParamToShopWindow : MonoBehaviour {
	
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

		// shopボタンクリック
		ButtonClickUtil.OnClickSimPlParam2ShopWindow();
		yield return new WaitForSeconds (1.5f);

		// shopウインドウに遷移しているか
		GameObject check_shop_window = GameObject.Find ("shop_window(Clone)_full_window");
		if(check_shop_window == null){
			error_msg = "shopウインドウが開いていません";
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
	/// Closing goes through the shared resource back button, not through a button inside the shop
	/// window.
	/// </summary>
	private IEnumerator BackToSim(){
		ButtonClickUtil.OnClickResourceBackButton();
		yield return new WaitForSeconds (1.5f);

		// shopウインドウ開いたままになっていないかチェック
		if(SceneManager.CurrentScene.name != "sim"){
			error_msg = "×ボタンが機能していません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds (0.5f);
			yield break;
		}
	}
}
