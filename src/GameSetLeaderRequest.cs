/*
 * Builds the POST to game/SetLeader.do with one hero id. Create keeps the id in a public field,
 * and RequestFactory turns it into a form field at request time, so the value sent is whatever the
 * field holds then.
 */
using UnityEngine;

// 旗艦変更
public class GameSetLeaderRequest : ServerWebRequestFunctions {
	public long user_hero_id;

	private GameSetLeaderRequest(long user_hero_id) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.user_hero_id = user_hero_id;
	}

	public static GameSetLeaderRequest Create(long user_hero_id) {
		return new GameSetLeaderRequest(user_hero_id);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		// The path is appended directly to stBaseURL without a separator.
		string baseURL = stBaseURL + "game/SetLeader.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		post.AddField("user_hero_id", user_hero_id.ToString());

	    // The handlers are passed on unchanged; this class never calls them itself.
	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GameSetLeader", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    // An empty string is prepended, so a null commonURL yields just the relative path.
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	public static ServerWebResponse ResponseFactory() {
	    return new GameSetLeaderResponse();
	  }
}
