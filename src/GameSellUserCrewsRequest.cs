/*
 * Builds the POST to game/SellUserCrews.do carrying only a list of crew ids. Create stores the
 * array reference, and RequestFactory_Common expands it into repeated form fields when the request
 * is built.
 */
using UnityEngine;

// 乗員売却
public class GameSellUserCrewsRequest : ServerWebRequestFunctions {
	public long[] user_crew_id;

	private GameSellUserCrewsRequest(long[] user_crew_id) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.user_crew_id = user_crew_id;
	}

	public static GameSellUserCrewsRequest Create(long[] user_crew_id) {
		return new GameSellUserCrewsRequest(user_crew_id);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		string baseURL = stBaseURL + "game/SellUserCrews.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		if (user_crew_id != null && user_crew_id.Length > 0)
		{
			foreach (var s in user_crew_id)
			{
		post.AddField("user_crew_id", s.ToString());
			}
		}

	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GameSellUserCrews", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    // The base URL is fetched here; a null commonURL becomes an empty prefix through the
	    // string concatenation.
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	public static ServerWebResponse ResponseFactory() {
	    return new GameSellUserCrewsResponse();
	  }
}
