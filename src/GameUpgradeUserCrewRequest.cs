/*
 * Builds the POST to game/UpgradeUserCrew.do for one crew id. The private constructor keeps the id
 * and wires the two factories into the inherited delegates. RequestFactory reads
 * NetworkContext.commonURL at call time, and RequestFactory_Common packs the id and then sets
 * sessionExist and ServerType on the new request.
 */
using UnityEngine;

// 乗員強化
public class GameUpgradeUserCrewRequest : ServerWebRequestFunctions {
	public long user_crew_id;

	private GameUpgradeUserCrewRequest(long user_crew_id) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.user_crew_id = user_crew_id;
	}

	public static GameUpgradeUserCrewRequest Create(long user_crew_id) {
		return new GameUpgradeUserCrewRequest(user_crew_id);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		string baseURL = stBaseURL + "game/UpgradeUserCrew.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		post.AddField("user_crew_id", user_crew_id.ToString());

	    // This name matches the __type that GameUpgradeUserCrewResponse sets.
	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GameUpgradeUserCrew", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	public static ServerWebResponse ResponseFactory() {
	    // Returns a response whose crew field already holds an empty SvUserCrewData.
	    return new GameUpgradeUserCrewResponse();
	  }
}
