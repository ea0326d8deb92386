/*
 * Builds the POST to game/TakeUserHero.do that sends a ship id. Create and the private constructor
 * store it and connect RequestFactory and ResponseFactory to the inherited delegates.
 * RequestFactory builds the request against NetworkContext.commonURL when it is called.
 */
using UnityEngine;

// 艦取得
public class GameTakeUserHeroRequest : ServerWebRequestFunctions {
	public long user_ship_id;

	private GameTakeUserHeroRequest(long user_ship_id) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.user_ship_id = user_ship_id;
	}

	public static GameTakeUserHeroRequest Create(long user_ship_id) {
		return new GameTakeUserHeroRequest(user_ship_id);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		// Since no slash is added, a base of "root" would give "rootgame/TakeUserHero.do".
		string baseURL = stBaseURL + "game/TakeUserHero.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		post.AddField("user_ship_id", user_ship_id.ToString());

	    // The name passed here equals the __type of GameTakeUserHeroResponse.
	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GameTakeUserHero", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	public static ServerWebResponse ResponseFactory() {
	    // Returns a fresh response on each call, with no data fields to fill.
	    return new GameTakeUserHeroResponse();
	  }
}
