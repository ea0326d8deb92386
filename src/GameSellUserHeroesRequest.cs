/*
 * Builds the POST to game/SellUserHeroes.do from an array of hero ids, each sent as its own
 * user_hero_id field. The private constructor stores the array and wires RequestFactory and
 * ResponseFactory into the inherited delegates.
 */
using UnityEngine;

// 艦姫＋乗員売却
public class GameSellUserHeroesRequest : ServerWebRequestFunctions {
	public long[] user_hero_id;

	private GameSellUserHeroesRequest(long[] user_hero_id) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.user_hero_id = user_hero_id;
	}

	public static GameSellUserHeroesRequest Create(long[] user_hero_id) {
		return new GameSellUserHeroesRequest(user_hero_id);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		string baseURL = stBaseURL + "game/SellUserHeroes.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		if (user_hero_id != null && user_hero_id.Length > 0)
		{
			foreach (var s in user_hero_id)
			{
		post.AddField("user_hero_id", s.ToString());
			}
		}

	    // This name matches the __type set by GameSellUserHeroesResponse.
	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GameSellUserHeroes", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	public static ServerWebResponse ResponseFactory() {
	    // Every call gives a response whose two totals start at zero.
	    return new GameSellUserHeroesResponse();
	  }
}
