/*
 * Registers or logs in the player as a per-frame state machine. RegisterID waits for the common
 * URL, registers an account when none is stored, and otherwise goes to Login; a successful
 * registration also goes to Login. Callbacks save the account id to PlayerPrefs. On success they
 * mark login done with tutorial progress, terms state, server time and helper data; on failure
 * they switch to Error, whose retry dialog restarts at RegisterID. BootMain reads isDone,
 * isNewAccount, isKiyakuRenewed and tutorialData.
 */
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// Tutorial progress filled from the login response; BootMain branches on intro_progress and passes
/// ingame_progress to the tutorial manager.
/// </summary>
public class TutorialData
{
    public int intro_progress = 0;
    public long ingame_progress = 0;
    public SvUserHeroData tutorial_gacha_hero_data = null;
}

public class LoginMain : SingletonBase<LoginMain> {

	//global--------------------------------------------
    private bool m_Done = false;
	private ServerWebResponse m_Response = null;
    private string account_id = null;
	private bool new_account = false;
	private bool is_kiyaku_renewed = false;

    private LoginUtil.LoginInfo loginInfo = null;

	private ConnectBase m_Connector = new ConnectBase();

	private Procedure m_Proc = new Procedure();
	
    public bool isDone
    {
        get
        {
            return m_Done;
        }
    }

	public bool isNewAccount
	{
		get { return new_account; }
	}
	
	public bool isKiyakuRenewed
	{
		get { return is_kiyaku_renewed; }
	}

    private TutorialData tutorial_data = new TutorialData();

    public TutorialData tutorialData
    {
        get
        {
            return tutorial_data;
        }
    }

	void Start()
	{
	}
	
	void Update () 
	{
		m_Proc.Execute();
	}
	
	protected override void OnSingletonAwake()
    {
		// RegisterID is installed as the first step through FuncExec.
		m_Proc.FuncExec = RegisterID;
	}
	
	protected override void OnSingletonDestroy() 
	{
		// Aborts a request still in flight when the object is destroyed.
		m_Proc = null;
		if (m_Connector != null && m_Connector.IsConnecting == true)
		{
			m_Connector.Abort();
		}
		m_Connector = null;
		m_Response = null;
	}

    private void RegisterID()
    {
		// Returns without changing the step, so the check repeats each frame until the common URL
		// is set.
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}

        account_id = PlayerPrefs.GetString("account_id");
		new_account = string.IsNullOrEmpty(account_id);
        // Any Facebook or Google session is signed out before a new account is registered.
        if (new_account == true)
        {
			if(SingletonBase<FacebookManager>.Instance.IsLoggedIn)
			{
				SingletonBase<FacebookManager>.Instance.Logout();
			}
			if(GooglePlayGameServiceUtil.IsSignIn())
			{
				GooglePlayGameServiceUtil.SignOut();
			}

			
			loginInfo = new LoginUtil.LoginInfo();

			m_Response = null;
			
			string client_key = "JA";
			LocalizationManager.SetLanguage(loginInfo.language);
            m_Connector.Request(GameRegistAccountRequest.Create(loginInfo.uuid, client_key, loginInfo.platform, loginInfo.platform_id, loginInfo.device, loginInfo.carrier), CallbackRegister);
            // Paused until CallbackRegister picks Login or Error.
            m_Proc.Func = null;
        }
        else
        {
            m_Proc.Func = Login;
        }
    }
	
    //-------------------------------------------------
    // ログイン.
    //-------------------------------------------------
    private void Login()
    {
		string fid = string.Empty;
		
		PnoteInitializer.InitGUID(account_id, fid);

		// Google sign-in is started again at login when the stored flag is 1.
		if(PlayerPrefs.GetInt("GPGS_SingnedIn") == 1)
		{
            GooglePlayGameServiceUtil.SignIn();
		}
		
		if (loginInfo == null)
			loginInfo = new LoginUtil.LoginInfo();

        m_Response = null;
		string client_key = "JA";

		LocalizationManager.SetLanguage(loginInfo.language);

		// Only the hashed ID for the current login type is sent; the other ID is empty.
		string fb_user_id = BootMain.m_sns_login_type == BootMain.SNS_LOGIN_TYPE.FACEBOOK ? SingletonBase<FacebookManager>.Instance.UserIdHashed : string.Empty;
		string google_user_id = BootMain.m_sns_login_type == BootMain.SNS_LOGIN_TYPE.GOOGLE ? GooglePlayGameServiceUtil.UserIdHashed : string.Empty;

		m_Connector.Request(GameLoginRequest.Create(account_id, fb_user_id, google_user_id, loginInfo.uuid, loginInfo.hash, client_key, loginInfo.platform, loginInfo.device, loginInfo.carrier, loginInfo.platform_id, fid), CallbackLogin, false, true, delegate(ServerWebResponse response)
                                                   {
                                                       //戻る
                                                       return true;
                                                   }, delegate(ServerWebResponse response)
                                                   {
                                                       //戻る
                                                       return true;
                                                   });
		
		// Paused until CallbackLogin marks the login done or switches to Error.
		m_Proc.Func = null;
    }
   
	private void Error() 
	{
		if (m_Response != null)
		{
			// Retry restarts at RegisterID. A failed register registers again; a failed login
			// finds the stored account id and goes back to Login.
			NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.WEBACCESS_FATAL,
			                               m_Response.exception,
                                           () =>
                                           {
			                                    //再送のつもり
                                                m_Proc.Func = RegisterID;
                                           },
                                           Localization.Get("ERROR_BUTTON_RETRY")
                );
		}
		
		// The step stops whether or not a dialog opened; only the retry starts it again.
		m_Proc.Func = null;
	}
    
	//============================================================
	// register
	//============================================================
	/**
	 * 成功したら保持.
	 */
    private void CallbackRegister(bool success, ServerWebResponse response)
    {
        if (success == true)
        {
            GameRegistAccountResponse resp = response as GameRegistAccountResponse;

            account_id = resp.account_id;
			PlayerPrefs.SetString("account_hash", string.Empty);
			// Storing the new id means a later RegisterID, such as after a retry, takes the login
			// path.
			PlayerPrefs.SetString("account_id", account_id);

			m_Proc.Func = Login;
        }
        else
        {
			m_Response = response;
			m_Proc.Func = Error;
        }
    }

    //============================================================
    // login
    //============================================================
    /**
     * 成功したら保持.
     */
	private void CallbackLogin(bool success, ServerWebResponse response) 
	{
		if (success == true)
		{
			GameLoginResponse resp = response as GameLoginResponse;

            TimeManager.ServerTime = resp.server_time;
			account_id = resp.account_id;
			PlayerPrefs.SetString("account_id", account_id);
			m_Proc.Func = null;
			// Setting m_Done lets BootMain's WaitLogin continue on its next frame.
			m_Done = true;

            long ingame_progress = (long)resp.ingame_tutorial;
            tutorial_data.ingame_progress = ingame_progress;
            tutorial_data.intro_progress = (int)resp.intro_tutorial;
            tutorial_data.tutorial_gacha_hero_data = null;
			// The terms count as renewed when kiyaku_consent is 0.
			is_kiyaku_renewed = (resp.kiyaku_consent == 0);

			HelpedInfo.SetBorrowedNum(resp.borrowed_num);
			HelpedInfo.SetItemRewardList(resp.item_reward_list);

			PlayerPrefs.SetString("LOGIN_TIME", DateTime.Now.ToString());
		}
		else
		{
			m_Response = response;
			m_Proc.Func = Error;
		}
	}

    //============================================================
    // debug
    //============================================================
    //名前以外が完了している状態に巻き戻す.
    private void Debug_TryInitUserData(int fact_intro_progress, int debug_intro_progress)
    {
        // Acts only when the real progress is 12 or lower and the debug value is above 12, for
        // example 10 and 14.
        if (fact_intro_progress <= 12 && 12 < debug_intro_progress)
        {
            // サーバにデバッグ用の名前入力リクエストを発行するので
            // ログイン完了になるのを待つ
            m_Done = false;

            // くせの強い言葉を弾く
            string username = PlayerPrefs.GetString("account_id");
            string[] separator_words = new string[]
            {
                "CON", "CUL", "CUM", "DOQ", "DQN", "FUC", "FUD", "FUK", "FUQ", "GAY", "GM",
                "JAP", "JEW", "JIZ", "JUD", "KKK", "LSD", "PEE", "PMP", "PMS", "POO", "PUD",
                "S3X", "SEX", "SGN", "SHT", "SM", "VAG", "WEE", "WOG", "WOP", "XXX", "080",
                "090", "4SS", "A55"
            };
            // Every occurrence of each listed substring is removed from the stored account id, in
            // list order.
            foreach (string word in separator_words)
            {
                if (username.IndexOf(word) > -1)
                {
                    username = username.Replace(word, string.Empty);
                }
            }
            if (username.Length == 0)
            {
                username = "test";
            }

            // 日本語の文字を2バイト換算出来ない問題があるので、文字数で切る
            int substring_len = username.Length;
            // Example: a 15-character name keeps its first 10; a 4-character name is unchanged.
            // m_Done turns true when the request answers, whether or not it succeeded.
            substring_len = Mathf.Clamp(substring_len, 0, 10);
            username = username.Substring(0, substring_len);

            // 名前入力リクエストを発行
            m_Connector.Request(GameInputUserNameRequest.Create(username), (bool success, ServerWebResponse resp) =>
                                                                           {
                                                                               // 名前入力リクエストの完了を待って
                                                                               // ログイン完了とする
                                                                               m_Done = true;
                                                                           });
        }
    }

    private void Debug_IngameTutorial()
    {
        // debug_ingame_tutorialが0になるのを待つ
        m_Done = false;
        // m_Done turns true again when the request answers, whether or not it succeeded.
        m_Connector.Request(DbgDbgUserIngameTutorialRequest.Create(0), (bool success, ServerWebResponse resp ) =>
                                                                         {
                                                                            m_Done = true;
                                                                         });
    }
}
