/*
 * Provides two helper components for integration tests. TestLandmarkUpgradeUtil raises one of the
 * user's landmarks: a missing landmark is inserted through a debug request, one at level 10 is
 * left as it is, and any other is upgraded and then finished at once by paying the cost of its
 * build time. TestLoginMain registers a new account, either plainly or under a generated debug id,
 * logs in with the returned id, and sets a generated user name. Both expose isDone, which callers
 * poll after starting the work.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


/// <summary> //////////////////////////////////////////////////
/// ランドマーク強化テスト用ユーティリティ
/// </summary> /////////////////////////////////////////////////
public class TestLandmarkUpgradeUtil : MonoBehaviour
{
	long[] user_ship_id;
	int[] sortie_index;
	int helper_id;
	// 接続が終わったかどうか。
	bool connect_ok = false;

	int target_user_hero_data_exp=0;

	// 対象ランドマークデータ
	SvLandmarkAllData target_landmark_all_data = null;
	
	/// <summary>
	/// Stays false from the start of UpGradeLandmark until the chain of requests succeeds or the
	/// landmark is found already at level 10.
	/// </summary>
	public bool isDone{
		get{ return connect_ok; }
	}

	ConnectBase m_Connector = new ConnectBase();

	public void UpGradeLandmark(int landmark_id){
		connect_ok = false;

		//テスト対象のLandmarkを探す。
		foreach(SvLandmarkAllData svLandmark in UserDataManager.Landmarks.Values){
			if( landmark_id == svLandmark.landmark_id ){
				target_landmark_all_data = svLandmark;
				break;
			}
		}

		//テスト対象がLv10になっていたら、無処理
		if( target_landmark_all_data != null && target_landmark_all_data.level == 10 ){
			Debug.LogWarning("ランドマークレベルが10になっています.アップグレード処理は行いません");
			connect_ok=true;
			return;
		}
		
		// ランドマークがない場合は追加する
		if( target_landmark_all_data == null ){
			// A missing landmark is only inserted here. Only a successful reply sets connect_ok,
			// and a failed one does not fail the test.
			m_Connector.Request(
				DbgDbgUserLandmarkRequest.Create(landmark_id,1,"false","insert"),
				(success, res) =>
				{
				if (success)
				{
					connect_ok = true;
				}
				return;
			}
			, false, true, null, null);
		}
		else{
			// The upgrade takes two requests in turn: this upgrade, then the immediate build sent
			// from CallbackUpgradeLandmark. A failure at either step fails the test.
			m_Connector.Request(GameUpgradeUserLandmarkRequest.Create(target_landmark_all_data.user_landmark_id),CallbackUpgradeLandmark,false,true,null,null);
		}

	}

	private void CallbackUpgradeLandmark(bool success, ServerWebResponse res){
		if(success){
			// 即時建設の費用を算出
			int immediateBuildCost = ImmediateBuildCost();

			//成功したら、即時建設
			m_Connector.Request(GameImmediateBuildUserLandmarkRequest.Create(target_landmark_all_data.user_landmark_id, immediateBuildCost ),CallbackImmediateBuildLandmark,false,true,null,null);
		}else{
			IntegrationTest.Fail(gameObject, "ランドマークアップグレード失敗");
		}
	}

	private void CallbackImmediateBuildLandmark(bool success, ServerWebResponse res){
		if(success){
			connect_ok=true;
		}else{
			IntegrationTest.Fail(gameObject, "ランドマーク即建失敗");
		}
	}

	// 料金確認
	private int ImmediateBuildCost(){
		// マスタから、 時間を割り出す
		SvLandmarkData svLandmarkData = BaseDataManager.GetBaseData().landmarkList[target_landmark_all_data.landmark_id];
		// The user landmark is looked up again by user_landmark_id, and its level indexes the
		// master data's level list. The build time stored for that level, in seconds, is turned
		// into a payment by ResourceConsumeManager with ExchangeType.TIME.
		SvLandmarkAllData svLandmarkAllData = UserDataManager.Landmarks[target_landmark_all_data.user_landmark_id];
		
		float secTime = svLandmarkData.level[svLandmarkAllData.level].time;

		int totalCost = ResourceConsumeManager.GetExchangeResult( ExchangeType.TIME , secTime);

		return totalCost;
	}
	

	
}

/// <summary> テスト用ログイン処理 </summary>
public class TestLoginMain : MonoBehaviour
{
	/// <summary>
	/// Set only when the user-name request answers; registAccount clears it.
	/// </summary>
	private bool m_Done;
	private ConnectBase m_Connector;
	private ServerWebResponse m_Response;

	private string account_id;

	private bool new_account = false;
	public bool isDone
	{
		get { return m_Done; }
	}

	public bool isNewAccount{
		get{
			return new_account;
		}
	}

	private void Awake()
	{
		m_Connector = new ConnectBase();
	}

	private void Start()
	{
		m_Done = false;
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	LoginUtil.LoginInfo loginInfo;

	/// <summary>
	/// アカウント登録する
	/// </summary>
	public void registAccount(bool useAllShipCharaData){
		Debug.Log("------Testlogin------");
		
		// Clears all saved preferences, including any earlier account_id, before a new account is
		// made.
		PlayerPrefs.DeleteAll();
		m_Done = false;
		
		// 新規アカウント
		if(useAllShipCharaData){
			// Coroutines are started by name, so renaming RegisterID or RegisterIDWithAllData
			// means changing these strings as well.
			StartCoroutine("RegisterIDWithAllData");
		}else{
			StartCoroutine("RegisterID");
		}
	}
	
	/// <summary>
	/// Aborts a request that is still in progress and drops the connector and the last response.
	/// </summary>
	protected void Destroy()
	{
		// まだ繋がったままだったら中断する
		if (m_Connector != null && m_Connector.IsConnecting) {
			m_Connector.Abort();
		}
		m_Connector = null;
		m_Response = null;
	}
	
	/// <summary>
	/// 新規ID取得
	/// </summary>
	public IEnumerator RegisterID()
	{
		Debug.Log("------Testlogin.RegisterID------");
		// With no commonURL the coroutine ends without a request, and isDone stays false.
		if (NetworkContext.commonURL == String.Empty) {
			yield break;
		}

		loginInfo = new LoginUtil.LoginInfo(String.Empty, 0);
		m_Response = null;

		string lang = "JA";
		int
			platform_type = 2;


		m_Connector.Request(
			GameRegistAccountRequest.Create(
				loginInfo.uuid
				, lang
				, loginInfo.platform
				,platform_type
				, loginInfo.device
				, loginInfo.carrier
				),
			CallbackRegister
			, false, true, null, null);
	}
	
	/// <summary>
	/// 新規ID取得
	/// </summary>
	public IEnumerator RegisterIDWithAllData()
	{
		Debug.Log("------Testlogin.RegisterIDWithAllData------");
		// 決められた書式にする。
		string test_account = GenerateUserName();

		if (NetworkContext.commonURL == String.Empty) {
			yield break;
		}
		
		loginInfo = new LoginUtil.LoginInfo(String.Empty, 0);
		m_Response = null;
		
		string lang = "JA";

		m_Connector.Request(
			TestGameRegistAccountRequest.Create(
				test_account,
				loginInfo.uuid
				, lang
				, loginInfo.platform
				, loginInfo.device
				, loginInfo.carrier
				),
			CallbackRegister
			, false, true, null, null);
	}
	
	private void Error(){
		if( m_Response != null ){
			IntegrationTest.Fail( gameObject,"Test Login 失敗しました");
		}
	}
	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// Only a successful reply moves on to Login; on failure nothing more happens, and
			// isDone stays false.
			var res = response as GameRegistAccountResponse;
			account_id = res.account_id;
			
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("account_id", account_id);
			
			StartCoroutine(Login());
		}
	}
	
	private void CallbackLogin(bool success, ServerWebResponse response){
		if( success){
			PlayerPrefs.SetString("account_id", account_id);
			// ユーザー名登録
			string account_name = GenerateUserName();
			// Its callback sets m_Done whether or not the name request succeeded, which also ends
			// the wait in Login.
			m_Connector.Request(
				GameInputUserNameRequest.Create(
					account_name
				),
				(bool success_account , ServerWebResponse resp) =>
				{
					m_Done = true;

				}
				, false, true, null, null);
			m_Response = response;
			
		}
	}
	
	/// <summary>
	/// Passed as both error handlers of the login request, and returns true for every response.
	/// </summary>
	private bool ErrorHandlerLogin(ServerWebResponse response)
	{
		return true;
	}
	
	/// <summary>
	/// ユーザー名を作る
	/// </summary>
	public static string GenerateUserName(){
		// "yyMMddHHmmss" gives 12 digits down to the second, so two calls within the same second
		// return the same name.
		DateTime now = DateTime.Now;
		string str = now.ToString ("yyMMddHHmmss");
		return NGWordEscape(str);
	}

	/// <summary>
	/// Replaces each occurrence of "080" and then of "090", keeping the length: "123080456" becomes
	/// "123---456". "08090" becomes "---90", because the first replacement consumes the "090".
	/// </summary>
	private static string NGWordEscape(string str){
		string[] replaceWords = {"080", "090"};
		string repString = "---";
		foreach(string val in replaceWords){
			if( str.IndexOf(val) >= 0){
				str = str.Replace (val, repString);
			}
		}

		return str;
	}

	
	/// <summary>
	/// ログインする。
	/// </summary>
	private IEnumerator Login()
	{
		// RegisterID or RegisterIDWithAllData normally sets loginInfo; a new one is made only if
		// Login runs without it.
		if ( loginInfo == null ){
			loginInfo = new LoginUtil.LoginInfo(String.Empty, 0);
		}
		m_Response = null;

		print("account_id=" + account_id);
		string fb_user_id = String.Empty;
		string google_id = String.Empty;
		
		// ログイン
		m_Connector.Request(
			GameLoginRequest.Create(
				account_id
				, fb_user_id
				, google_id
				, loginInfo.uuid
				, String.Empty
				, "JA"
				, loginInfo.platform
				, loginInfo.device
				, loginInfo.carrier
				, 0
				,string.Empty)
			, CallbackLogin
			, false, false
			, ErrorHandlerLogin
			, ErrorHandlerLogin);

		// Polls m_Done every frame. It is set only by the user-name callback, so a failed login
		// leaves this coroutine waiting.
		while (! m_Done) {
			yield return null;
		}

		Debug.Log("login Finish:"+account_id);
		
	}
}
