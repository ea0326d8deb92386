/*
 * Requests user data for one user_id from "game/GetUserDataOthers.do" and supplies
 * GameGetUserDataOthersResponse for the reply. Create stores the id, and RequestFactory formats it
 * into the form and builds the request on NetworkContext.commonURL.
 */
using UnityEngine;

public class GameGetUserDataOthersRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Public, and read only when the request is built, so setting it after Create still changes
	/// what is sent.
	/// </summary>
	public int user_id;
	private GameGetUserDataOthersRequest(int user_id) : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
	}
	public static GameGetUserDataOthersRequest Create(int user_id)
	{
		return new GameGetUserDataOthersRequest(user_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/GetUserDataOthers.do";
		WWWForm form = new WWWForm();
		// Sent as decimal text, so user_id 1007 becomes "1007".
		form.AddField( "user_id" , user_id.ToString() );
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameGetUserDataOthers" , funcs );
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
		// Uses the same builder with the base fixed to NetworkContext.commonURL.
		return RequestFactory_Common( rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs, NetworkContext.commonURL );
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserDataOthersResponse();
	}
}
