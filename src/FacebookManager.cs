/*
 * Wraps the Facebook SDK's FB calls for initialization, login and logout in a singleton component.
 * Initialization runs as a small state machine: Start sets Init as the Procedure step and Update
 * runs the current step each frame. Init calls FB.Init and moves to a waiting step, and
 * OnInitComplete moves on to Wait when it succeeds or back to Init to retry. Login stores the
 * caller's callback, and loginCallback turns the SDK result into a LoginResult, calls it, then
 * clears it.
 */
using System;
using UnityEngine;

public class FacebookManager : SingletonBase<FacebookManager>
{
	public enum LoginResult
	{
		Error = -1,
		None = 0,
		Success = 1,
		Cancelled = 2,
	}

	public delegate void LoginCallback(LoginResult resultID, FBResult resultStruct);

	Procedure m_Proc = null;

	LoginCallback m_LoginCallback = null;

	string m_lastResponse = string.Empty;

	public string lastResponse { get { return m_lastResponse; } set { m_lastResponse = value; } }

	public bool IsInitialized { get { return FB.IsInitialized; } }

	public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

	public string UserId {  get { return FB.UserId; } }

	/// <summary>
	/// MD5 of the user id through Utility, or empty when there is no id.
	/// </summary>
	public string UserIdHashed
	{
		get
		{
			if (!string.IsNullOrEmpty(UserId))
			{
				return Utility.GetMD5String(UserId);
			}
			return string.Empty;
		}
	}

	void Start()
	{
		m_Proc = new Procedure();
		m_Proc.Verbose = true; //処理状態のログ出力
		m_Proc.Func = Init;
	}

	void Update()
	{
		m_Proc.Execute();
	}

	public bool Login(LoginCallback callback)
	{
		// Returns false without storing the callback while the SDK has not finished initializing.
		if(FB.IsInitialized == false) return false;

		m_LoginCallback = callback;
		// Only one callback is held, so a second Login before the first one answers replaces it.
		FB.Login("", loginCallback);

		return true;
	}

	public bool Logout()
	{
		if (FB.IsInitialized == false) return false;

		FB.Logout();

		return true;
	}

	void Init()
	{
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete, OnHideUnity, null);
            m_Proc.Func = WaitInit;
        }
        else
            m_Proc.Func = Wait;
    }

	void WaitInit()
	{
		//終了までブロック
	}

	void Wait()
	{
		//終了までブロック
	}

    void OnInitComplete()
    {
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		if (FB.IsLoggedIn) Debug.Log("FB.UserId : " + UserId);
		// If init completes but the SDK still does not report itself initialized, the next Update
		// calls Init again.
		if (FB.IsInitialized)
			m_Proc.Func = Wait;
		else
			m_Proc.Func = Init;
    }

	private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

	/// <summary>
	/// 上流へログインIDを通知する.
	/// </summary>
	private void loginCallback(FBResult result)
	{
		if (result.Error != null) 
		{
			lastResponse = "Error Response:\n" + result.Error;
			if (m_LoginCallback != null) m_LoginCallback(LoginResult.Error, result);
		}
		else if (!FB.IsLoggedIn) 
		{
			lastResponse = "Login cancelled by Player";
			if (m_LoginCallback != null) m_LoginCallback(LoginResult.Cancelled, result);
		}
		else 
		{
			lastResponse = "Login was successful!";
			if (m_LoginCallback != null) m_LoginCallback(LoginResult.Success, result);
		}
		m_LoginCallback = null;
	}
}
