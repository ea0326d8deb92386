using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Checks that the option window opens from the side tab and that its setting, other and profile
/// toggles can be clicked. The Start coroutine performs the clicks, and Update reports pass or fail
/// from the shared fields.
/// </summary>
public class ChangeSceneSimToOption : MonoBehaviour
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
			// Waits with no time limit for the accessor to become ready.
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
		//オプションウインドウ
		//--------------
		ButtonClickUtil.OnClickTabOpen();
		yield return new WaitForSeconds(0.5f);

		ButtonClickUtil.OnClickLeftTab2Option();
		yield return new WaitForSeconds(2.0f);

		// The friend and log scenarios check the same object name; only its presence is tested
		// here.
		GameObject check_obj = GameObject.Find("common_tab_list(Clone)_full_window");
		if(check_obj == null)
		{
			error_msg = "オプションが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//設定
		ButtonClickUtil.OnClickOptionToggle(ButtonClickUtil.ToggleOption.SETTING);
		yield return new WaitForSeconds(1.0f);

		//その他
		ButtonClickUtil.OnClickOptionToggle(ButtonClickUtil.ToggleOption.OTHER);
		yield return new WaitForSeconds(1.0f);

		//プロフィール
		ButtonClickUtil.OnClickOptionToggle(ButtonClickUtil.ToggleOption.PROFILE);
		yield return new WaitForSeconds(1.0f);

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
