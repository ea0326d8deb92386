/*
 * Runs an integration test that sends chat messages and user-data requests together and then
 * checks the HTTP cookie count. It waits for the network helper and for ChatManager to be
 * available. Each frame for 100 frames it submits one chat message and one request. It then waits
 * for all 100 callbacks and passes only if HTTP.Request.cookies holds exactly 2 entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mantis5365 : MonoBehaviour {

	void Start () {
		StartCoroutine (TestMethod ());
	}
	
	IEnumerator TestMethod()
	{
		// 学習プログラムなど UtageCommonを使っている対策で
		gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}

		while (!SingletonBase<ChatManager>.Instance.IsAvaliable){
			yield return new WaitForSeconds(0.2f);
		}

		yield return null;

		var m_sim = new ConnectBase();
		var res_count = 0;

		for (int i = 0; i < 100; i++) {
			SingletonBase<ChatManager>.Instance.SubmitMessage("w",1,"hogehoge",-1,-1);

			m_sim.Request (
				GameGetUserDataRequest.Create (), 
				new System.Action<bool, ServerWebResponse> ((b, r) => {
					// The counter goes up on every callback, whatever the success flag b says, so
					// failed requests still count towards 100.
					res_count++;
				}),
				false, true, null, null
			);
			
			yield return null;
		}

		// This waits with no time limit, so a request that never calls back leaves the test here.
		while (res_count < 100) {
			yield return null;
		}


		if (HTTP.Request.cookies.Count != 2) {
			IntegrationTest.Fail (gameObject);
			yield break;
		}

	
	
		IntegrationTest.Pass (gameObject);
	}}
