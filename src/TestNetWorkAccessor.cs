/*
 * Boots the game against a test server and logs in with a new debug account so that other
 * integration tests can start. Awake clears PlayerPrefs and base data, and Start points
 * NetworkContext.rootURL at the server and runs LoadState. LoadState loads get_url and
 * debug_account, registers the account, accepts the policy dialog and the download prompt, then
 * waits for the sim scene and base data. Finishing sets isTestInitFinished, which Update copies
 * into the static ReadyToTest that tests poll. LoginCharenge reruns registration and user-data
 * loading on demand, and ExtendTime and TestWaitForSeconds lengthen the running test's timeout.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using UnityTest;

/// <summary> ネットワーク通信確立テストクラス </summary>
public class TestNetWorkAccessor : MonoBehaviour
{
	/// <summary>
	/// Static, so a test can poll it without a reference to this component. Awake resets it so that
	/// a value left from an earlier run is not taken as ready.
	/// </summary>
	public static bool ReadyToTest = false;
	// テスト対象IPアドレス
	public string TestTragetServerIPAddress;
	/// <summary>
	/// テスト用IPアドレス。
	/// </summary>
	public static string DefaultTestServerIPAddress = "203.0.113.21";
	public bool useLoginData = true;
	public bool useAllCharaShipData;
	public bool isTestInitFinished{
		get;
		private set;
	}

	ConnectBase m_Connector = new ConnectBase();
	string m_account_id;

	public string account_id {
		get{ return m_account_id; }
	}

	public bool login_finish { get; private set;}

	public bool OutputConnectLog;
	
	void Awake()
	{
		ReadyToTest = false;
		PlayerPrefs.DeleteAll();
		TestUtil.InvokeStatic<BaseDataManager>("Clear",null);
	}
	
	// 開始時刻
	System.DateTime start_system_time;

	// IPアドレス。
	private string ipAddress;

	void Start()
	{
        setTutorialState();
		start_system_time = DateTime.Now;
		UnityEngine.Application.targetFrameRate = 60;
		UnityEngine.Debug.LogWarning("== Connect of TestNetWorkAcesser TestAPI ==");
		PlayerPrefs.DeleteAll();

		ipAddress = DefaultTestServerIPAddress;
		

		// A non-empty TestTragetServerIPAddress set on the component replaces
		// DefaultTestServerIPAddress; an empty or null one keeps the default.
		if( ! String.IsNullOrEmpty(TestTragetServerIPAddress))
		{
			// 指定があればそちらを使う
				 ipAddress = TestTragetServerIPAddress;
		}

		NetworkContext.rootURL = "http://" + ipAddress + "/socialsv/";

		StartCoroutine(LoadState());
	}

    /// <summary>
    /// Virtual so subclasses can change which tutorials are put into debug mode;
    /// TestNetWorkAccessor_IngameTutorial keeps only the intro part.
    /// </summary>
    public virtual void setTutorialState()
    {
        SingletonBase<DebugTutorial>.Instance.ingame.do_debug=true;
        SingletonBase<DebugTutorial>.Instance.ingame.selected_index = 42;
        SingletonBase<DebugTutorial>.Instance.intro.do_debug=true;
        SingletonBase<DebugTutorial>.Instance.intro.selected_index = 15;
    }

	void Update()
	{
		// This is the only place in this class that sets ReadyToTest to true, and it happens only
		// after LoadState has finished.
		if( isTestInitFinished ){
			ReadyToTest = true;
		}
	}

	/// <summary>
	/// テスト用アカウントを作成して初期化処理を進める
	/// </summary>
	private IEnumerator LoadState()
	{
		//テスト対象URLを変えに行く前に、既存のURLストアされていたら初期化廻りで問題起こしそうなので明示的に
		NetworkContext.rootURL = "http://" + ipAddress + "/socialsv/";
		SceneManager.LoadAdditive("get_url");
		TestWaitForSeconds(1);

		// 更新コードにつじつまを合わせる形でアカウントのみ発行して飛ばす
		// get_url の 次はこのシーンに全てという条件らしきは無いが、debug_accountの前はgetしてないとだめっぽい
		SceneManager.ChangeScene("debug_account", SceneManager.Type.Object,false,false,false,true);
		
		// The scene change runs over several frames, so IsDone is polled each frame before the
		// account is registered.
		while (! SceneManager.IsDone)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		// RegisterID sends nothing until get_url has answered.
		while (NetworkContext.commonURL == String.Empty) yield return null;
		RegisterID();

		// Set by CallbackRegister on success. If registration fails, only an error is logged and
		// this loop keeps waiting.
		while( ! login_finish ){
			yield return null;
		}

		// CallbackRegister has just requested the boot scene, so this also waits for that change.
		while(! SceneManager.IsDone)
		{
			yield return null;
		}


		// 承認ダイアログのチェック
			
			yield return new WaitForSeconds(3);
			
			GameObject go_plicy = null;
			int not_found_count = 0;
			// Polls for the policy dialog every 0.5 s and clicks its accept button through
			// TestUtil.Invoke. The count reaches 11 on the twelfth miss, and each miss from then
			// on fails the test; the loop itself ends only when the dialog is found.
			do{
				yield return new WaitForSeconds(0.5f);
				go_plicy = GameObject.Find("dialog_policy");

				if( go_plicy != null ){
					PolicyDialog pod = go_plicy.GetComponent<PolicyDialog>();
					UIEventListener accep_button = pod.m_button_accept;
					TestUtil.Invoke<UIEventListener>(accep_button,"OnClick");
					
				}

				if( not_found_count > 10 ){
					IntegrationTest.Fail(gameObject,"利用規約同意ウィンドウを確認できませんでした.");
				}
				
				not_found_count++;
			}while(go_plicy == null); 
			
			// The download confirmation is optional; it is pressed only if a button with this name
			// exists.
			GameObject go_dounload = GameObject.Find("Button03_ok_short");
			if( go_dounload != null ){
				UIEventListener accep_button = go_dounload.GetComponent<UIEventListener>();
				TestUtil.Invoke<UIEventListener>(accep_button,"OnClick");
				// ダウンロードがスタート
			}
			
			// If no DownloadMain is present, the wait below is skipped.
			DownloadMain window = GameObject.FindObjectOfType<DownloadMain>();
			
			while (window != null && ! window.isDone)
			{
				Debug.LogWarning("Downloading...");
				yield return new WaitForSeconds(0.1f);
			}
			

		TestWaitForSeconds(3);

		// Waits for the last scene change, then for the sim scene, then for BaseDataConnectMain to
		// complete. If no BaseDataConnectMain instance exists, that last wait ends at once.
		while (! SceneManager.IsDone)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		// simシーンに遷移するまで待つ
		while (SceneManager.CurrentScene.name != "sim")
		{
			yield return new WaitForSeconds(0.5f);
		}

		yield return new WaitForSeconds(2);
		
		// ベースデータの取得完了を待つ
		while ( SingletonBase<BaseDataConnectMain>.Instance != null
			&& ! SingletonBase<BaseDataConnectMain>.Instance.IsCompleted
			)
		{
			yield return null;
		}

		//=== 
		isTestInitFinished = true;

		UnityEngine.Debug.LogWarning("== TestNetWorkAcesser initialized. Redy To Test ==");
		UnityEngine.Debug.Log("== initialized Time. =="+(DateTime.Now-start_system_time));
		
		UnityEngine.Debug.Log("== UserAccountID :"+PlayerPrefs.GetString("account_id") + " ==");

		// TimeSpan.Minutes is only the minutes part, so a setup that took 2 min 40 s passes 2
		// here.
		ExtendTime((DateTime.Now-start_system_time).Minutes);
		yield return new WaitForSeconds(2);
		
	}

	/// <summary>
	/// アカウント情報 登録依頼
	/// </summary>
	private void RegisterID()
	{
		DateTime now = DateTime.Now;
		m_account_id = now.ToString ("yyMMddHHmmss");
		
		m_account_id = TestLoginMain.GenerateUserName ();

		m_account_id = string.Empty;

		// With no commonURL nothing is sent and login_finish never turns true; LoadState waits for
		// commonURL before calling this.
		if (NetworkContext.commonURL == String.Empty) {
			return;
		}

		LoginUtil.LoginInfo loginInfo = new LoginUtil.LoginInfo(String.Empty, 0);

		int
			platform_type = 2;

		// The reply goes to CallbackRegister; the language is fixed to "JA".
		m_Connector.Request(
			DbgDbgRegistAccountRequest.Create(
				loginInfo.uuid
				, m_account_id
				, "JA"
				, loginInfo.platform
				, platform_type
				, loginInfo.device
				, loginInfo.carrier),
			CallbackRegister
			, false, true, null, null);


	}
	

	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// ID登録完了。
			var res = response as DbgDbgRegistAccountResponse;
			// The id is taken from the server's reply. PlayerPrefs is then cleared and left
			// holding only this id, under "account_id".
			m_account_id = res.account_id;
			
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("account_id", m_account_id);

			login_finish = true;
			
			UnityEngine.Debug.LogWarning("login_finish boot start : " + PlayerPrefs.GetString("account_id"));

			SceneManager.ChangeScene("boot", SceneManager.Type.Object,false,false,false,true);
		}else{
			Debug.LogError("ログインに失敗している");
		}
	}

	// test本体側のユーザーデータ再取得
	public IEnumerator LoginCharenge()
	{
		// Clearing login_finish first lets callers wait on it again. The existing
		// UserDataConnectMain and GetUrlMain objects are destroyed so that the user data is loaded
		// again by a new UserDataConnectMain from the userdata prefab below.
		login_finish = false;
		UserDataConnectMain user_connect_main = (UserDataConnectMain) FindObjectOfType(typeof(UserDataConnectMain));
		if( user_connect_main ){
			Destroy(user_connect_main.gameObject);
		}

		GetUrlMain get_url_main = (GetUrlMain) FindObjectOfType(typeof(GetUrlMain));
		if( get_url_main ){
			Destroy(get_url_main.gameObject);
		}

		Debug.Log("-----LoginCharenge----");
		var testlogin = gameObject.AddComponent<TestLoginMain>();
		// false selects TestLoginMain's plain registration path. Its isDone turns true once login
		// and the user-name request have answered, and by then its callback has written the new
		// account_id to PlayerPrefs, which is read below.
		testlogin.registAccount(false);
		while(! testlogin.isDone){
			yield return null;
		}
		
		m_account_id = PlayerPrefs.GetString("account_id");
		
		UnityEngine.Debug.LogWarning("====== login finish ======");
		// userのデータを取りに行く
		
		string path = "Assets/Resources/Prefabs/Scenes/userdata";
		UnityEngine.Object prefab = ResourceLoader.Load( path );
		UnityEngine.Object.Instantiate( prefab );
		DebugDisp("====== userdata load now ======");
		
		// Polled every 0.2 s until the new connector reports completion and UserDataManager exists
		// and is ready; login_finish is raised only after that.
		while (!SingletonBase<UserDataConnectMain>.Instance.IsCompleted
		       || SingletonBase<UserDataManager>.Instance == null
		       || ! UserDataManager.IsReady)
		{
			yield return new WaitForSeconds(0.2f);
		}
		
		DebugDisp("====== userdata load finish ======");
		login_finish = true;		
	}
	
	private void DebugDisp( string data){
		if( OutputConnectLog ){
			Debug.Log(data);
		}
	}
	
	// テストの実行タイムアウトを延長する
	public static void ExtendTime(float time=1)
	{
		// Without a TestRunner or a current test this does nothing, so the helpers also work
		// outside the test runner.
		UnityTest.TestRunner integrationTest = GameObject.FindObjectOfType<UnityTest.TestRunner>();
		if (integrationTest == null)
		{
			return;
		}

		UnityTest.TestComponent currentTest = integrationTest.currentTest;
		if (currentTest != null)
		{
			currentTest.timeout += time;
		}
	}
	
	// テストのタイムアウト延長機能有りのWaitForSeconds。
	public static WaitForSeconds TestWaitForSeconds(float wait)
	{
		// The timeout grows by the same number of seconds as the wait, so the pause itself does
		// not bring the test closer to timing out. The caller must yield the returned object for
		// any pause to happen.
		ExtendTime(wait);
		return new WaitForSeconds(wait);
	}
		

}
