/*
 * Checks that the mission window opens from sim and that its achievement and daily tabs can be
 * switched. The Start coroutine first waits for the sim scene, then clicks and verifies, and
 * Update reports the shared result.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimToMission : MonoBehaviour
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
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3.0f);
		
		// Polls every 0.2 s with no limit until the current scene is "sim", then waits one more
		// second.
		while(SceneManager.CurrentScene.name != "sim")
		{
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.0f);

		// The login bonus OK button is skipped in this scenario; only the back and info buttons
		// are pressed.
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(1.0f);

		//--------------
		//ミッション
		//--------------
		ButtonClickUtil.OnClickSim2Mission();
		yield return new WaitForSeconds(2.0f);

		// The window must be present 2.0 s after the mission button is clicked.
		GameObject check_obj = GameObject.Find("achievement_tab_list(Clone)_full_window");
		if(check_obj == null)
		{
			error_msg = "ミッションウインドウが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//アチーブメント
		ButtonClickUtil.OnClickMissionToggle(ButtonClickUtil.ToggleMission.ACHIEVMENT);
		yield return new WaitForSeconds(2.0f);

		//デイリーミッション
		ButtonClickUtil.OnClickMissionToggle(ButtonClickUtil.ToggleMission.DAILY_MISSION);
		yield return new WaitForSeconds(2.0f);

		//アチーブメント
		ButtonClickUtil.OnClickMissionToggle(ButtonClickUtil.ToggleMission.ACHIEVMENT);
		yield return new WaitForSeconds(2.0f);

		//閉じる
		ButtonClickUtil.OnClickResourceBackButton();
		yield return new WaitForSeconds(2.0f);

		test_finish = true;
	}

	void Update()
	{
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
