using UnityEngine;
using GooglePlayGames;

#if USE_GPS
#else

public class GooglePlayGameServiceUtil : MonoBehaviour
{
	static bool m_signin = false;

	/// <summary>
	/// サインイン
	/// </summary>
	public static void SignIn(System.Action callback = null)
	{
		if (m_signin == false)
		{
			// Enable the Play Games platform.
			PlayGamesPlatform.Activate();
			
			// Authenticate with the platform.
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					m_signin = true;
					
					// 遅延保存分を送信.
					string achievement = PlayerPrefs.GetString("GPGS_Achievement", string.Empty);
					foreach (string data in achievement.Split(';'))
					{
						if (!string.IsNullOrEmpty(data)) SetAchiveMent(data);
					}
					PlayerPrefs.SetInt("GPGS_SingnedIn", 1);
					
					if (callback != null) callback.Invoke();
				}
				else
				{
					PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
					m_signin = false;
				}
			});
		}
	}

	/// <summary>
	/// サインアウト
	/// </summary>
	public static void SignOut()
	{
		if (m_signin == true)
		{
			((PlayGamesPlatform)Social.Active).SignOut();
			PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
			m_signin = false;
		}
	}

	public static void SetAchiveMent(string id)
	{
		if (m_signin == true)
		{	// サインイン中はアチーブメントを解除する.
			Social.ReportProgress(id, 100.0, null);
		}
		else
		{	// アチーブメントを次回sigin時に解除する（通信がある時のサインイン状態チェック用の保存）.
			string achievement = PlayerPrefs.GetString("GPGS_Achievement",string.Empty);
			foreach (string data in achievement.Split(';'))
			{
				if (data == id) return; // 既に保存済み.
			}	// 未保存なら保存.
			achievement = achievement + id + ";";
			PlayerPrefs.SetString("GPGS_Achievement", achievement);
		}
		return;
	}

	public static void ShowAchievements()
	{
		if (m_signin == true)
		{
			Social.ShowAchievementsUI();
		}
	}

	public static bool IsSignIn()
	{
		if (m_signin == true && string.IsNullOrEmpty(Social.localUser.userName))
		{
			PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
			m_signin = false;
		}

		return m_signin;
	}

	public static string UserId
	{
		get
		{
			if (m_signin == true)
			{
				// Access tokens and IDs
				PlayGamesLocalUser user 
				= Social.localUser as PlayGamesLocalUser;
				return user.id;
			}
			return string.Empty;
		}
	}

	public static string UserIdHashed
	{
		get
		{
			if (!string.IsNullOrEmpty(UserId))
			{	
				return Utility.GetMD5String(UserId);
			}
			else
			{
				return string.Empty;
			}
		}
	}
}
#endif
