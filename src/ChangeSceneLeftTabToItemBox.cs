/*
 * Runs an integration test that opens the item box from the sim home screen. Start clears the
 * start-up windows, presses the BOX button and checks for the box's full-window clone. It then
 * flips through three tabs and goes back home. Update reports Pass or Fail from the fields Start
 * sets.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneLeftTabToItemBox : MonoBehaviour {
	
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

		// ログインボーナスウィンドウのOKボタンクリック
		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds (0.5f);

		// ログインボーナスウィンドウの×ボタンクリック
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds (0.5f);

		// 通知メッセージウィンドウの×ボタンクリック
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds (0.5f);

		// BOXボタンクリック
		ButtonClickUtil.OnClickSimUI2ItemBox();
		yield return new WaitForSeconds (2f);

		// SimHomeシーンからアイテムBOXに遷移しているか
		GameObject check_obj = GameObject.Find ("item_box_list(Clone)_full_window");
		if(check_obj == null){
			error_msg = "アイテムBOXが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds (0.5f);
			yield break;
		}

		// 図鑑ボタンをクリック
		ButtonClickUtil.OnClickItemBoxToggle(ButtonClickUtil.ToggleItemBox.SEKKEIZU);
		yield return new WaitForSeconds (1f);

		// itemボタンをクリック
		ButtonClickUtil.OnClickItemBoxToggle(ButtonClickUtil.ToggleItemBox.ITEM);
		yield return new WaitForSeconds (1f);

		// 手配書ボタンをクリック
		ButtonClickUtil.OnClickItemBoxToggle(ButtonClickUtil.ToggleItemBox.TEHAISHO);
		yield return new WaitForSeconds (1f);

		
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
