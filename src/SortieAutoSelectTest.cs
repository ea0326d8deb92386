/*
 * Integration test for sortie auto select. It waits for the network accessor, closes the info
 * window and adds five ships with ID 20010000 through addition_util. It then requests a PvP
 * opponent, calls OnClickAutoSelect and sets test_finish. From then on, Update stops the coroutine
 * and asserts test_result on every frame.
 */
using UnityEngine;
using System.Collections;

public class SortieAutoSelectTest : MonoBehaviour {


    /// <summary>
    /// Used in TestMethod without a null check, so it must be assigned before Start runs.
    /// </summary>
    public TestUserDataAddtionUtil addition_util;

	private bool test_finish = false;
	private bool test_result = true;

	// Use this for initialization
	void Start () {
		// Started by name so that Update can stop it with StopCoroutine("TestMethod").
		StartCoroutine("TestMethod");
	}
	
	// Update is called once per frame
	void Update () {
		if (test_finish) {
			Debug.Log("TEST FINISH!");
			StopCoroutine("TestMethod");
			IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
		}
	}

	IEnumerator TestMethod(){

		gameObject.AddComponent<TestNetWorkAccessor>();
		// Checks ReadyToTest every 0.2 s until it is true.
		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds( 0.2f );
		}

		ButtonClickUtil.OnClickInfoWindowBackButton();


		// データ追加
		int[] ships
            = { 
            20010000,
            20010000,
            20010000,
            20010000,
            20010000,
            };
        addition_util.AddUserDataShip(ships);
		while (!addition_util.isDone)
		{
			yield return null;
		}

		// 相手の取得
		BtlStart.GetPvPOpponent(false);
		yield return new WaitForSeconds(2.0f);


		SortieSelectWindow.Instance.OnClickAutoSelect(null);
		yield return new WaitForSeconds(2.0f);
		// テスト完了
		test_finish = true;

	}
}
