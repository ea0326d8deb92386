/*
 * Builds the POST to game/PutUserHeroes.do with a ship id, a hero id and an is_defense value. Here
 * both ids are held as strings and go into the form untouched, while is_defense is converted from
 * int. The private constructor stores all three and wires RequestFactory and ResponseFactory into
 * the inherited delegates.
 */
using UnityEngine;

// 艦入替
public class GamePutUserHeroesRequest : ServerWebRequestFunctions {
	public string user_ship_id;
	public string user_hero_id;
	public int is_defense;

	private GamePutUserHeroesRequest(string user_ship_id, string user_hero_id, int is_defense) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.user_ship_id = user_ship_id;
		this.user_hero_id = user_hero_id;
		this.is_defense = is_defense;
	}

	public static GamePutUserHeroesRequest Create(string user_ship_id, string user_hero_id, int is_defense) {
		return new GamePutUserHeroesRequest(user_ship_id, user_hero_id, is_defense);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		string baseURL = stBaseURL + "game/PutUserHeroes.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		post.AddField("user_ship_id", user_ship_id);
		post.AddField("user_hero_id", user_hero_id);
		// is_defense is sent as its decimal text, e.g. 1 becomes "1"; the code does not limit it
		// to 0 or 1.
		post.AddField("is_defense", is_defense.ToString());

	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GamePutUserHeroes", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    // commonURL is read at this call, so its value at request time decides the target.
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	public static ServerWebResponse ResponseFactory() {
	    return new GamePutUserHeroesResponse();
	  }
}
