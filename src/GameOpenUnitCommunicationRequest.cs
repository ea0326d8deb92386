/*
 * Builds the POST to game/OpenUnitCommunication.do with a communication id and a hero id, both
 * sent as text. Outside the class, Create is the only way to get an instance, since the
 * constructor is private. The constructor wires RequestFactory and ResponseFactory into the
 * inherited delegates, and RequestFactory then builds the request against
 * NetworkContext.commonURL.
 */
using UnityEngine;

// 通信開始 
public class GameOpenUnitCommunicationRequest : ServerWebRequestFunctions {
	public int unit_commu_id;
	public long user_hero_id;

	private GameOpenUnitCommunicationRequest(int unit_commu_id, long user_hero_id) {
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;

		this.unit_commu_id = unit_commu_id;
		this.user_hero_id = user_hero_id;
	}

	public static GameOpenUnitCommunicationRequest Create(int unit_commu_id, long user_hero_id) {
		return new GameOpenUnitCommunicationRequest(unit_commu_id, user_hero_id);
	}

	
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
		string baseURL = stBaseURL + "game/OpenUnitCommunication.do";
		WWWForm post = new WWWForm();

		// パラメタをパッキングする
		post.AddField("unit_commu_id", unit_commu_id.ToString());
		// A long id keeps all its digits in the form, e.g. 9000000000 is sent as "9000000000".
		post.AddField("user_hero_id", user_hero_id.ToString());

	    ServerWebRequest request = new ServerWebRequest(baseURL, post, rspDelegate, rspErrDelegate,errmsgHandler,errmsgHandlerFatal, "GameOpenUnitCommunication", funcs);
	    request.sessionExist = true;
	    request.ServerType = SERVER_TYPE.SIM;
		return request;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
	    return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, ""+NetworkContext.commonURL);
	}
	  
	/// <summary>
	/// Each call returns a fresh response, so one parse never writes into another response's hero.
	/// </summary>
	public static ServerWebResponse ResponseFactory() {
	    return new GameOpenUnitCommunicationResponse();
	  }
}
