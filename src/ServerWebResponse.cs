/*
 * Base for parsed server replies: res_code starts at 1, so a response counts as successful only
 * once parsing sets it to 0 with no exception recorded. ErrorResponse parses nothing and is used
 * when a factory returns no response; the two exception types carry a result code or an HTTP
 * status.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System;

public abstract class ServerWebResponse
{
	public int res_code;
	public string url;
	public UserData user_data;
	public Exception exception;
	public int client_wait;
	public string __type;

	// JSONからの復元.
	public abstract IEnumerator ParseResponse(Dictionary<string, object> dictionary);

	public ServerWebResponse()
	{
		res_code = 1;
		url = null;
		user_data = null;
		exception = null;
		__type = string.Empty;
	}

	public bool IsSuccess()
	{
		return res_code == 0 && exception == null;
	}

	/**
	 * 例外のセット. 一度だけセットできる
	 */
	public void SetException(Exception ex)
	{
		// Only the first exception is kept, so the earliest failure is the one reported.
		if (exception == null) {
			exception = ex;
		}
	}
}

public class ErrorResponse : ServerWebResponse {
	
	public ErrorResponse() : base ()
	{
		__type = "Error";
	}

	// どうやってもパースが出来ない場合に検討指摘.
	public override IEnumerator ParseResponse ( Dictionary<string, object> dictionary ) {
		yield return null;
	}
}

public class ServerWebResponseException : Exception
{
	public int res_code;
	public ServerWebResponseException(string msg, int res_code) : base(msg)
	{
		this.res_code = res_code;
	}
}

public class StatusCodeException : Exception
{
	public System.Net.HttpStatusCode statusCode;
	public StatusCodeException(string msg, System.Net.HttpStatusCode stCode) : base(msg)
	{
		this.statusCode = stCode;
	}
}
