/*
 * Sends a denial for one user_id as a form POST to "game/DenyFriendRequest.do" and supplies
 * GameDenyFriendRequestResponse for the reply. Apart from the path and the request name, it has
 * the same shape as the acceptance request.
 */
using UnityEngine;

public class GameDenyFriendRequestRequest : ServerWebRequestFunctions
{
	public int user_id;
	/// <summary>
	/// Private, so Create is the only way in. The delegates bound here are how the stored user_id
	/// later reaches the form.
	/// </summary>
	private GameDenyFriendRequestRequest(int user_id) : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
	}
	public static GameDenyFriendRequestRequest Create(int user_id)
	{
		return new GameDenyFriendRequestRequest(user_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/DenyFriendRequest.do";
		WWWForm form = new WWWForm();
		// Negative ids are not rejected here, so -5 is sent as "-5".
		form.AddField( "user_id" , user_id.ToString() );
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameDenyFriendRequest" , funcs );
		// These two settings are identical in every request class in this set.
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
		return new GameDenyFriendRequestResponse();
	}
}
