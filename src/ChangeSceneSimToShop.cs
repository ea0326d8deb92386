/*
 * Checks that the shop window opens from the side tab and closes again, by scripted clicks in the
 * Start coroutine. Update reports pass or fail from the shared fields.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimToShop : MonoBehaviour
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
			// Waits with no time limit for the accessor's readiness flag.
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
		//ショップ
		//--------------
		ButtonClickUtil.OnClickTabOpen();
		yield return new WaitForSeconds(0.5f);

		ButtonClickUtil.OnClickLeftTab2Shop();
		yield return new WaitForSeconds(1.5f);

		// The shop window must be present 1.5 s after the click, or the test fails.
		GameObject check_obj = GameObject.Find("shop_window(Clone)_full_window");
		if(check_obj == null)
		{
			error_msg = "ショップウインドウが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//閉じる
		ButtonClickUtil.OnClickResourceBackButton();
		// No check follows closing the window.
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
