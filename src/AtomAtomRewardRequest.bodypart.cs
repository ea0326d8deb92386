/*
 * Builds the form request for atom/AtomReward.do, carrying url_scheme, platform and noah_id, and
 * pairs it with an AtomAtomRewardResponse for the reply. Create wraps the private constructor,
 * which registers RequestFactory and ResponseFactory as the delegates later used to make the
 * request and its empty response.
 */
using UnityEngine;

public class AtomAtomRewardRequest : ServerWebRequestFunctions
{
	public string url_scheme;
	public int platform;
	public string noah_id;
	private AtomAtomRewardRequest(string url_scheme, int platform, string noah_id)
	{
		this.ReqFactoryDelegate = RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
		this.url_scheme = url_scheme;
		this.platform = platform;
		this.noah_id = noah_id;
	}
	public static AtomAtomRewardRequest Create(string url_scheme, int platform, string noah_id)
	{
		return new AtomAtomRewardRequest(url_scheme, platform, noah_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base is joined by plain concatenation, so it must already end with a separator. A
		// base ending in "/api/" yields ".../api/atom/AtomReward.do".
		string stURL = stBaseURL + "atom/AtomReward.do";
		WWWForm form = new WWWForm();
		form.AddField("url_scheme", this.url_scheme);
		form.AddField("platform", this.platform.ToString());
		form.AddField("noah_id", this.noah_id);
		ServerWebRequest ret = new ServerWebRequest(stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AtomAtomReward", funcs);
		ret.sessionExist = true;
		ret.ServerType = SERVER_TYPE.SIM;
		return ret;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// This overload always uses NetworkContext.commonURL as the base. Calling
		// RequestFactory_Common directly lets a different base URL be supplied.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new AtomAtomRewardResponse();
	}

}
