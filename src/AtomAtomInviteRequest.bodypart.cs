/*
 * Packages a campaign_id and platform into a form request for the atom/AtomInvite.do endpoint and
 * pairs it with an AtomAtomInviteResponse. Create is the only way to build one, because the
 * constructor is private. The constructor stores RequestFactory and ResponseFactory as delegates,
 * so the request and its empty response object are made later, when those delegates are invoked.
 */
using UnityEngine;

public class AtomAtomInviteRequest : ServerWebRequestFunctions
{
	public string campaign_id;
	public int platform;
	private AtomAtomInviteRequest(string campaign_id, int platform)
	{
		// Both are stored as method groups on this instance. RequestFactory therefore reads
		// campaign_id and platform as they stand when it runs, not as they were at Create.
		this.ReqFactoryDelegate = RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
		this.campaign_id = campaign_id;
		this.platform = platform;
	}
	public static AtomAtomInviteRequest Create(string campaign_id, int platform)
	{
		return new AtomAtomInviteRequest(campaign_id, platform);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "atom/AtomInvite.do";
		WWWForm form = new WWWForm();
		form.AddField("campaign_id", this.campaign_id);
		// The int goes out as its decimal text: platform 2 becomes the field value "2".
		form.AddField("platform", this.platform.ToString());
		ServerWebRequest ret = new ServerWebRequest(stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AtomAtomInvite", funcs);
		ret.sessionExist = true;
		ret.ServerType = SERVER_TYPE.SIM;
		return ret;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new AtomAtomInviteResponse();
	}

}
