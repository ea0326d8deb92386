/*
 * Runs a friend request round trip as an integration test. A coroutine waits for
 * TestNetWorkAccessor to be ready, reads UserDataManager.UserID, logs in, sends a friend request
 * to that ID and polls until it is done. It then sets test_result and test_finish, which Update
 * checks every frame to report pass or fail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンド申請Test
/// </summary>
public class FriendUtilTest : MonoBehaviour 
{
	private bool test_finish = false;
	private bool test_result = true;


	private void Start() 
	{
		// Started by name so that Update can stop it with StopCoroutine by the same string, which
		// only works for coroutines started by name.
		StartCoroutine( "TestMethod" );
	}

	private void Update() {
		if ( test_finish ) {
			Debug.Log( "TEST FINISH!" );
			StopCoroutine( "TestMethod" );
			if ( test_result ) {
				IntegrationTest.Pass( gameObject );
			}
			else {
				IntegrationTest.Fail( gameObject );
			}
		}
	}

	/// <summary>
	/// テスト本体
	/// </summary>
	/// <returns>The method.</returns>
	private IEnumerator TestMethod()
	{
		// アカウント接続準備
		var test_net_work_accessor = gameObject.AddComponent<TestNetWorkAccessor>();
		while ( !TestNetWorkAccessor.ReadyToTest ) {
			yield return new WaitForSeconds( 0.2f );
		}

		// なにかうまく行かないのでウエイト挿入
		yield return new WaitForSeconds( 2.0f );

		// The ID is read before login, and this same ID is the target of the request below.
		int user_01 = UserDataManager.UserID;

		//--------------------------------
		// ログイン
		yield return StartCoroutine( test_net_work_accessor.LoginCharenge() );

		if ( !test_net_work_accessor.login_finish ) {
			Debug.LogError( "Login Failed." );
			test_result = false;
			test_finish = true;
			yield break;
		}

		yield return new WaitForSeconds( 2.0f );

		// 指定ユーザーへフレンド申請
		//--------------------------------
		var conn = new ConnectBase();
		var req_friend = FriendUtil.CreateRequestFriend( conn , null );
		req_friend.SendRequest( user_01 );
		while(req_friend.isDone == false)
		{
			yield return null;
		}

		test_result = req_friend.isSuccess;
		test_finish = true;
	}

}
