/*
 * Checks that app startup finished before tests run. It waits for the network test helper, asserts
 * that the current scene is "sim", then checks the server access manager, asset bundles, data
 * tables, login account and drama data. Each failed check logs an error and clears test_result.
 * Once TestMethod sets test_finish, Update stops the coroutine and asserts the combined result.
 */
using System.Collections;

using UnityEngine;

public class SampleTest : MonoBehaviour
{
	private bool test_finish;
	private bool test_result = true;

	// Use this for initialization
	void Start()
	{
		StartCoroutine( "TestMethod" );
	}

	// Update is called once per frame
	void Update()
	{
		// Runs on every frame after finishing, so the stop and the assert repeat each frame.
		if ( test_finish )
		{
			Debug.Log( "TEST FINISH!" );
			StopCoroutine( "TestMethod" );
			IntegrationTest.Assert( gameObject, test_result, "Test is fails. check debug log. " );
			return;
		}
	}

	private IEnumerator TestMethod()
	{
		gameObject.AddComponent<TestNetWorkAccessor>();
		while ( TestNetWorkAccessor.ReadyToTest == false )
		{
			yield return new WaitForSeconds( 0.2f );
		}

		//アカウント作成は起動時に処理が完了している事を期待する
		IntegrationTest.Assert( gameObject, SceneManager.CurrentScene.name == "sim", "sim遷移まえにテストが始まっている" );

		if ( ServerWebAccessManager.Instance( SERVER_TYPE.SIM ) == null )
		{
			Debug.LogError( "ServerWebAccessManager initialize not finished" );
			test_result = false;
		}
		if ( AssetBundleManager.IsDone == false )
		{
			Debug.LogError( "AssetBundleManager initialize not finished" );
			test_result = false;
		}
		if ( DataTableManager.IsLoading() == true )
		{
			Debug.LogError( "DataTableManager initialize not finished" );
			test_result = false;
		}
		TestNetWorkAccessor tnwa = gameObject.GetComponent<TestNetWorkAccessor>();
		// With login data in use, an account id must exist, and all-chara ship data needs more
		// than two heroes. Without login data, a stored account id is an error.
		if ( tnwa != null && tnwa.useLoginData )
		{
			if ( string.IsNullOrEmpty( PlayerPrefs.GetString( "account_id" ) ) )
			{
				Debug.LogError( "PlayerPrefs.account_id is null. account is not created. " );
				test_result = false;
			}
			if ( tnwa.useAllCharaShipData && UserDataManager.Heroes.Count <= 2 )
			{
				Debug.LogError( "custom login account have over 2 hero. but it is not." );
				test_result = false;
			}
		}
		else if ( string.IsNullOrEmpty( PlayerPrefs.GetString( "account_id" ) ) == false )
		{
			Debug.LogError( "login account cannot be created. but it is created" );
			test_result = false;
		}

		if ( DramaDataManager.Instance == null )
		{
			Debug.LogError( "DramaDataManager initialize not finished" );
			test_result = false;
		}

		test_finish = true;
	}

}
