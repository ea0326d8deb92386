/*
 * Sends a user name as a form POST to "game/InputUserName.do" and supplies
 * GameInputUserNameResponse for the reply. Create stores the name, which is copied into the form
 * only when RequestFactory builds the request on NetworkContext.commonURL.
 */
using UnityEngine;

public class GameInputUserNameRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Taken as given, with no length or content check before sending.
	/// </summary>
	public string name;
	private GameInputUserNameRequest(string name) : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.name = name;
	}
	public static GameInputUserNameRequest Create(string name)
	{
		return new GameInputUserNameRequest(name);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/InputUserName.do";
		WWWForm form = new WWWForm();
		// Unlike the numeric fields elsewhere, this value needs no ToString and is added as given.
		form.AddField( "name" , name );
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameInputUserName" , funcs );
		// Uses the same session flag and SIM server type as the other requests.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate , 
		ServerResponseDelegate rspErrDelegate	, 
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler, 
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , 
		ServerWebRequestFunctions funcs )
	{
		return RequestFactory_Common( rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs, NetworkContext.commonURL );
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameInputUserNameResponse();
	}
}
