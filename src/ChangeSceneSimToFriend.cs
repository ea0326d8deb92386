/*
 * Checks by scripted clicks that the friend window opens from the side tab and that its three list
 * toggles can be pressed before the window is closed. The Start coroutine performs the steps and
 * sets the shared result fields. Update then reports pass or fail once test_finish is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeSceneSimToFriend : MonoBehaviour
{
	#region テスト実行側が参照する状態フラグ
	bool test_finish = false;
	bool error_flag = false;
	string error_msg = string.Empty;
	#endregion

	IEnumerator Start()
	{
		//ニンジャホイホイ サーバーに通信するテスト向けコンポーネント
		this.gameObject.AddComponent<TestNetWorkAccessor>();

		//通信準備完了するまで待つ
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			// Polls every 0.2 s with no time limit until the accessor reports it is ready.
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3.0f);

		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(0.5f);

		//--------------
		//フレンドウインドウ
		//--------------
		ButtonClickUtil.OnClickTabOpen();
		yield return new WaitForSeconds(0.5f);

		ButtonClickUtil.OnClickLeftTab2Friend();
		yield return new WaitForSeconds(1.0f);

		// This is the only check; the toggles below are clicked without verification, so the test
		// passes as long as the coroutine reaches its end.
		GameObject check_obj = GameObject.Find("common_tab_list(Clone)_full_window");
		if(check_obj == null)
		{
			error_msg = "フレンドウインドウが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//承認待ちリスト
		ButtonClickUtil.OnClickFriendToggle(ButtonClickUtil.ToggleFriend.WAITING_APPROVAL);
		yield return new WaitForSeconds(1.0f);

		//フレンドを探す
		ButtonClickUtil.OnClickFriendToggle(ButtonClickUtil.ToggleFriend.SEARCH_FRIEND);
		yield return new WaitForSeconds(1.0f);

		//フレンド管理
		ButtonClickUtil.OnClickFriendToggle(ButtonClickUtil.ToggleFriend.MANAGE_FRIEND);
		yield return new WaitForSeconds(1.0f);

		//閉じる
		ButtonClickUtil.OnClickResourceBackButton();
		// No check follows the close click; the 2.0 s wait only delays the success flag.
		yield return new WaitForSeconds(2.0f);

		test_finish = true;
	}

	void Update()
	{
		// Reports on every frame once finished.
		if(test_finish)
		{
			if(error_flag)
			{
				IntegrationTest.Fail(this.gameObject, error_msg);
			}
			else
			{
				IntegrationTest.Pass(this.gameObject);
			}
		}
	}
}
