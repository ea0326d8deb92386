/*
 * Runs the asset download flow as a state machine: Update drives m_Proc every frame, and each
 * state method hands control to the next by assigning m_Proc.Func. Unless flags skip steps, the
 * flow has AssetBundleData fetch its list, rechecks each entry's state, registers the download_tag
 * tags with AssetBundleDownload, asks the player through a dialog, and then starts or cancels the
 * download. Callbacks and dialog replies move the machine on, not the empty Wait states. Errors
 * park it in DownloadError until a retry button, where one is offered, resumes it. The flow ends
 * in DownloadComplete, which sets isDone and calls m_complete_delegate.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class DownloadMain : SingletonBase<DownloadMain>
{
	//===| 定数 |=====================================================

	const float RETRY_TIMER = 5f;	// 許可セッション再取得リトライ間隔
	/// <summary>
	/// Assumed transfer rates in bytes for DownloadMin. DownloadMin divides them by ten, so its
	/// estimates run at 1 MiB and about 0.3 MiB (314572 bytes) per second.
	/// </summary>
	const long SPEED_WIFI = 10 * 1024 * 1024;
	const long SPEED_3G   =  3 * 1024 * 1024;

	//===| フィールド |===============================================
	private Procedure m_Proc = new Procedure();

	/// <summary>
	/// Aborted in OnSingletonDestroy when it is still connecting.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// Set only by DownloadComplete, so isDone turns true on a finished download and on every
	/// cancel path alike.
	/// </summary>
	private bool m_Done;
	/// <summary>
	/// When true, InitDownloadContents starts the download with no dialog, then clears the flag
	/// again.
	/// </summary>
	private bool m_retry = false;	// false:ユーザが１回目のDL開始を応答した, true:１回目のDL開始応答を逃した－＞２回目は聞かない
	private bool m_temp_no_more = false;   //false : same disable 1 time
	/// <summary>
	/// Tags registered with AssetBundleDownload once the list is fetched. The array must be
	/// assigned before InitDownloadContents runs, because its Length is read without a null check.
	/// </summary>
	public string[] download_tag;

	/// <summary>
	/// Tutorial mode always shows the confirmation, as a Confirm-type dialog whose back key opens
	/// the quit confirmation.
	/// </summary>
	public bool m_is_tutorial_download;
	/// <summary>
	/// Set when the flow is opened from the options. It skips the list fetch, always asks for
	/// confirmation, and tells the player when nothing is left to download.
	/// </summary>
	public bool m_call_from_option;

    /// <summary>
    /// Skips both the list fetch and the state check and goes straight to InitDownloadContents.
    /// m_call_from_option is tested first, so it wins when both flags are set.
    /// </summary>
    public bool m_ignore_check_status;

	/// <summary>
	/// Called once by DownloadComplete, whether the flow ended by downloading or by cancelling.
	/// </summary>
	public Action m_complete_delegate;
	/// <summary>
	/// Called when a download starts and also by DownloadCancel, so listeners hear of both
	/// outcomes.
	/// </summary>
	public Action m_start_delegate;

	/// <summary>
	/// Holds the Screen.sleepTimeout value from awake, which is put back on destroy.
	/// </summary>
	private int m_sleep_timeout;

    //===| プロパティ |===============================================
    public bool isDone { get { return m_Done; } }
	public bool isTutorialDownload { get { return m_is_tutorial_download; } }

    /// <summary>
    /// Holds Time.time when the list fetch starts, then is overwritten with the seconds the fetch
    /// took once it completes. It is static, so it is shared by every instance.
    /// </summary>
    public static float minDownloadTime;
    //===| メソッド |=================================================
    void Start()
	{
	}

	void Update()
	{
		m_Proc.Execute();
	}

	protected override void OnSingletonAwake()
	{
		m_sleep_timeout = Screen.sleepTimeout;
		// Keeps the screen awake for the whole download; the old value is restored in
		// OnSingletonDestroy.
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
		m_Proc.Func = InitDownloadText;
	}

	protected override void OnSingletonDestroy()
	{
		Screen.sleepTimeout = m_sleep_timeout;

		m_Proc = null;
		if (m_Connector != null && m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		m_Connector = null;
	}

	/// <summary>
	/// Switches the state to func after wait seconds. It only has an effect when run with
	/// StartCoroutine.
	/// </summary>
	private IEnumerator ChangeFuncTimer(Action func, float wait)
	{
		yield return new WaitForSeconds(wait);
		m_Proc.Func = func;
	}

	private void CallbackCompleteAssetBundle()
	{
		// Turns the start stamp from InitDownloadText into elapsed seconds: a fetch started at
		// 12.0 and done at 15.5 gives 3.5.
		minDownloadTime = Time.time - minDownloadTime; 
		m_Proc.Func = CheckContentsStatus;
	}

	private void CallbackErrorAssetBundle(Exception exception)
	{
		m_Proc.Func = DownloadError;

		// File I/O faults, either a raw IOException or a download exception tagged FILEIO, get a
		// dialog with no retry button, which leaves the machine in DownloadError. Any other fault
		// offers a retry that restarts the flow from InitDownloadText.
		IOException ioException = exception as IOException;
		AssetBundleDownloadException downloadException = exception as AssetBundleDownloadException;
		if (ioException != null || (downloadException != null && downloadException.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO))
		{
			if (ioException != null)
			{
				// Wraps the IOException so the dialog always receives an
				// AssetBundleDownloadException with the FILEIO code.
				exception = new AssetBundleDownloadException(ioException.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
			}
			NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.DLMAIN_TEXT, exception);
		}
		else
		{
			NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.DLMAIN_TEXT, exception, delegate{
				m_Proc.Func = InitDownloadText;
			}, Localization.Get("ERROR_BUTTON_RETRY"));
		}
	}

	//TEXT Listだけ落としておく
	private void InitDownloadText()
	{	
		// From the options the list fetch is skipped and only the local states are rechecked.
		if (m_call_from_option)
		{
			m_Proc.Func = CheckContentsStatus;
			return;
		}

        if (m_ignore_check_status)
        {
            m_Proc.Func = InitDownloadContents;
            return;
        }

		// Clears earlier list data, so a retry starts fresh before the new sequence begins.
		AssetBundleData.Instance.Clear();

        minDownloadTime = Time.time;
		AssetBundleData.Instance.StartSequence(
			 CallbackCompleteAssetBundle
			,CallbackErrorAssetBundle
		);

		m_Proc.Func = WaitDownloadText;
	}

    /// <summary>
    /// Idles each frame until CallbackCompleteAssetBundle or CallbackErrorAssetBundle replaces it.
    /// </summary>
    private void WaitDownloadText()
	{
	}

	private void CheckContentsStatus()
	{
		// Null entries are skipped. Every other entry refreshes its own state before the download
		// targets are chosen.
		foreach (DownloadData ABDset in ABD.Data)
		{
			if (ABDset == null)
			{
				continue;
			}

			ABDset.CheckState();
		}

		m_Proc.Func = InitDownloadContents;
	}

	//String型で渡してもらう
	public static string ConvertFileSize(float size)
	{
        // Picks the largest unit that keeps the value at least 1 and shows one decimal: 1536 gives
        // 1.5KB and 5242880 gives 5.0MB. Anything under 1024 still shows as KB, so 512 gives
        // 0.5KB.
        string sizeName = string.Empty;

        if (size >= (1024 * 1024 * 1024))
        {
            sizeName = (size / (1024 * 1024 * 1024)).ToString("0.0") + "GB";
        }
        else if (size >= (1024 * 1024))
        {
            sizeName = (size / (1024 * 1024)).ToString("0.0") + "MB";
        }
        else
        {
            sizeName = ((float)size / 1024).ToString("0.0") + "KB";
        }

        return sizeName;
    }

	// サイズと平均ダウンロードレートから必要な時間を返す
	public static int DownloadMin(long size, long bps)
	{
		// Uses long integer division, truncating at each step, then adds one minute. For 629145600
		// bytes at SPEED_WIFI: 629145600/1048576 = 600, then /60 = 10, then +1 = 11 minutes.
		return (int)(size/(bps/10)/60) + 1;
	}

	private void InitDownloadContents()
	{
		// Listが落ちてきているのでDL目標を追加
		for (int i = 0; i < download_tag.Length; i++)
		{
			AssetBundleDownload.Instance.AddDownloadTag(download_tag[i]);
		}

		// IsDownloadData tells whether the added tags left anything to fetch. If not, the option
		// path reports it and the other paths cancel at once.
		if (AssetBundleDownload.Instance.IsDownloadData)
		{
            if (!m_retry)
            {
                long total_size = AssetBundleDownload.Instance.TotalSize;
                // Tutorial and options runs always confirm through StartConfirm. The normal run
                // uses the check-box dialog unless the player ticked its box before.
                if (m_is_tutorial_download)
                {
                    StartConfirm(total_size);
                }
                else if(m_call_from_option)
                {
                    StartConfirm(total_size);
                }
                else
                {
                    // With the no-more preference on, the download is dropped without asking. The
                    // return keeps the DownloadComplete state set by DownloadCancel from being
                    // overwritten by WaitDownloadContents below.
                    if (PlayerPrefs.GetInt("DOWNLOAD_CONFIRM_NO_MORE", (int)BoolPrefs.off) == (int)BoolPrefs.off)
                    {
                        // Fills the text with the size and the minute estimates for the two
                        // assumed speeds.
                        string message = string.Format(Localization.Get("DOWNLOAD_CONFIRM")
                            , ConvertFileSize(total_size)
                            , DownloadMin(total_size, SPEED_WIFI)
                            , DownloadMin(total_size, SPEED_3G)
                        );
                        var dialog_data = new UIDialogData(Localization.Get("DOWNLOAD_CONFIRM_CAPTION"), message, DialogBase.Type.NoYes, Localization.Get("DOWNLOAD_LATER"), Localization.Get("DOWNLOAD_START_NOW"));
                        var dialog = CheckBoxDialog.Open(dialog_data
                            , null
                            , (rep) =>
                            {
                                // A Positive or Cancel reply cancels; any other reply starts the
                                // download.
                                if (rep == WindowResponse.Reply.Positive || rep == WindowResponse.Reply.Cancel)
                                {
                                    DownloadCancel();
                                }
                                else
                                {
                                    StartDownload();
                                }
                            }
                        , (b) =>
                        {
                            // Stores the box state, so later normal runs skip the dialog and
                            // cancel.
                            PlayerPrefs.SetInt("DOWNLOAD_CONFIRM_NO_MORE", (b)? (int)BoolPrefs.on: (int)BoolPrefs.off);
                            
                        }
                        , Localization.Get("DOWNLOAD_START_NO_MORE"));
                        // The back key sends OnClickClose to the window, acting like its close
                        // button.
                        dialog.m_window.AndroidBackKeyDelegate = () =>
                        {
                            dialog.m_window.SendMessage("OnClickClose", dialog.gameObject, SendMessageOptions.DontRequireReceiver);
                        };
                    }
                    else
                    {
                        DownloadCancel();
                        return;
                    }
                }
            }
            else
            {
                StartDownload();
            }
            // Cleared so a single retry start does not carry over. The machine then waits in
            // WaitDownloadContents until a dialog reply or a download callback changes the state.
            m_retry = false;

			// 確認ダイアログは出すが、ボタンが押されるまでは動かない
			m_Proc.Func = WaitDownloadContents;
		}
		else if (m_call_from_option)
		{
			string message = Localization.Get("DOWNLOAD_NO_DATA");
			// A one-button Confirm dialog; any reply ends the flow through DownloadCancel.
			var dialog_data = new UIDialogData(Localization.Get("DOWNLOAD_CONFIRM_CAPTION"), message, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), string.Empty);
			DialogMessage.Open(dialog_data
				, null
				, (rep) =>
				{
					DownloadCancel(); 
				});
			m_Proc.Func = WaitDownloadContents;
		}
		else
		{
			// Nothing to download: the flow finishes at once, and m_start_delegate is still
			// called.
			DownloadCancel();
		}
	}

	private void DownloadCancel()
	{
		// DL準備を中止
		AssetBundleDownload.Instance.ClearDownload();
		if (m_start_delegate != null)
		{
			m_start_delegate();
		}
		m_Proc.Func = DownloadComplete;
	}

	private void StartConfirm(long size)
	{
		// サイズ,標準回線速度,3G回線速度
		string message = string.Format(Localization.Get("DOWNLOAD_CONFIRM_START")
			,ConvertFileSize(size)
			,DownloadMin(size, SPEED_WIFI)
			,DownloadMin(size, SPEED_3G)
		);
		// Tutorial downloads use a Confirm dialog; others get NoYes, where any reply but Positive
		// cancels.
		var dg_type = (m_is_tutorial_download) ? DialogBase.Type.Confirm : DialogBase.Type.NoYes;
		var dialog_data = new UIDialogData(Localization.Get("DOWNLOAD_CONFIRM_CAPTION"), message, dg_type, Localization.Get("DOWNLOAD_START"), Localization.Get("DOWNLOAD_LATER"));
		var dialog = DialogMessage.Open(dialog_data
			, null 
			, (rep) => 
			{
				if (rep == WindowResponse.Reply.Positive)
				{
					StartDownload();
				}
				else
				{
					DownloadCancel();
				}
			});
		if (m_is_tutorial_download)
		{
			// In the tutorial the back key leads to quitting the app rather than to skipping the
			// download.
			dialog.m_window.AndroidBackKeyDelegate = () => { ApplicationQuitConfirmDialog.Open(); };
		}
	}

	private void StartDownload()
	{
		// Completion or failure comes back through CallbackDownload.
		AssetBundleDownload.Instance.DownloadStart(CallbackDownload, false, true);
		if (m_start_delegate != null)
		{
			m_start_delegate();
		}
	}

	private void CallbackDownload(Exception exception)
	{
        // A null exception means success and ends the flow. Otherwise the state parks in
        // DownloadError while a dialog is shown.
        if (exception == null)
        {
            m_Proc.Func = DownloadComplete;
        }
        else
        {
            m_Proc.Func = DownloadError;

            AssetBundleDownloadException downloadException = exception as AssetBundleDownloadException;
            IOException ioException = exception as IOException;

            // FILEIO faults get no retry. Other failures mark the download exception for retry and
            // offer a button that resumes through RetryDownload with this same callback, so a
            // retry that fails again returns here.
            if (ioException != null  || (downloadException != null && downloadException.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO))
            {
                if (ioException != null)
                {
                    exception = new AssetBundleDownloadException(ioException.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
                }
                NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception);
            }
            else
            {
                if (downloadException != null)
                {
                    downloadException.retry = true;
                }
                NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception, delegate
                    {
                        AssetBundleDownload.Instance.RetryDownload(CallbackDownload);
                    }, Localization.Get("ERROR_BUTTON_RETRY"));
            }
        }
	}

	/// <summary>
	/// Idles while the confirmation dialog is open or the download runs.
	/// </summary>
	private void WaitDownloadContents()
	{
	}

	/// <summary>
	/// Terminal state: clearing m_Proc.Func stops further steps. isDone turns true before the
	/// delegate runs, so the delegate sees it set.
	/// </summary>
	private void DownloadComplete()
	{
		m_Done = true;
		m_Proc.Func = null;
		if (m_complete_delegate != null)
		{
			m_complete_delegate();
		}
	}

	/// <summary>
	/// Parking state while an error dialog is open. Only a retry callback moves the machine on from
	/// here.
	/// </summary>
	private void DownloadError()
	{
	}

}
