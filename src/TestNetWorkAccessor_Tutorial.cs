/*
 * Sets up a tutorial test: registers a fresh debug account against the test server, asks for the
 * forced tutorial, and lets a test hook in before the policy dialog is accepted. Start waits one
 * frame and then runs LoadState. LoadState loads get_url and debug_account, calls RegisterID,
 * waits for the boot scene and LoginMain, runs prepareDelegate if one is set, and then clicks the
 * policy dialog's accept button. Unlike TestNetWorkAccessor, it keeps its own static ReadyToTest,
 * does not clear PlayerPrefs, and sends a generated account name.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using UnityTest;

public class TestNetWorkAccessor_Tutorial : MonoBehaviour
{
    /// <summary>
    /// Raised in CallbackRegister right after the boot scene is requested, which is before
    /// LoginMain finishes and before the policy dialog is accepted.
    /// </summary>
    public static bool ReadyToTest = false;
    // テスト対象IPアドレス
    public string TestTragetServerIPAddress;

    /// <summary>
    /// An optional coroutine that a test can assign before LoadState reaches it. It runs once
    /// LoginMain is done, and the policy dialog is handled only after it ends.
    /// </summary>
    public Func<IEnumerator> prepareDelegate;

    public bool account_connection_finish { get; private set; }

    /// <summary>
    /// テスト用IPアドレス。
    /// </summary>
    private string DefaultTestServerIPAddress = "203.0.113.21";

    ConnectBase m_Connector = new ConnectBase();

    // IPアドレス。
    private string ipAddress;

    string m_account_id;

    void Awake()
    {
        ReadyToTest = false;
    }

    void Start()
    {
        StartCoroutine(testStart());
    }

    /// <summary>
    /// テストが走るスタート
    /// </summary>
    private IEnumerator testStart()
    {
        Application.targetFrameRate = 60;
                
        UnityEngine.Debug.LogWarning("== Connect of TestNetworkAccesser TestAPI ==");
        
        // IPアドレス設定
        ipAddress = DefaultTestServerIPAddress;
        if (!String.IsNullOrEmpty(TestTragetServerIPAddress)) ipAddress = TestTragetServerIPAddress;

        yield return null;
        StartCoroutine(LoadState());
    }
    
    /// <summary>
    /// アカウント情報 登録依頼
    /// </summary>
    private void RegisterID()
    {
        DateTime now = DateTime.Now;
        m_account_id = now.ToString ("yyMMddHHmmss");
        
        // This time-based generated name is what is sent as the account id.
        m_account_id = TestLoginMain.GenerateUserName ();

        if (NetworkContext.commonURL == String.Empty) {
            return;
        }

        LoginUtil.LoginInfo loginInfo = new LoginUtil.LoginInfo(String.Empty, 0);

        int
            platform_type = 2;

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
            var res = response as DbgDbgRegistAccountResponse;
            m_account_id = res.account_id;
            
            // Stores the id returned by the server, not the generated one.
            PlayerPrefs.SetString("account_id", m_account_id);

            account_connection_finish = true;
            
            // 初回に強制チュートリアルを流す
            PlayerPrefs.SetString("no_tutorial", "false");

            SceneManager.ChangeScene("boot", SceneManager.Type.Object,false,false,false,true);   

            ReadyToTest = true;
        }else{
            Debug.LogError("ログインに失敗している");
        }
    }

    private IEnumerator LoadState()
    {
        NetworkContext.rootURL = "http://" + ipAddress + "/socialsv/";
        SceneManager.LoadAdditive("get_url");

        // 更新コードにつじつまを合わせる形でアカウントのみ発行して飛ばす
        // get_url の 次はこのシーンに全てという条件らしきは無いが、debug_accountの前はgetしてないとだめっぽい
        SceneManager.ChangeScene("debug_account", SceneManager.Type.Object,false,false,false,true);
        
        while (! SceneManager.IsDone)
        {
            yield return null;
        }
        
        // RegisterID sends nothing until get_url has answered.
        while (NetworkContext.commonURL == String.Empty) yield return null;
        RegisterID();

        while( ! account_connection_finish )
        {
            yield return null;
        }

        while(! SceneManager.IsDone)
        {
            yield return null;
        }

        // Waits until a LoginMain instance exists and reports done.
        while (SingletonBase<LoginMain>.Instance == null || ! SingletonBase<LoginMain>.Instance.isDone)
        {
            yield return null;
        }

        // 返ってきた後の挙動に介入する準備
        if(prepareDelegate!=null)
        {
            yield return StartCoroutine(prepareDelegate());
        }

        while(true)
        {
            // Checked once per frame with no limit, so this wait ends only when the dialog appears
            // or the test runner times out.
            GameObject go_plicy = GameObject.Find("dialog_policy");
            if( go_plicy != null )
            {
                PolicyDialog pod = go_plicy.GetComponent<PolicyDialog>();
                UIEventListener accep_button = pod.m_button_accept;
                TestUtil.Invoke<UIEventListener>(accep_button,"OnClick");
                
                break;
            }
            else
            {
                yield return null;
            }
        }
        
        // Waits one more second after accepting and adds that second to the test timeout.
        yield return TestNetWorkAccessor.TestWaitForSeconds(1);

    }
    
}
