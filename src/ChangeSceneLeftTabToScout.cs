/*
 * Runs an integration test that opens the scout screen from the sim home screen's left tab. Before
 * any clicks, it clears all quest data through a helper component and waits on the helper's isDone
 * flag. It then goes to the map and back, opens the tab and looks for ScoutUIRoot. Update reports
 * Pass or Fail from the fields Start sets.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneLeftTabToScout : MonoBehaviour {
	
	private bool test_finish = false;
	private bool error_flag = false;
	private string error_msg = string.Empty;

	private IEnumerator Start() {
		//=============================
		// テストするシーン遷移シーケンスここから
		gameObject.AddComponent<TestNetWorkAccessor> ();
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds (0.2f);
		}
		yield return new WaitForSeconds (3f);

		// ハントの画面に飛ぶことがあるので、クエストデータを0にしておく（スカウトに飛ばない為)
		var util = gameObject.AddComponent<TestQuestDataChangeUtil> ();
		util.CrearAllQuest ();
		while (!util.isDone) {
			yield return null;
		}

		// ログインボーナスウィンドウのOKボタンクリック
		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds (0.5f);

		// ログインボーナスウィンドウの×ボタンクリック
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds (0.5f);

		// 通知メッセージウィンドウの×ボタンクリック
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds (0.5f);

		// The test goes to the map and back to sim, with 1.5 s for each change. The later clicks
		// assume they land on sim again, and that is not checked.
		ButtonClickUtil.OnClickSim2Map ();
		yield return new WaitForSeconds (1.5f);

		ButtonClickUtil.OnClickMap2Sim ();
		yield return new WaitForSeconds (1.5f);

		// 左タブ開ボタンクリック
		ButtonClickUtil.OnClickTabOpen();
		yield return new WaitForSeconds (0.5f);

		// 左タブのスカウトボタンクリック
		ButtonClickUtil.OnClickLeftTab2Scout ();
		// The longer 2 s wait gives the scout UI time to appear before the Find below.
		yield return new WaitForSeconds (2f);

		// SimHomeシーンからスカウトに遷移しているか
		GameObject check_obj = GameObject.Find ("ScoutUIRoot");
		if(check_obj == null){
			error_msg = "スカウトが開いていません";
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
