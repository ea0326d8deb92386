/*
 * Sends queued requests for one server type one at a time, driving each through phases on a
 * Procedure that Update runs. The idle phase dequeues and stamps a request, the request phase
 * hands it to the controller, the connecting phase waits for it to complete or fail, and the
 * processing phase polls ServerWebRequestFacade by handle for the parsed response. On success the
 * request's success delegate is called and the manager returns to idle; on failure a retry,
 * maintenance or error dialog opens, or it goes straight to ErrorPhase. Init registers one manager
 * per server type in a static dictionary that Instance reads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public class ServerWebAccessManager : MonoBehaviour
{
	// クエリ送信に必要な情報が入ったクラスのキュー
	private Queue<ServerWebRequest> m_WebRequestQueue;

	// 実行中のリクエスト
	private ServerWebRequest m_CurrentWebRequest;

	/** ファサードを扱うハンドル */
	private int m_FacadeHandle;

	/** 給源応答時のデリゲート */
	private ServerResponseDelegate m_RespDlgt;

	/** 給源応答時のデリゲート(エラー時のコールバック) */
	private ServerResponseDelegate m_RespErrDlgt;

	public delegate bool ErrorMessageHandler(ServerWebResponse response);
	/** エラーダイアログのメッセージハンドラ */
	private ErrorMessageHandler m_ErrMsgHandler;

	// サーバーの返答のキュー
	private Queue<ServerWebResponse> m_WebResponseQueue;

	// 受け取った最後のレスポンス
	private ServerWebResponse m_LastWebResponse;

	// どれだけレスポンスを待っているか
	private int m_ResponseWaitCount;

	// エラー状態か
	private bool m_ErrorFlg;

	//エラー原因
	private Exception m_Exception;

	// 通信をリトライするか
	private bool m_RetryFlg;

	// サーバへの接続完了から接続再開までの待ち時間
	private int m_ClientWait;

	// サーバータイプ
	public SERVER_TYPE ServerType { get; set; }

	// 各種設定
	public class ConfigParam {
		public bool verbose = false;
	}
	public ConfigParam Config { get; set; }

	// プロセス
	private Procedure m_Proc = new Procedure();

	// controller
	private IServerWebAccessControl mController;

	// キューの個数
	public int RequestQueueNum { get { return m_WebRequestQueue.Count; } }

	/** 通信状態(true:処理中) */
	public bool IsConnecting {
		// A null phase, as left by the maintenance dialog, also counts as connecting.
		get { return (m_Proc.Func != IdlePhase) || (0 < m_WebRequestQueue.Count); }
	}

	/** エラー内容 */
	public Exception Exception { get { return m_Exception; } }

	/// <summary>
	/// Shared by all managers; Init adds an entry, and OnDestroy removes it only if it still points
	/// at this instance.
	/// </summary>
	private static Dictionary<SERVER_TYPE, ServerWebAccessManager> instanceDic = new Dictionary< SERVER_TYPE, ServerWebAccessManager >();

	public Action<ServerWebResponse> ResponseDelegate { get; set; }

	void Awake()
	{
		// web request queue 初期化
		m_WebRequestQueue = new Queue<ServerWebRequest>();
		m_WebResponseQueue = new Queue<ServerWebResponse>();
	}

	void Start()
	{
		m_Proc.Func = IdlePhase;
	}

	void Update()
	{
		m_Proc.Execute();
	}

	private void IdlePhase()
	{
		// リクエストキューを1つ1つ消化していく
		if (IdlePhaseClientWait() && m_WebRequestQueue.Count > 0 && m_CurrentWebRequest == null)
		{
			m_CurrentWebRequest = m_WebRequestQueue.Dequeue();
			// キャッシュ避け
			m_CurrentWebRequest.oWWWForm.AddField("_tm_", DateTime.Now.Ticks.ToString());
			m_Proc.FuncExec = RequestPhase;
		}
	}
	private bool IdlePhaseClientWait()
	{
		if (m_ClientWait == 0)
		{
			// いつでも実行可能
			return true;
		}
		--m_ClientWait;
		return false;
	}

	private void RequestPhase()
	{
		// Tries again each frame until the controller accepts the request.
		if (mController.Receive(m_CurrentWebRequest))
		{
			m_Proc.FuncExec = ConnectingPhase;
		}
	}

	/**
	 *通信処理
	 */
	private void ConnectingPhase()
	{
		// 通信が完了するまで続ける
		var phase = m_CurrentWebRequest.phase;
		if ((phase == ServerWebRequest.Phase.Complete) || (phase == ServerWebRequest.Phase.Error))
		{
			// A request in the Error phase also goes on to processing; the facade copies its
			// exception into the response.
			m_FacadeHandle = ServerWebRequestFacade.StartResponse(m_CurrentWebRequest);
			m_LastWebResponse = null;
			m_ResponseWaitCount = 0;

			m_Proc.FuncExec = ProcessingPhase;
		}
	}

	private void ProcessingPhase()
	{
		// 通信中
		++m_ResponseWaitCount;
		m_LastWebResponse = ServerWebRequestFacade.GetResponse(m_FacadeHandle);
		if (m_LastWebResponse != null)
		{
			// Order matters here: ProcessingErrorCheck sets m_ErrorFlg and the exception, and
			// ProcessingCallbackDelegate copies this request's delegates and handler, before
			// either branch uses them.
			ServerWebResponse response = ProcessingGetResponse();
			ProcessingErrorCheck(response);
			ProcessingCallbackDelegate(response);
			if (m_ErrorFlg)
			{
				ProcessingErrorDialog(response);
			} else
			{
				ProcessingSuccess();
			}
		}
	}

	/// <summary>
	/// Gives up on all pending work: the error delegate is called, queued requests and responses
	/// are dropped, and the manager goes idle.
	/// </summary>
	private void ErrorPhase()
	{
		// 通信失敗
		if (m_RespErrDlgt != null) {
			m_RespErrDlgt(ServerType);
		}
		SystemFunction.ClearIndicator();
		m_ErrorFlg = false; // ①リトライ失敗時クリア
		m_WebRequestQueue.Clear();
		m_WebResponseQueue.Clear();
		m_CurrentWebRequest = null;
		m_Proc.FuncExec = IdlePhase;
	}

	/// <summary>
	/// Runs each frame while a dialog is open; the dialog's retry action later sets the phase to
	/// RequestPhase.
	/// </summary>
	private void WaitRetryPhase()
	{
		// ここでは何もしない
		// ユーザー操作を待っています
		SystemFunction.ClearIndicator();
		m_RetryFlg = false;
		m_ErrorFlg = false; // ②接続復帰時クリア
	}

	/// <summary>
	/// 通信結果を取得する
	/// </summary>
	private ServerWebResponse ProcessingGetResponse()
	{
		// Sets the facade slot to null, so later polls of this handle return nothing.
		ServerWebRequestFacade.EndResponse(m_FacadeHandle);

		ServerWebResponse oServerWebResponse = m_LastWebResponse;

		// queue に入れる
		m_WebResponseQueue.Enqueue(oServerWebResponse);

		// 通信結果結果をチェック
		m_ClientWait = m_LastWebResponse.client_wait;

		if (Config.verbose)
		{
			string stLog = "Call class name : <color=#ffffffff>" + m_CurrentWebRequest.m_RequestType + "</color>"; 
			stLog += " / res_code:" + oServerWebResponse.res_code;
			if (oServerWebResponse.exception != null){
				stLog += " / Error:" + oServerWebResponse.exception.Message;
			} 
		}
		return oServerWebResponse;
	}

	private void ProcessingSuccess()
	{
		// callbackを呼ぶ
		if (m_RespDlgt != null) {
			m_RespDlgt(ServerType);
		}
		// 完了時の処理
		m_CurrentWebRequest = null;

		m_Proc.FuncExec = IdlePhase;
	}

	private void ProcessingErrorDialog(ServerWebResponse wk)
	{
		// A handler that returns true claims the error and skips the dialogs. Otherwise a
		// retryable network error comes first, then a non-empty url is treated as maintenance,
		// then the state of the result code decides: 0 and 1 give the normal dialog and 2 the
		// fatal one.
		if ((m_ErrMsgHandler==null) || (!m_ErrMsgHandler(wk))) {
			// システムエラー時の処理
			if (m_RetryFlg) {
				// 再取得
				ProcessingErrorDialogRetry();
			} else if (!string.IsNullOrEmpty(wk.url)) {
				// メンテナンス中
				ProcessingErrorDialogMaintenance(wk.url);
			} else 
			switch (GetErrorType(wk.res_code))
			{
			// 正常.
			case 0:
				// 通常のエラー処理.
				ProcessingErrorDialogNormal();
				break;
				// エラー.
			case 1:
				// 通常のエラー処理.
				ProcessingErrorDialogNormal();
				break;
				// 致命的なエラー.
			case 2:
				ProcessingErrorDialogFatal();
				break;
			}
		} else {
			m_Proc.FuncExec = ErrorPhase;
		}
	}

	private void ProcessingErrorDialogFatal()
	{
		// Retry takes a response off the queue, resets the request and sends it again; the other
		// button drops everything and restarts through SceneManager.ReDownload.
		SystemDialog.Open(
			m_Exception.Message,
			null,
			null,
			() => {
				// 再取得
				GetResponseData();
				m_CurrentWebRequest.ResetForRetry();
				m_Proc.Func = RequestPhase;
			}, Localization.Get("ERROR_BUTTON_RETRY"),
			() => {
				// アプリの再取得
				m_Proc.FuncExec = ErrorPhase;
				SceneManager.ReDownload();
			}, Localization.Get("ERROR_BUTTON_FATAL"),
			false);

		// ここではまだユーザー処理を待つ
		m_Proc.FuncExec = WaitRetryPhase;
	}
	/** メンテナンス系 */
	private void ProcessingErrorDialogMaintenance(string url)
	{
		SystemDialog.Open(
			m_Exception.Message,
			null,
			null,
			() => {
				// アプリの再取得
				m_Proc.FuncExec = ErrorPhase;
				SceneManager.ReDownload();
			}, Localization.Get("ERROR_BUTTON_FATAL"),
			() => {
				// 説明ページを開く
				Application.OpenURL(url);
			}, Localization.Get("ERROR_BUTTON_MAINTENANCE"),
			true);

		// 他のエラーからダイアログを開いても処理出来ないように、Phaseクリア.
		m_Proc.Func = null;
	}

	/** 通常エラー系 */
	private void ProcessingErrorDialogNormal()
	{
		NetworkExceptionDialog.Request(
			NetworkExceptionDialog.CALLER_ID.WEBACCESS_NORMAL, m_Exception,
			/**resumeCallback*/ null,
			Localization.Get("DIALOG_BUTTON_OK"));
		// The dialog only informs; pending work is dropped at once, without waiting for OK.
		m_Proc.FuncExec = ErrorPhase;
	}

	/** リトライ系 */
	private void ProcessingErrorDialogRetry()
	{
		NetworkExceptionDialog.Request(
			NetworkExceptionDialog.CALLER_ID.WEBACCESS_RETRY, m_Exception,
			() => {
				// 再取得
				GetResponseData();
				m_CurrentWebRequest.ResetForRetry();
				m_Proc.Func = RequestPhase;
			},
			Localization.Get("ERROR_BUTTON_RETRY"));
		m_Proc.FuncExec = WaitRetryPhase;
	}

	private void ProcessingCallbackDelegate(ServerWebResponse wk)
	{
		ServerWebRequest webRequest = m_CurrentWebRequest;
		m_RespDlgt = webRequest.m_respDlgt;
		m_RespErrDlgt = webRequest.m_respErrDlgt;
		m_ErrMsgHandler = webRequest.m_errmsgHandler;
		// response callbackを呼んでもらう
		if (ResponseDelegate != null)
		{
			ResponseDelegate.Invoke(wk);
		}
	}

	private void ProcessingErrorCheck(ServerWebResponse wk)
	{
		if (!wk.IsSuccess()) {
			//エラーの理由をテキストにして出力.
			m_Exception = wk.exception;

			// Timeouts and the listed socket errors set m_RetryFlg, which stays set until
			// WaitRetryPhase clears it.
			if (m_Exception is TimeoutException){
				m_RetryFlg = true;
			}else if(m_Exception is System.Net.Sockets.SocketException){
				System.Net.Sockets.SocketException sockEx = m_Exception as System.Net.Sockets.SocketException;
				switch(sockEx.ErrorCode){
				case 10060:	// Connection timed out
				case 10051:	// Impossible to reach the network	(機内モード)
				case 11001:	// Unknown host					(初回起動時 通信未確立、unityエディタ)
					m_RetryFlg = true;
					break;
				}
			}
			m_ErrorFlg = true;
		}
	}

	/// <summary>
	/// Returns the state that the base data lists for this result code; missing base data or an
	/// unlisted code counts as 2, the fatal case.
	/// </summary>
	private int GetErrorType( int res_code )
	{
		if (BaseDataManager.GetBaseData() == null) {
			// マスターがなければ致命的エラー扱い
			return 2;
		}

		SvResCodeData res_code_data = Array.Find<SvResCodeData>(BaseDataManager.GetBaseData().resCodeList, (SvResCodeData a) => a.res == res_code);
		if(res_code_data == null){
			// リスト外は特であるとする
			return 2;
		}

		return res_code_data.state;
	}

	// 破棄.
	void OnDestroy()
	{
		// 残っているキューをクリア
		m_WebRequestQueue.Clear();
		m_WebResponseQueue.Clear();
		if (instanceDic.ContainsKey(ServerType) && instanceDic[ServerType] == this) {
			instanceDic.Remove(ServerType);
		}

	}

	/**
	 * 指定したインスタンスを取得
	 */
	public static ServerWebAccessManager Instance(SERVER_TYPE serverType)
	{
		if (!instanceDic.ContainsKey(serverType))
		{
			return null;
		}
		ServerWebAccessManager mgr = instanceDic[serverType];
		return (ServerWebAccessManager)mgr;
	}

	/**
	 * 初期化 インスタンスを生成, 破棄されないように設定
	 *
	 * @param serverType サーバタイプ
	 * @param controller コントローラ
	 * @param config 設定
	 */
	public ServerWebAccessManager Init(SERVER_TYPE serverType, IServerWebAccessControl controller, ConfigParam config)
	{
		ServerType = serverType;
		Config = config;
		mController = controller;

		// A second manager for a type that is already registered destroys its own GameObject and
		// returns null, keeping the first; with TEST_MODE it is destroyed immediately instead of
		// at the end of the frame.
		if (instanceDic.ContainsKey(serverType)) {
			//同じアカウント多重ログインでassert起きるのを防止. 　 TEST_MODE=trueで無ければ、multi用のアプリが作られる心配は無いはずです.
			if (TestDefine.TEST_MODE) {
				DestroyImmediate(gameObject);
			} else {
				Destroy(gameObject);
			}
			return null;
		}

		instanceDic[serverType] = this;
		DontDestroyOnLoad(gameObject);
		return this;
	}

	/**
	 * リクエスト
	 */
	public void Request( ServerWebRequest oServerWebRequest )
	{
		// ServerWebRequest をキューに格納
		m_WebRequestQueue.Enqueue(oServerWebRequest);
	}

	/**
	*レスポンス取得
	*/
	public ServerWebResponse GetResponseData()
	{
		return m_WebResponseQueue.Dequeue();
	}

	/**
	 * 受信を中断する
	 */
	public void Abort( ServerWebRequest oServerWebRequest )
	{
		// current request が一致したら中断.
		if( m_CurrentWebRequest == oServerWebRequest )
		{
			mController.Abort(m_CurrentWebRequest);
			m_CurrentWebRequest = null;
			m_Proc.FuncExec = IdlePhase;
			return;
		}
		
		// キューから該当リクエストを削除する
		if( m_WebRequestQueue.Contains( oServerWebRequest ) )
		{
			var requestTmp = new Queue<ServerWebRequest>();
			foreach(var request in m_WebRequestQueue)
			{
				if( request != oServerWebRequest )
				{
					requestTmp.Enqueue(request);
				}
			}
			m_WebRequestQueue = requestTmp;
		}
	}
}
