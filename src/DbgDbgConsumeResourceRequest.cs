/*
 * Builds the debug POST that sends an amount and a resource type to dbg/DbgConsumeResource.do.
 * Create stores both values and hands RequestFactory and ResponseFactory to the inherited
 * delegates. The fields are read only when RequestFactory runs, so a change made to them after
 * Create still reaches the form.
 */
using UnityEngine;

// デバッグ用 資源減らす
public class DbgDbgConsumeResourceRequest : ServerWebRequestFunctions {
	public int amount;
	public string resType;

	private DbgDbgConsumeResourceRequest(int amount, string resType) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.amount = amount;
		this.resType = resType;
	}

	public static DbgDbgConsumeResourceRequest Create(int amount, string resType) {
		return new DbgDbgConsumeResourceRequest(amount, resType);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		// No separator is inserted, so stBaseURL must already end with one.
		string baseURL = stBaseURL + "dbg/DbgConsumeResource.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		post.AddField("amount", amount.ToString());
		post.AddField("resType", resType);

	    // The name given here is the same string the response sets as __type.
	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "DbgDbgConsumeResource", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    // Prefixing an empty string turns a null commonURL into an empty base, which leaves just
	    // the relative path.
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	public static ServerWebResponse ResponseFactory() {
	    return new DbgDbgConsumeResourceResponse();
	  }
}
