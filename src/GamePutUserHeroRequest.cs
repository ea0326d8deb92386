/*
 * Builds the POST to game/PutUserHero.do that pairs a ship id with a hero id. The private
 * constructor wires RequestFactory and ResponseFactory into the inherited delegates.
 * RequestFactory supplies NetworkContext.commonURL as the base, and RequestFactory_Common appends
 * the path and packs the two ids into the form.
 */
using UnityEngine;

// 艦入替
public class GamePutUserHeroRequest : ServerWebRequestFunctions {
	public long user_ship_id;
	public long user_hero_id;

	private GamePutUserHeroRequest(long user_ship_id, long user_hero_id) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.user_ship_id = user_ship_id;
		this.user_hero_id = user_hero_id;
	}

	public static GamePutUserHeroRequest Create(long user_ship_id, long user_hero_id) {
		return new GamePutUserHeroRequest(user_ship_id, user_hero_id);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		// Any base can be passed here; RequestFactory always passes commonURL.
		string baseURL = stBaseURL + "game/PutUserHero.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		post.AddField("user_ship_id", user_ship_id.ToString());
		post.AddField("user_hero_id", user_hero_id.ToString());

	    // The request's name matches the __type set by GamePutUserHeroResponse.
	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GamePutUserHero", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	/// <summary>
	/// Static, so it can serve as the response factory without reading any field of this request.
	/// </summary>
	public static ServerWebResponse ResponseFactory() {
	    return new GamePutUserHeroResponse();
	  }
}
