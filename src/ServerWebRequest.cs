/*
 * Carries one web call: the URL and form, the reply text and headers, the callbacks and factory
 * functions, and a phase that the Exception and isDone setters move. ServerWebAccessManager waits
 * for Complete or Error, and ResetForRetry returns the request to WaitResponse so it can be sent
 * again.
 */
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

public class ServerWebRequest
{
	public enum Phase: int{
		WaitResponse,
		Complete,
		Error,

		MAX,
	};


	public SERVER_TYPE ServerType;

	public string stURL;
	public UnityEngine.WWWForm oWWWForm;
	public string stReturn;
	public Dictionary<string, string> dcResponseHeader;
	public bool m_IsTime;

	/** リクエストのコールタイプ */
	public string m_RequestType;

	public ServerResponseDelegate m_respDlgt;
	public ServerResponseDelegate m_respErrDlgt;

	public ServerWebAccessManager.ErrorMessageHandler m_errmsgHandler;
	public ServerWebAccessManager.ErrorMessageHandler m_errmsgHandlerFatal;

	public ServerWebRequestFunctions m_FuncObj;

	public bool sessionExist;

	private Phase ePhase;
	private Exception exception;

	public Phase phase{get{ return ePhase; }}
	public Exception Exception{
		get{ return exception; }
		// A non-null exception forces the Error phase; setting null leaves the phase as it is.
		set{ 
			exception = value;
			if(exception != null){
				ePhase = Phase.Error;
			}
		}
	}

	public bool isDone{
		get{ return ePhase == Phase.Complete; }
		// Setting true always gives Complete, even after an error; setting false returns to
		// WaitResponse only outside Error, so it cannot hide a failure.
		set{
			if(value)
				ePhase = Phase.Complete;
			else if(ePhase != Phase.Error) ePhase = Phase.WaitResponse;
		}
	}
	public bool isError{get{ return ePhase == Phase.Error; }}

	public ServerWebRequest(string stURL, UnityEngine.WWWForm oWWWForm,
			ServerResponseDelegate dlgt, ServerResponseDelegate errDlgt, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			string Type, ServerWebRequestFunctions funcObj){
		// Called first because it clears the callbacks and funcObj that the following lines
		// assign; ServerType starts as SIM.
		commonInitialize(stURL, Type);
		this.oWWWForm = oWWWForm;
		this.m_respDlgt = dlgt;
		this.m_respErrDlgt = errDlgt;
		this.m_errmsgHandler = errmsgHandler;
		this.m_errmsgHandlerFatal = errmsgHandlerFatal;
		this.m_FuncObj = funcObj;
	}

	// 失敗時の対応.
	public void ResetForRetry()
	{
		// The URL, form, callbacks and ServerType are kept for the resend.
		exception = null;
		stReturn = null;
		dcResponseHeader = null;
		ePhase = Phase.WaitResponse;
	}
		
	protected void commonInitialize(string stURL, string type)
	{
		this.stURL = stURL;
		m_RequestType = type;
		exception = null;
		stReturn = null;
		dcResponseHeader = null;
		ePhase = Phase.WaitResponse;
		m_FuncObj = null;
		m_respDlgt = null;
		m_respErrDlgt = null;
		m_errmsgHandler = null;
		m_errmsgHandlerFatal = null;
		sessionExist = true;
		ServerType = SERVER_TYPE.SIM;
	}
}
