/*
 * Builds the call to game/SetDefenseFormation.do from a user ship id, a user hero id and a
 * sortie_index, all kept as strings. The private constructor stores the three values and registers
 * RequestFactory and ResponseFactory with the base type, so callers go through Create.
 * RequestFactory fills in NetworkContext.commonURL and hands off to RequestFactory_Common, which
 * copies the fields into a form and returns the ServerWebRequest. GameSetUserFormationRequest
 * sends the same three fields plus is_defense to a different endpoint.
 */
using UnityEngine;

/// <summary>
/// 防衛艦船取得部隊リストを変更する
/// </summary>
public class GameSetDefenseFormationRequest : ServerWebRequestFunctions
{
	//must be public
	public string	user_ship_id;
	public string	user_hero_id;
	public string	sortie_index;

	private GameSetDefenseFormationRequest(
		string	user_ship_id,
		string	user_hero_id,
		string	sortie_index)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id	= user_ship_id;
		this.user_hero_id	= user_hero_id;
		this.sortie_index	= sortie_index;
	}

	public static GameSetDefenseFormationRequest Create(
		string	user_ship_id,
		string	user_hero_id,
		string	sortie_index)
	{
		return new GameSetDefenseFormationRequest(
		           user_ship_id,
		           user_hero_id,
		           sortie_index
		       );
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
		string urlBase = stBaseURL + "game/SetDefenseFormation.do";

		WWWForm form = new WWWForm();

		// The three strings are added without conversion, so a sortie_index of "0" is sent as "0".
		// Emptiness and format are not checked here.
		form.AddField("user_ship_id", user_ship_id);
		form.AddField("user_hero_id", user_hero_id);
		form.AddField("sortie_index", sortie_index);

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameSetDefenseFormation",
		    funcs
		);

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
		return new GameSetDefenseFormationResponse();
	}
}
