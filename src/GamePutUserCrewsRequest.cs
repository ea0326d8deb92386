/*
 * Builds the POST to game/PutUserCrews.do that sends one hero id and a list of crew ids. Create
 * stores the array reference as given, and RequestFactory later reads it into the form, so the
 * array's contents at that later call are what get sent.
 */
using UnityEngine;

// 乗員入れ替え
public class GamePutUserCrewsRequest : ServerWebRequestFunctions {
	public long user_hero_id;
	public long[] user_crew_id;

	private GamePutUserCrewsRequest(long user_hero_id, long[] user_crew_id) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.user_hero_id = user_hero_id;
		this.user_crew_id = user_crew_id;
	}

	public static GamePutUserCrewsRequest Create(long user_hero_id, long[] user_crew_id) {
		return new GamePutUserCrewsRequest(user_hero_id, user_crew_id);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		string baseURL = stBaseURL + "game/PutUserCrews.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		post.AddField("user_hero_id", user_hero_id.ToString());
		// A null or empty array adds no crew field at all. Otherwise each id is added under the
		// same key, so {5, 9} becomes two user_crew_id fields, 5 then 9, in array order.
		if (user_crew_id != null && user_crew_id.Length > 0)
		{
			foreach (var s in user_crew_id)
			{
		post.AddField("user_crew_id", s.ToString());
			}
		}

	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GamePutUserCrews", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    // The base URL is read at this call, not at Create.
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	public static ServerWebResponse ResponseFactory() {
	    return new GamePutUserCrewsResponse();
	  }
}
