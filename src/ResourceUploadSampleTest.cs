/*
 * Drives an integration test that raises each user-data column on the server through a debug
 * request and checks that the client's UserDataManager then shows the new value. The MonoBehaviour
 * first adds TestNetWorkAccessor and waits on its static ReadyToTest flag. It then walks the
 * col_type values, running UserUpdateCheck for each, and finishes with AddGemTest before setting
 * test_finish for Update to report. TestDbgUserDataRequest builds a POST to the debug user-data
 * endpoint, keyed by the enum member's name.
 */
using UnityEngine;
using System.Collections;


using System;


using System.Collections.Generic;

/// <summary> //////////////////////////////////////////////////
/// ユーザーデータ更新テスト
/// </summary> /////////////////////////////////////////////////
public class ResourceUpdateSampleTest : MonoBehaviour
{
	/// <summary>
	/// Set only at the end of TestMethod; Update polls it every frame to stop the coroutine and
	/// report the result.
	/// </summary>
	private bool test_finish;
	private GameObject go_test_network_accessor;
	private bool test_result = true;
	
	/// <summary>
	/// 初期化
	/// </summary>
#region INIT 

	// Use this for initialization
	void Start(){
		StartCoroutine("TestMethod");
	}
	
	// Update is called once per frame
	void Update () {
		if(test_finish){
			Debug.Log("TEST FINISH!");
			StopCoroutine("TestMethod");
			IntegrationTest.Assert(gameObject,test_result,"Test is fails. check debug log. ");
		}
	}
	
#endregion INIT
	/// <summary>
	/// テスト
	/// </summary>
	#region TEST 

	/// <summary>
	/// リソースアップロードチェック
	/// </summary>
	private IEnumerator TestMethod(){
		// TestNetWorkAccessor boots the game and logs in. Its static ReadyToTest turns true in its
		// Update only after that setup has finished, so this loop polls every 0.2 s until then.
		gameObject.AddComponent<TestNetWorkAccessor>();
		while(! TestNetWorkAccessor.ReadyToTest){
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(2);
		
		// userData更新テスト
		foreach(TestDbgUserDataRequest.col_type type in System.Enum.GetValues(typeof(TestDbgUserDataRequest.col_type))){
			// decorationPoint would fall to the default branch of getUserDataValue and read as -1,
			// so it is left out of the loop.
			if(type == TestDbgUserDataRequest.col_type.decorationPoint){
				Debug.Log("UserDataManagerに勲章ポイントが対応する項目は無いので更新テストをスキップ");
				continue;
			}
			yield return new WaitForSeconds(1);
			// Yielding on the nested coroutine runs the columns strictly one after another, so one
			// column's asynchronous update cannot overlap the next check.
			yield return StartCoroutine(UserUpdateCheck(type));
			yield return new WaitForSeconds(2);
			
			// ロード時間の関係でループごとにタイムアウト延長
			TestNetWorkAccessor.ExtendTime(3);
		}
		yield return StartCoroutine(AddGemTest());

		//　完了
		test_finish = true;
	}
	
	/// <summary>
	/// Reads the column, asks for it to be set to that value plus 15, and reads it again once the
	/// utility reports done and 1.5 s more have passed. For gold at 100 the request carries 115,
	/// and any other result fails the test under the column's name.
	/// </summary>
	private IEnumerator UserUpdateCheck(TestDbgUserDataRequest.col_type type){
		// ユーザーデータ更新機を起動
		var util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		// 現在のユーザーデータを取得
		int before_value = getUserDataValue(type);
		// 想定する更新後の値
		int expect_value = before_value + 15; 
		// 更新
		util.UpdateUserData(type,expect_value);
		
		// 処理が終わるまで待つ
		while(!util.isDone){
			yield return null;
		}
		
		// 非同期な反映を待つ
		yield return TestNetWorkAccessor.TestWaitForSeconds(1.5f);
		
		// TestWaitForSeconds above also adds 1.5 s to the test timeout, so this settling wait does
		// not use up the time budget.
		if(getUserDataValue(type) != expect_value){
			IntegrationTest.Fail(gameObject , type.ToString() + " 更新失敗");
		}
	}

	
	// ユーザーデータの値を取得
	public int getUserDataValue(TestDbgUserDataRequest.col_type type){
		// Maps each column to its UserDataManager.Param field; the field names differ from the
		// enum names. A new enum member needs its own case here, or it logs an error and reads as
		// -1.
		switch(type){
		case TestDbgUserDataRequest.col_type.crewMax:
			return UserDataManager.Param.crew_max;

		case TestDbgUserDataRequest.col_type.food:
			return UserDataManager.Param.food;

		case TestDbgUserDataRequest.col_type.foodMax:
			return UserDataManager.Param.food_max;

		case TestDbgUserDataRequest.col_type.gold:
			return UserDataManager.Param.gold;

		case TestDbgUserDataRequest.col_type.goldMax:
			return UserDataManager.Param.gold_max;

		case TestDbgUserDataRequest.col_type.heroMax:
			return UserDataManager.Param.hero_max;

		case TestDbgUserDataRequest.col_type.level:
			return UserDataManager.Param.level;

		case TestDbgUserDataRequest.col_type.pvpCost:
			return UserDataManager.Param.pvp_cost;

		case TestDbgUserDataRequest.col_type.pvpCostMax:
			return UserDataManager.Param.pvp_cost_max;

		case TestDbgUserDataRequest.col_type.stamina:
			return UserDataManager.Param.stamina;

		case TestDbgUserDataRequest.col_type.staminaMax:
			return UserDataManager.Param.stamina_max;

		default:
			Debug.LogError("チェック対象外のデータ type:"+type.ToString());
			return -1;
		}
	}
	
#endregion TEST 

	/// <summary>
	/// gem追加テスト。
	/// </summary>
	private IEnumerator AddGemTest(){
		// ユーザーデータ更新機を起動
		var util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		// 現在のユーザーデータを取得
		int before_value =  UserDataManager.Cp.cp_total;
		// 想定する更新後の値
		int expect_value = before_value + 15; 
		// 更新
		util.AddGem(15);

		// 処理が終わるまで待つ
		while(!util.isDone){
			yield return null;
		}
		
		// 非同期な反映を待つ
		yield return TestNetWorkAccessor.TestWaitForSeconds(1.5f);

		// Gems are checked through UserDataManager.Cp.cp_total rather than Param, expecting the
		// earlier total plus the 15 passed to AddGem.
		if(UserDataManager.Cp.cp_total != expect_value){
			IntegrationTest.Fail(gameObject,"gem追加失敗した");
		}
	}
	
	
}

/// <summary>
/// ユーザーデータデバッグ更新クラス
/// </summary>
public class TestDbgUserDataRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Holds the column name sent to the server: the col_type member's name from ToString, e.g.
	/// "goldMax", not its number.
	/// </summary>
	private string col;
	
	private int val1;
	
	/// <summary>
	/// Members run from 0 to 11 in declaration order. Enum.GetValues in TestMethod returns them in
	/// that numeric order, so reordering here changes the order of the checks.
	/// </summary>
	public enum col_type{
		goldMax = 0
		, gold
			, foodMax
			, food
			, decorationPoint
			, staminaMax
			, stamina
			, pvpCostMax
			, pvpCost
			, heroMax
			, crewMax
			, level
	}

	/// <summary>
	/// Hooks RequestFactory and ResponseFactory into the inherited delegates, so that the request
	/// and its response are built through them. The constructor is private, so TestCreate is the
	/// public way to get an instance.
	/// </summary>
	private	TestDbgUserDataRequest(col_type col,int val1)
	{
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
		this.col = col.ToString();
		this.val1 = val1 ;
	}
	
	/// <summary>
	/// テスト用生成
	/// </summary>
	public static TestDbgUserDataRequest TestCreate(col_type col,int val1)
	{
		return new TestDbgUserDataRequest(col,val1);
	}
	
	/// <summary>
	/// リクエスト生成
	/// </summary>
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		// The path is appended directly, so the base must end with a slash: base "B/" gives
		// "B/dbg/DbgUserData.do".
		string stURL = stBaseURL + "dbg/DbgUserData.do";
		
		var form = new UnityEngine.WWWForm();
		form.AddField("col",col);
		form.AddField("val1",val1);
		// A constant field, sent next to col and val1 so the endpoint receives update=update.
		form.AddField("update","update");

		ServerWebRequest req;
		req = new ServerWebRequest(stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserData", funcs);
		

		// Marks the call as needing the logged-in session, unlike the account-registration
		// request, which sets this to false.
		req.sessionExist=true;

		req.ServerType = SERVER_TYPE.SIM;// test API ips check しない
		return req;
	}

	/// <summary>
	/// リクエスト生成
	/// </summary>
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.commonURL, which TestNetWorkAccessor waits to become non-empty
		// before it registers the account.
		return RequestFactory_Common(
				rspDelegate,
				rspErrDelegate,
				errmsgHandler,
				errmsgHandlerFatal,
				funcs,
				NetworkContext.commonURL);
	}
	
	/// <summary>
	/// レスポンスオブジェクト生成
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// A new DbgDbgUserDataResponse is created for each reply to this request.
		return new DbgDbgUserDataResponse();
	}

}
