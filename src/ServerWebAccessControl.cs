/*
 * Runs one HTTP GET at a time for a single server type and reports the result back into the
 * ServerWebRequest it was handed. Receive stores the request, Update walks it through the Phase
 * steps, and the WebGet coroutine does the network work. WebGet signals through eHTTPPhase,
 * stException and stReturn, which Update reads in the Wait phase and copies onto the request in
 * Done or Error. Init fills a static registry holding one instance per server type, and OnDestroy
 * clears it. Received cookies are kept across requests and sent again.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

///<summary>
/// BattleScoutSN webHTTP(S)Access Control Method.(偵察兵)
/// １回の HTTP(S) 通信を実施し、結果をハンドルする
///</summary>
public class ServerWebAccessControl : MonoBehaviour, IServerWebAccessControl
{
	/// <summary>
	/// プロセスフェーズ
	/// </summary>
	public enum Phase
	{
		Listen,			// リクエスト待機
		/// <summary>
		/// Update advances RequestWait, Request and Requested with ePhase++, so these members must
		/// stay in this order.
		/// </summary>
		RequestWait,	// リクエスト待機
		Request,		// リクエスト開始通知
		Requested,		// リクエスト通知確定
		Wait,			// 応答待ち
		Done,			// レスポンス終了
		Error,			// エラーレスポンス終了
		MAX
	}

	/// <summary>
	/// プロセスフェーズ
	/// </summary>
	public enum HTTPPhase
	{
		Listen,			// HTTP(S)応答待機
		Busy,			// HTTP(S)応答待ち中
		Done,			// HTTP(S)応答終了
		Complete,		// HTTP(S)応答取得完了
		Error,			// HTTP(S)エラー
		MAX

	}

	/// <summary>
	/// 設定パラメータ
	/// </summary>
	public class ConfigParam
	{
		// GETパラメータを暗号化するか
		public bool encryptParam;
		// webアクセス時のユーザーエージェント
		public string stUserAgent;
	}

	///<summary>
	/// 偵察兵インスタンス
	///</summary>
	private static Dictionary<SERVER_TYPE, ServerWebAccessControl> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessControl>();

	/// <summary>
	/// 通信プロセスフェーズ
	/// </summary>
	Phase ePhase;

	/// <summary>
	/// WWccess状態
	/// </summary>
	private HTTPPhase eHTTPPhase;

	/// <summary>
	/// 使用中のWWW
	/// </summary>
	private ServerWebRequest oWebRequest;

	/// <summary>
	/// 使用中のHTTP.Request
	/// </summary>
	private HTTP.Request oRequest;

	/// <summary>
	/// 応答ヘッダ
	/// </summary>
	Dictionary<string, string> oWebHeaderCollection = null;

	/// <summary>
	/// クッキーデータ
	/// </summary>
	CookieCollection oCookieCollection = null;

	/// <summary>
	/// HTTP status code
	/// </summary>
	HttpStatusCode oHttpStatusCode = HttpStatusCode.OK;

	/// <summary>
	/// 通信例外
	/// </summary>
	Exception stException;

	// 応答データ
	private string stReturn;

	/// <summary>
	/// タイムアウトフラグ
	/// </summary>
	private bool m_TimeoutFlg = false;

	/// <summary>
	/// 待機設定時間
	/// </summary>
	protected float m_accessWaitTime = 0;
	/// <summary>
	/// 待機カウント
	/// </summary>
	protected float m_accessWaitCount = 0;

	/// <summary>
	/// コルーチン名
	/// </summary>
	private string m_RequestCoroutineName = null;

	/// <summary>
	/// プロキシ使用するか
	/// </summary>
	public bool isUseProxy = false;

	/// <summary>
	/// アクセス待機時間設定
	/// </summary>
	public void SetAccessWaitTime(int time)
	{
		if (time >= 0)
		{
			// Dividing by 30 turns the argument into seconds, compared against accumulated
			// Time.deltaTime, so 60 gives a 2-second delay. A negative argument keeps the previous
			// delay but still resets the count.
			m_accessWaitTime = (float)time / 30f;
		}
		m_accessWaitCount = 0;
	}

	/// <summary>
	/// サーバタイプ
	/// </summary>
	public SERVER_TYPE ServerType { get; set; }

	/// <summary>
	/// HTTP(s)設定
	/// </summary>
	public ConfigParam Config { get; set; }

	/// <summary>
	/// 受領中のデータ（外部参照用）
	/// </summary>
	public ServerWebRequest CurrentRequest
	{
		get { return this.oWebRequest; }
	}

	/// <summary>
	/// タイムアウトフラグ
	/// </summary>
	private bool TimeoutFlg
	{
		get { return m_TimeoutFlg; }
		set { m_TimeoutFlg = value; }
	}

	///<summary>
	/// All initialize.
	///</summary>
	private void Awake()
	{
		
	}

	///<summary>
	/// First execute method.
	///</summary>
	private void Start()
	{
		this.ePhase = Phase.Listen;
		eHTTPPhase = HTTPPhase.Listen;
	}

	///<summary>
	/// Update is called once per frame.
	///</summary>
	private void Update()
	{
		switch (ePhase)
		{
			case Phase.Listen:
				// A request stored by Receive starts the delay before sending.
				if (this.oWebRequest == null)
					break;
				ePhase = Phase.RequestWait;
				m_accessWaitCount = 0;
				break;

			case Phase.RequestWait:
				m_accessWaitCount += Time.deltaTime;
				if (m_accessWaitCount < m_accessWaitTime) break;

				stException = null;
				m_TimeoutFlg = false;
				ePhase++;
				break;

			case Phase.Request:
				m_RequestCoroutineName = "WebGet";
				// Starting the coroutine by name lets abort stop it with StopCoroutine using the
				// same name.
				StartCoroutine(m_RequestCoroutineName, this.oWebRequest);
				ePhase++;
				break;

			case Phase.Requested:
				// Waits until WebGet has left the Listen HTTP phase, which happens once it sends
				// or fails.
				if (eHTTPPhase != HTTPPhase.Listen)
					ePhase++;
				break;

			case Phase.Wait:
				// A stored exception takes precedence over a completed response; any other HTTP
				// phase keeps waiting.
				if (stException != null)
					ePhase = Phase.Error; // エラー終了
				else if (eHTTPPhase == HTTPPhase.Complete)
					ePhase = Phase.Done; // 例外なく終了
				else
					break;

				break;

			// リクエスト終了通知
			case Phase.Done:
				// Copies the body and headers onto the request, then clears oWebRequest so Receive
				// accepts the next one.
				this.oWebRequest.isDone = true;
				this.oWebRequest.Exception = null;
				this.oWebRequest.stReturn = this.stReturn;

				this.oWebRequest.dcResponseHeader = new Dictionary<string, string>();
				if (this.oWebHeaderCollection != null)
				{
					foreach (var stKey in this.oWebHeaderCollection.Keys)
						this.oWebRequest.dcResponseHeader[stKey] = this.oWebHeaderCollection[stKey];
				}
				this.oWebRequest = null;

				this.ePhase = Phase.Listen;
				eHTTPPhase = HTTPPhase.Listen;
				break;

			case Phase.Error:
				if (this.oWebRequest != null)
				{
					if (this.stException != null)
					{
						this.oWebRequest.Exception = this.stException;
					}
					else
					{
						// An error without a stored exception still gets a generic one, so callers
						// can detect failure by a non-null Exception.
						this.oWebRequest.Exception = new Exception("error");
					}
					this.oWebRequest = null;
				}
				this.ePhase = Phase.Listen;
				eHTTPPhase = HTTPPhase.Listen;
				break;
		}
	}

	///<summary>
	/// Releases the object
	///</summary>
	private void OnDestroy()
	{
		// Only the registered instance unregisters itself, so a duplicate destroyed by Init leaves
		// the original entry in place.
		if (instanceDic.ContainsKey(ServerType) && instanceDic[ServerType] == this)
		{
			instanceDic.Remove(ServerType);
		}
	}

	/// <summary>
	/// インスタンス取得
	/// </summary>
	public static ServerWebAccessControl Instance(SERVER_TYPE serverType)
	{
		if (!instanceDic.ContainsKey(serverType))
		{
			return null;
		}

		return instanceDic[serverType];
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public ServerWebAccessControl Init(SERVER_TYPE serverType, ConfigParam config)
	{
		ServerType = serverType;
		Config = config;
		// A second control for an already registered server type destroys its own game object and
		// returns null instead of replacing the first.
		if (instanceDic.ContainsKey(serverType))
		{
			UnityEngine.Object.Destroy(gameObject);
			return null;
		}

		instanceDic[serverType] = this;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		return this;
	}

	/// <summary>
	/// 受領
	/// </summary>
	public bool Receive(ServerWebRequest oWebRequest)
	{
		return this.receive(oWebRequest);
	}

	/// <summary>
	/// 中断
	/// </summary>
	public void Abort(ServerWebRequest oWebRequest)
	{
		this.abort(oWebRequest);
	}

	/// <summary>
	/// クッキーコレクションのゲッター
	/// </summary>
	/// <returns></returns>
	public CookieCollection GetCookieCollection()
	{
		return oCookieCollection;
	}

	/// <summary>
	/// セッションでアクセスを受領する
	/// </summary>
	private bool receive(ServerWebRequest oWebRequest)
	{
		// Returns false while a request is in flight; the caller must offer it again later.
		if (this.oWebRequest != null)
			return false;

		this.oWebRequest = oWebRequest;

		return true;
	}

	/// <summary>
	/// セッションのアクセスの中断
	/// </summary>
	private void abort(ServerWebRequest oWebRequest)
	{
		// Ignores any request other than the current one. The aborted request gets neither isDone
		// nor Exception set, and the state machine returns to Listen.
		if (this.oWebRequest != oWebRequest)
			return;

		if (this.oRequest != null)
		{
			this.oRequest.Abort();
		}
		this.oRequest = null;

		StopCoroutine(m_RequestCoroutineName);
		eHTTPPhase = HTTPPhase.Listen;
		this.oWebRequest = null;

		this.ePhase = Phase.Listen;
	}

	/// <summary>
	/// WebGetリクエストのコルーチン
	/// </summary>
	private IEnumerator WebGet(ServerWebRequest serverWebRequest)
	{
		// This waits at most one frame; it does not loop until the HTTP phase is Listen.
		if (eHTTPPhase != HTTPPhase.Listen)
			yield return null;

		var dt = DateTime.Now;

		DateTime timeout = dt.AddMilliseconds(NetworkContext.timeoutMsec);
		try
		{
			string stURL = serverWebRequest.stURL;

			// リクエストを生成する
			byte[] abDataForPostData = serverWebRequest.oWWWForm.data;

			// パラメータあり の場合は 暗号化されているか
			if (abDataForPostData.Length > 0)
			{
				// Form data is sent as the query string of a GET, either wrapped as param= plus
				// the encoded string or appended as it is.
				if (Config.encryptParam)
				{
					string paramEncoded = "param=" + ServerParamsUtil.Encrypt( Encoding.ASCII.GetString(abDataForPostData), serverWebRequest.sessionExist );
					stURL = stURL + "?" + paramEncoded;
				}
				else
				{
					stURL = stURL + "?" + Encoding.ASCII.GetString(abDataForPostData);
				}
			}

			//プロキシ使う場合
			if (isUseProxy)
			{
				//urlをhttps:化する。
				stURL = stURL.Replace("http:", "https:");
			}

			this.oRequest = new HTTP.Request("GET", stURL);
			if (stURL.StartsWith("https:", StringComparison.CurrentCultureIgnoreCase))
			{
				this.oRequest.enableKeepAlive = false;
			}

			if (this.oCookieCollection != null)
			{
				// The stored cookies go into the cookies container reached through the
				// HTTP.Request type itself, so it is shared by every request.
				HTTP.Request.cookies.Add(oCookieCollection);
			}
			this.oRequest.headers.Set("User-Agent", this.Config.stUserAgent);
			if (isUseProxy)
			{
				this.oRequest.proxy_addr = "10.25.5.10";
				this.oRequest.proxy_port = 8080;
			}

			if (!string.IsNullOrEmpty(NetworkContext.authUser))
			{
				Encoding oEncodingASCII = Encoding.ASCII;

				// Basic authorization encodes ASCII user:password in Base64; for user u and
				// password p the header is Basic dTpw.
				string base64str = System.Convert.ToBase64String(oEncodingASCII.GetBytes(
				NetworkContext.authUser + ":" + NetworkContext.authPassword));

				this.oRequest.headers.Set("Authorization", "Basic " + base64str);
			}

			var dt2 = DateTime.Now;

			// The deadline is reset right before sending, so time spent building the request does
			// not count.
			timeout = dt2.AddMilliseconds(NetworkContext.timeoutMsec);

			this.oRequest.Send();

			this.eHTTPPhase = HTTPPhase.Busy;
		}
		catch (Exception ex)
		{
			this.stException = ex;
			this.eHTTPPhase = HTTPPhase.Error;
		}

		// 例外なら、ここで終わる
		if (this.eHTTPPhase == HTTPPhase.Error)
		{
			this.oRequest = null;
			yield break;
		}

		// レスポンス完了待ち
		float progress = 0;
		while (this.oRequest.isDone == false)
		{
			// Any rise in Progress pushes the deadline forward, so the timeout measures time
			// without progress. With timeoutMsec 10000, ten seconds without progress abort the
			// request and store a TimeoutException.
			if (this.oRequest.Progress > progress)
			{
				DateTime dt3 = DateTime.Now;
				timeout = dt3.AddMilliseconds(NetworkContext.timeoutMsec);
				progress = this.oRequest.Progress;

			}

			try
			{
				if (DateTime.Now > timeout)
				{
					this.oRequest.Abort();
					this.TimeoutFlg = true;
					throw new TimeoutException("Request Time Out");
				}
			}
			catch (Exception ex)
			{
				this.stException = ex;
				this.eHTTPPhase = HTTPPhase.Error;
			}
			// 例外なら、ここで終わる
			if (this.eHTTPPhase == HTTPPhase.Error)
			{
				this.oRequest = null;
				yield break;
			}
			yield return new WaitForSeconds(0.016f);
		}

		try
		{
			// 例外ならここで処理される。
			if (this.oRequest.exception != null)
				throw this.oRequest.exception;

			HTTP.Response oResponse = this.oRequest.response;

			// 応答ヘッダを取得
			this.oWebHeaderCollection = new Dictionary<string, string>();
			foreach (string key in oResponse.headers.Keys)
			{
				this.oWebHeaderCollection[key] = oResponse.headers.Get(key);
			}

			// クッキー情報の格納
			if (HTTP.Request.cookies.Count > 0)
			{
				// Cookies for the request's URI are merged into the stored collection so later
				// requests send them.
				if (this.oCookieCollection == null)
				{
					oCookieCollection = HTTP.Request.cookies.GetCookies(oRequest.uri);
				}
				else
				{
					oCookieCollection.Add(HTTP.Request.cookies.GetCookies(oRequest.uri));
				}
			}

			// Any status other than 200 OK becomes an error. The body is decoded as UTF-8 only on
			// success, and Complete is the phase Update treats as finished.
			oHttpStatusCode = (HttpStatusCode)oResponse.status;
			eHTTPPhase = HTTPPhase.Done;

			// 成功だったら
			if (oHttpStatusCode == HttpStatusCode.OK)
			{
				Encoding oEncoding = UTF8Encoding.UTF8;
				this.stReturn = oEncoding.GetString(oResponse.Bytes);

				eHTTPPhase = HTTPPhase.Complete;
			}
			else
			{
				throw new SocketException(10051);
			}
		}
		catch (Exception ex)
		{
			this.stException = ex;
			this.eHTTPPhase = HTTPPhase.Error;
		}

		this.oRequest = null;

		yield return null;
	}
}
