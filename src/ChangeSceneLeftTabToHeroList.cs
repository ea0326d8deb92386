/*
 * Runs an integration test that opens the crew list from the sim home screen's left tab. Start
 * waits for the network helper, dismisses the login-bonus and notice windows, opens the tab,
 * presses the crew entry and looks up the full-window clone by name. Start only writes the three
 * shared fields, and Update turns them into Pass or Fail once test_finish is true.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneLeftTabToHeroList : MonoBehaviour {
	
	/// <summary>
	/// Start sets this last, after error_flag and error_msg, so Update never reports a half-written
	/// result.
	/// </summary>
	private bool test_finish = false;
	private bool error_flag = false;
	private string error_msg = string.Empty;

	private IEnumerator Start() {
		//=============================
		// テストするシーン遷移シーケンスここから
		gameObject.AddComponent<TestNetWorkAccessor> ();
		// The 0.2 s poll reads a static flag and has no time limit, so the run waits here for as
		// long as the accessor is not ready.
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

		// 左タブ開ボタンクリック
		ButtonClickUtil.OnClickTabOpen();
		yield return new WaitForSeconds (0.5f);

		// 左タブのクルーボタンクリック
		ButtonClickUtil.OnClickLeftTab2HeroList();
		yield return new WaitForSeconds (1.5f);

		// SimHomeシーンからクルー設定ウィンドウに遷移しているか
		GameObject check_obj = GameObject.Find ("hero_list_part(Clone)_full_window");
		if(check_obj == null){
			error_msg = "英雄リストが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds (0.5f);
			yield break;
		}

		// SimHomeシーンに戻る（この操作を書かないとstart関数の最終のyield return new WaitForSeconds (2f）になる前に次のテストが始動してしまい、うまくテスト制御できない为)
		ButtonClickUtil.OnClickResourceBackButton();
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
