/*
 * Runs the boot sequence as a per-frame state machine. Update executes m_proc, and each step polls
 * login, download or load status, then assigns the next step to m_proc.Func, or null to pause
 * until a callback resumes it. In a normal boot it loads the login-related scenes and waits for
 * LoginMain. It may show a terms dialog and a sign-in dialog, then runs either the intro tutorial
 * or a tutorial download before the full download, the common data load, audio setup and the
 * change to the "sim" scene. Download-only mode skips login and the scene change, and the static
 * IsDone reports completion.
 */
using UnityEngine;
using System.IO;

public class BootMain : SingletonBase<BootMain> {
	public enum SNS_LOGIN_TYPE
	{
		NONE = 0,
		NORMAL = 1,
		FACEBOOK = 2,
		GOOGLE = 3,
	}

	private BootUI			m_boot_ui;

	private Procedure		m_proc;
	/// <summary>
	/// Step to resume once DownloadMain reports completion; DownloadComplete copies it into
	/// m_proc.Func.
	/// </summary>
	private System.Action	m_after_download;

	/* BootMainが終了するときにtrueになる */
	public static bool IsDone = false;

	//ログインの種類
	public static SNS_LOGIN_TYPE m_sns_login_type = SNS_LOGIN_TYPE.NONE;
	
	/// <summary>
	/// Static, so it can be set before the singleton wakes; OnSingletonAwake reads it to pick the
	/// path, and WaitLoad clears it after a download-only run.
	/// </summary>
	private static bool m_is_only_download = false;

	/// <summary>
	/// True only for the Facebook and Google login types; NONE and NORMAL give false.
	/// </summary>
	public static bool isTransferDoneWithSNS
	{
		get
		{
			switch (m_sns_login_type)
			{
				case SNS_LOGIN_TYPE.FACEBOOK:
				case SNS_LOGIN_TYPE.GOOGLE:
					return true;
			}
			return false;
		}
	}


	// フェードが定義でルートのアルファの状態をEnableにする
	public void EnableFadeTween()
	{
		m_boot_ui.EnableFadeTween();
	}

	//============================================================
	// ダウンロードを開始する.
	//============================================================
	private void DownloadStart(System.Action after_download)
	{
		EnableFadeTween();
		GameObject go;
		// Reuses an already loaded "download" scene instead of loading a second copy.
		if (SceneManager.IsExistScene("download") == false)
		{
			go = SceneManager.LoadAdditive("download");
		}
		else
		{
			go = SceneManager.GetSceneObject("download");
		}
		DownloadMain download_main = go.GetComponent<DownloadMain>();

		m_after_download = after_download;
		// No step runs between here and DownloadComplete, so the boot waits on the download alone.
		m_proc.Func = null;

		// A download that is already done resumes the next step at once instead of waiting on the
		// completion delegate.
		if (download_main.isDone == true)
		{
			DownloadComplete();
		}
		else
		{
			download_main.m_complete_delegate = DownloadComplete;
		}
	}

	//============================================================
	// ダウンロードが完了した.
	//============================================================
	private void DownloadComplete()
	{
		m_proc.Func = m_after_download;
	}
	
	private void Start()
	{
	}

	private void Update()
	{
		m_proc.Execute();
	}

	protected override void OnSingletonAwake()
	{
        // The server root comes from the GAME_ROOT_URL environment variable when it is set,
        // otherwise from the built-in default.
        NetworkContext.rootURL = System.Environment.GetEnvironmentVariable("GAME_ROOT_URL") ?? "http://game-server.example/socialsv/";
        UIManager.BeginGroup("boot");
		m_boot_ui = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/boot_ui.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center).GetComponent<BootUI>();
		UIManager.EndGroup();
		// IsDone is static and keeps true from an earlier boot, so it is reset before this boot
		// starts.
		IsDone = false;

		Loading.SetColor(Color.clear);

		SingletonBase<GameWork>.Instance.Clear();

		m_proc = new Procedure();
		// Download-only mode loads user data and starts downloading at once; normal mode first
		// waits on login, with the URL, login and base data scenes loaded alongside.
		if (m_is_only_download == true)
		{
			SceneManager.LoadAdditive("userdata");
			DownloadStart(WaitDownload);
		}
		else
		{
			m_proc.Func = WaitLogin;
			SceneManager.LoadAdditive("get_url");
			SceneManager.LoadAdditive("login");
			SceneManager.LoadAdditive("basedata");
		}
	}

	private void CancelDownload(GameObject go)
	{
		AssetBundleDownload.Instance.Abort();
	}

	protected override void OnSingletonDestroy()
	{
		// Restores the frame rate that BootUI lowers to 10 while downloading.
		Application.targetFrameRate = 60;

		// Clears the current step so nothing runs against the scenes being removed.
		m_proc.Func = null;
		
		SceneManager.RemoveScene("get_url");
		SceneManager.RemoveScene("download");
		SceneManager.RemoveScene("userdata");
		SceneManager.RemoveScene("get_url");
		SceneManager.RemoveScene("login");
		SceneManager.RemoveScene("basedata");
		SceneManager.RemoveScene("in_app_purchase_init");
	}

	/**
	 * test用.
	 */
	public static void OnlyDownload()
	{
		m_is_only_download = true;
	}

	/**
	 * test用.
	 */
	public static void NormalBoot()
	{
		m_is_only_download = false;
	}

	/// <summary>
	/// Polls LoginMain each frame. Once login is done, it loads the purchase-init scene and either
	/// opens the terms dialog, when the terms were renewed, or goes straight to MainSequence.
	/// </summary>
	private void WaitLogin()
	{
        if (SingletonBase<LoginMain>.Instance.isDone == true)
		{
			SceneManager.LoadAdditive("in_app_purchase_init");

			//利用規約の更新画面
			if(SingletonBase<LoginMain>.Instance.isKiyakuRenewed == true)
			{
				// The dialog's reply sends a new account to the title sign-in dialog, which on
				// close switches to WaitSnsLogin, and an existing account straight to
				// MainSequence.
				PolicyDialog dialog = PolicyDialog.Open(null, rep =>
				{
					//新規アカウント
					if (SingletonBase<LoginMain>.Instance.isNewAccount == true)
					{
						TitleLoginDialog.OpenDialog(null, rep1=>{
							m_proc.Func = WaitSnsLogin;
						});
					}
					//既存アカウント
					else
					{
						MainSequence();
					}
				});
				// The Android back key on the terms dialog opens the quit confirmation.
				dialog.m_window.AndroidBackKeyDelegate = () =>
				{
					ApplicationQuitConfirmDialog.Open();
				};
				// LoginMain stays done, so without clearing the step WaitLogin would open another
				// dialog on the next frame.
				m_proc.Func = null;
			}
			else
			{
				MainSequence();
			}
		}
	}

	/// <summary>
	/// SNSを使用してログインするかどうか
	/// </summary>
    private void WaitSnsLogin()
    {
		// Facebook waits for both initialization and login, and Google for sign-in; NORMAL, NONE
		// and any other value go on at once. Otherwise the check repeats every frame.
		bool done = false;
        switch (m_sns_login_type)
		{
			case SNS_LOGIN_TYPE.FACEBOOK:
				if (SingletonBase<FacebookManager>.Instance.IsInitialized && SingletonBase<FacebookManager>.Instance.IsLoggedIn)
				{
					done = true;
				}
				break;
			case SNS_LOGIN_TYPE.GOOGLE:
				if (GooglePlayGameServiceUtil.IsSignIn())
				{
					done = true;
				}
				break;
			case SNS_LOGIN_TYPE.NORMAL:
			default:
				done = true;
				break;
		}
		if(done == true)
		{
			MainSequence();
		}
    }

	/// <summary>
	/// Chooses the route by intro_progress. Example: 14 downloads tutorial data, loads userdata and
	/// then does the full download. 5 starts the intro at step 5 with no download. 15 or more
	/// applies the stored in-game progress, downloads tutorial data and then does the normal
	/// download.
	/// </summary>
	private void MainSequence()
	{
		//チュートリアル未完了ならダウンロード前にチュートリアル
		if (SingletonBase<LoginMain>.Instance.tutorialData.intro_progress < 15)
		{
			//名前入力後のチュートリアルならimage_idだけダウンロードしておく
			if (SingletonBase<LoginMain>.Instance.tutorialData.intro_progress > 12)
			{
				GameObject go = SceneManager.LoadAdditive("download_tutorial");
				DownloadMain download_main = go.GetComponent<DownloadMain>();
				// Paused until the tutorial download's completion delegate destroys its scene
				// object and sets the next step.
				m_proc.Func = null;
				download_main.m_complete_delegate = () =>
				{
					GameObject.Destroy(go);
					SceneManager.LoadAdditive("userdata");
					m_proc.Func = StartTutorialAfterInputNameDownload;
				};
			}
			//先にチュートリアルを始める
			else
			{
				// On this path the in-game tutorial progress starts at 0, while the intro resumes
				// from the stored intro_progress.
				TutorialManager.SetProgress_Ingame(0);
				int sequence = SingletonBase<LoginMain>.Instance.tutorialData.intro_progress;
				TutorialManager.BeginTutorial_Intro(sequence, SingletonBase<LoginMain>.Instance.tutorialData.tutorial_gacha_hero_data);
				m_proc.Func = WaitTutorial;
			}
		}
		//ダウンロードをしてチュートリアル
		else
		{
			//インゲームチュートリアルの進捗はDBにしたがって必ずダウンロードする
			TutorialManager.SetProgress_Ingame(SingletonBase<LoginMain>.Instance.tutorialData.ingame_progress);

			SceneManager.LoadAdditive("userdata");
			m_boot_ui.EnableFadeTween();

			GameObject go = SceneManager.LoadAdditive("download_tutorial");
			DownloadMain download_main = go.GetComponent<DownloadMain>();
			// Paused until the tutorial download finishes; then StartNormalDownload runs the full
			// download, which ends in WaitDownload.
			m_proc.Func = null;
			download_main.m_complete_delegate = () =>
			{
				GameObject.Destroy(go);
				m_proc.Func = StartNormalDownload;
			};
		}
	}

	private void StartTutorialAfterInputNameDownload()
	{
		// Full download after the tutorial data, continuing in WaitTutorialAfterInputName.
		DownloadStart(WaitTutorialAfterInputName);
	}

	private void StartNormalDownload()
	{
		DownloadStart(WaitDownload);
	}
	
	//マスターデータ等のロードWAIT(チュートリアル用)
	private void WaitTutorialAfterInputName()
	{
		// Waits until no bundle is downloading or loading and user data is connected, or its
		// connector is absent, before starting the common load.
		if (AssetBundleDownload.Instance.IsDownload == false)
		{
			if (AssetBundleLoad.Instance.IsLoad == false)
			{
				if (SingletonBase<UserDataConnectMain>.Instance == null || SingletonBase<UserDataConnectMain>.Instance.IsCompleted == true)
				{
					AssetBundleManager.Load("common_load", null);
					DataTableManager.LoadCommonLoad();

					m_proc.Func = WaitTutorialCommonLoad;
				}
			}
		}
	}
	//コモンロードWAIT(チュートリアル用)
	private void WaitTutorialCommonLoad()
	{
		if (AssetBundleDownload.Instance.IsDownload == false)
		{
			if (AssetBundleLoad.Instance.IsLoad == false)
			{
				if (DataTableManager.IsLoading() == false)
				{
					// Audio and localization are set up only after the data tables finish loading.
					CriAtomWrapper.InitializeACF();
					SeManager.Initialize();
					BgmManager.Initialize();

					LocalizationManager.LoadAssetBundle();

					TutorialManager.SetProgress_Ingame(0);
					int sequence = SingletonBase<LoginMain>.Instance.tutorialData.intro_progress;
					// Only 13 is advanced, to 14; 14 stays 14.
					if (sequence == 13)
					{
						++sequence;
					}
					TutorialManager.BeginTutorial_Intro(sequence, SingletonBase<LoginMain>.Instance.tutorialData.tutorial_gacha_hero_data);

					m_boot_ui.EnableFadeTween();

					m_proc.Func = WaitTutorial;
				}
			}
		}
	}

	/// <summary>
	/// Once the tutorial starts a bundle download or load, the step becomes WaitTutorialDownload,
	/// which does nothing, so the boot steps stop here.
	/// </summary>
	private void WaitTutorial()
	{
		if (AssetBundleDownload.Instance.IsDownload == true)
		{
			m_proc.Func = WaitTutorialDownload;
		}
		if (AssetBundleLoad.Instance.IsLoad == true)
		{
			m_proc.Func = WaitTutorialDownload;
		}
	}
	private void WaitTutorialDownload()
	{
	}

	//ダウンロードWAIT
	private void WaitDownload()
	{
        // Each manager counts as finished when its instance is missing or idle; the common load
        // starts only when all four are finished.
        if (AssetBundleDownload.Instance == null || AssetBundleDownload.Instance.IsDownload == false)
        {
            if (AssetBundleLoad.Instance == null || AssetBundleLoad.Instance.IsLoad == false)
            {
                if (SingletonBase<UserDataConnectMain>.Instance == null || SingletonBase<UserDataConnectMain>.Instance.IsCompleted == true)
                {
                    if (SingletonBase<DownloadMain>.Instance == null || SingletonBase<DownloadMain>.Instance.isDone == true)
                    {
                        AssetBundleManager.Load("common_load", null);
                        DataTableManager.LoadCommonLoad();

                        m_proc.Func = WaitLoad;
                    }
                }
            }
        }
	}

	//マスターデータ等のロードWAIT
	private void WaitLoad()
	{
		if (AssetBundleDownload.Instance.IsDownload == false)
		{
			if (AssetBundleLoad.Instance.IsLoad == false)
			{
				if (DataTableManager.IsLoading() == false)
				{
					// Same common-load wait as the tutorial path, followed by the same audio and
					// localization setup.
					CriAtomWrapper.InitializeACF();
					SeManager.Initialize();
					BgmManager.Initialize();

					LocalizationManager.LoadAssetBundle();

					//USBダウンロード時はvisibilityを作らないので下のスタートに飛ばす.
					if (m_is_only_download == false)
					{
						m_proc.Func = WaitSimLoad;
					}
					else
					{
						// Clearing the static flag sends the next boot down the normal path.
						m_is_only_download = false;
						IsDone = true;
						m_proc.Func = null;
					}
				}
			}
		}
	}

	//ロードWait
	private void WaitSimLoad()
	{
		if (AssetBundleDownload.Instance.IsDownload == false)
		{
			if (AssetBundleLoad.Instance.IsLoad == false)
			{
				// Hands the boot UI over before changing to "sim", and registers FadeOut to run
				// when the scene has loaded, so the loading screen fades only after the change.
				UIManager.Unmanage("boot_ui");
				SceneManager.ChangeScene("sim", type:SceneManager.Type.Object, stack:true, fadeout:false);
                SceneManager.SetLoadedSceneDelegate(m_boot_ui.FadeOut);

                IsDone = true;
				m_proc.Func = null;
			}
		}
	}
}
