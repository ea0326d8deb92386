/*
 * Builds the treasure box request: Create keeps quest_id, the private constructor binds
 * RequestFactory and ResponseFactory as the base class delegates, and RequestFactory_Common, given
 * the common base URL by RequestFactory, posts the id as a form field to the fixed path on the SIM
 * server with a session required.
 */
using UnityEngine;

public class GameOpenTreasureBoxRequest : ServerWebRequestFunctions
{
	public int quest_id;

	private GameOpenTreasureBoxRequest(int quest_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
	}

	public static GameOpenTreasureBoxRequest Create(int quest_id)
	{
		return new GameOpenTreasureBoxRequest(quest_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/OpenTreasureBox.do";
		WWWForm form = new WWWForm();
		// quest_id is read here, at build time, so its current value is what the server receives,
		// e.g. 305 goes as "305".
		form.AddField("quest_id", quest_id.ToString());
		return new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenTreasureBox", funcs)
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
		return new GameOpenTreasureBoxResponse();
	}
}
