/*
 * Checks that the training screen opens from sim and can be closed. The Start coroutine drives the
 * clicks, and Update reports the result from the shared flags.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimToKunrenjo : MonoBehaviour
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


		// Before touching any window, this polls every 0.2 s with no limit until the scene named
		// "sim" is current.
		while(SceneManager.CurrentScene.name != "sim")
		{
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.0f);

		// Only the back and info buttons are pressed here; the login bonus OK button is not.
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(1.0f);

		//--------------
		//訓練所
		//--------------
		ButtonClickUtil.OnClickSim2Kunrenjo();
		yield return new WaitForSeconds(2.0f);

		// "compose_main" must be found 2.0 s after the click, or the test fails with the message
		// below.
		GameObject check_obj = GameObject.Find("compose_main");
		if(check_obj == null)
		{
			error_msg = "訓練所が開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//閉じる
		ButtonClickUtil.OnClickResourceBackButton();
		// No check follows closing the screen.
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
