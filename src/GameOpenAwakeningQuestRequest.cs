/*
 * Builds the request that opens an awakening quest for one hero: Create stores hero_id, the
 * private constructor also wires both factory delegates, and RequestFactory_Common, called with
 * the common base URL, sends that id as a form field to the fixed path on the SIM server with a
 * session.
 */
using UnityEngine;

public class GameOpenAwakeningQuestRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Read when the request is built, not when Create runs, so a change made before building is
	/// what gets sent.
	/// </summary>
	public int hero_id;

	private GameOpenAwakeningQuestRequest(int hero_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.hero_id = hero_id;
	}

	public static GameOpenAwakeningQuestRequest Create(int hero_id)
	{
		return new GameOpenAwakeningQuestRequest(hero_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/OpenAwakeningQuest.do";
		WWWForm form = new WWWForm();
		// Sent as decimal text, e.g. 12 becomes "12".
		form.AddField("hero_id", hero_id.ToString());
		return new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenAwakeningQuest", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameOpenAwakeningQuestResponse();
	}
}
