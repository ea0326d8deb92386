/*
 * Builds the call to game/SetUserFormation.do from a user ship id, a user hero id, a sortie_index
 * and an is_defense flag. Create goes through the private constructor, which stores the four
 * values and registers RequestFactory and ResponseFactory with the base type. RequestFactory
 * supplies NetworkContext.commonURL to RequestFactory_Common, which fills the form and builds the
 * ServerWebRequest. The three string fields go out unchanged, and is_defense is the only one
 * converted.
 */
using UnityEngine;

/// <summary>
/// 出撃艦船部隊を設定する
/// </summary>
public class GameSetUserFormationRequest : ServerWebRequestFunctions
{
	//must be public
	public string	user_ship_id;
	public string	user_hero_id;
	public string	sortie_index;
	public int	is_defense;

	private GameSetUserFormationRequest(
		string	user_ship_id,
		string	user_hero_id,
		string	sortie_index,
		int		is_defense)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id	= user_ship_id;
		this.user_hero_id	= user_hero_id;
		this.sortie_index	= sortie_index;
		this.is_defense		= is_defense;
	}

	public static GameSetUserFormationRequest Create(
		string	user_ship_id,
		string	user_hero_id,
		string	sortie_index,
		int		is_defense)
	{
		return new GameSetUserFormationRequest(
		           user_ship_id,
		           user_hero_id,
		           sortie_index,
		           is_defense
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
		string urlBase = stBaseURL + "game/SetUserFormation.do";

		WWWForm form = new WWWForm();

		form.AddField("user_ship_id", user_ship_id);
		form.AddField("user_hero_id", user_hero_id);
		form.AddField("sortie_index", sortie_index);
		// is_defense is an int, not a bool, so it is sent as decimal text: 1 becomes "1" and 0
		// becomes "0". Any other value is passed through as well, since nothing here limits it to
		// those two.
		form.AddField("is_defense", is_defense.ToString());

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameSetUserFormation",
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
		return new GameSetUserFormationResponse();
	}
}
