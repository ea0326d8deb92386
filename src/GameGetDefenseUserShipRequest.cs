/*
 * Builds the server call to game/GetDefenseUserShip.do with an empty form, so nothing but the
 * request settings goes with it. Create wires RequestFactory and ResponseFactory into the base
 * type's delegate fields. RequestFactory fills in NetworkContext.commonURL and hands off to
 * RequestFactory_Common, which builds the ServerWebRequest, and ResponseFactory supplies the
 * GameGetDefenseUserShipResponse that receives the reply.
 */
using UnityEngine;

/// <summary>
/// 防衛艦船取得部隊リストを取得する
/// </summary>
public class GameGetDefenseUserShipRequest : ServerWebRequestFunctions
{
	private GameGetDefenseUserShipRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetDefenseUserShipRequest Create()
	{
		return new GameGetDefenseUserShipRequest();
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL
	)
	{
		// The base URL is joined by plain concatenation, so it must end with a separator: a base
		// of "api/" gives "api/game/GetDefenseUserShip.do", while "api" would give
		// "apigame/GetDefenseUserShip.do".
		string urlBase = stBaseURL + "game/GetDefenseUserShip.do";

		WWWForm form = new WWWForm();

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameGetDefenseUserShip",
		    funcs
		);

		// Both settings are applied after construction, so every request this class returns
		// carries sessionExist and the SIM server type whatever the caller passed in.
		req.sessionExist = true;
		req.ServerType	 = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs
	)
	{
		return RequestFactory_Common(
		           rspDelegate,
		           rspErrDelegate,
		           errmsgHandler,
		           errmsgHandlerFatal,
		           funcs,
		           NetworkContext.commonURL
		       );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetDefenseUserShipResponse();
	}
}
