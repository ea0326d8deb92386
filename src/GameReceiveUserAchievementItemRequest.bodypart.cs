/*
 * Builds the request for game/ReceiveUserAchievementItem.do with one achievement_id field and
 * pairs it with a GameReceiveUserAchievementItemResponse. Create calls the private constructor,
 * which stores the id and registers RequestFactory and ResponseFactory as delegates. When invoked,
 * RequestFactory passes NetworkContext.commonURL to RequestFactory_Common.
 */
using UnityEngine;

public class GameReceiveUserAchievementItemRequest : ServerWebRequestFunctions
{
	public int achievement_id;
	private GameReceiveUserAchievementItemRequest(int achievement_id)
	{
		// The delegates capture this instance, so the form is built from achievement_id as it
		// stands when RequestFactory runs.
		this.ReqFactoryDelegate = RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
		this.achievement_id = achievement_id;
	}
	public static GameReceiveUserAchievementItemRequest Create(int achievement_id)
	{
		return new GameReceiveUserAchievementItemRequest(achievement_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "game/ReceiveUserAchievementItem.do";
		WWWForm form = new WWWForm();
		// Sent as decimal text: id 105 becomes "105".
		form.AddField("achievement_id", this.achievement_id.ToString());
		ServerWebRequest ret = new ServerWebRequest(stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReceiveUserAchievementItem", funcs);
		ret.sessionExist = true;
		ret.ServerType = SERVER_TYPE.SIM;
		return ret;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReceiveUserAchievementItemResponse();
	}

}
