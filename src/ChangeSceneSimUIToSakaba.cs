/*
 * Drives a UI flow as an integration test: once TestNetWorkAccessor reports ready, it dismisses
 * the startup windows, opens the tab, presses the Sakaba button, checks that the gacha scene
 * opened, then presses back. The coroutine only sets flags, and Update reads them each frame to
 * report Pass or Fail.
 */
using System.Collections;
using UnityEngine;

public class ChangeSceneSimUIToSakaba : MonoBehaviour
{

	private bool test_finish;
	string error_msg = string.Empty;
	bool error_flag;

	// Use this for initialization
	IEnumerator Start()
	{
		// ネットワークをつなぐ
		gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3.0f);


		// ログイン処理
		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();		// OKボタン
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();			// 戻るボタン
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickInfoWindowBackButton();		// OKボタン
		yield return new WaitForSeconds(1f);

		ButtonClickUtil.OnClickTabOpen();
		yield return new WaitForSeconds(1f);

		ButtonClickUtil.OnClickSimUI2Sakaba();
		yield return new WaitForSeconds(1.5f);

		// The button press is judged only by the resulting scene name, so any scene other than
		// gacha ends the run early with the error flag and message set.
		if (SceneManager.CurrentScene.name != "gacha")
		{
			error_msg = "酒場が開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		ButtonClickUtil.OnClickResourceBackButton();
		yield return new WaitForSeconds(2.0f);

		test_finish = true;
	}



	void Update()
	{
		if (test_finish)
		{
			if (error_flag)
			{
				IntegrationTest.Fail(gameObject, error_msg);
			}
			else
			{
				IntegrationTest.Pass(gameObject);
			}
		}
	}
}
