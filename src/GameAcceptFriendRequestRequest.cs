/*
 * Sends the acceptance for one user_id as a form POST to "game/AcceptFriendRequest.do" and
 * supplies GameAcceptFriendRequestResponse to parse the reply. Create captures the id, which is
 * only formatted into the form when RequestFactory runs against NetworkContext.commonURL.
 */
using UnityEngine;

public class GameAcceptFriendRequestRequest : ServerWebRequestFunctions
{
	public int user_id;
	private GameAcceptFriendRequestRequest(int user_id) : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
	}
	public static GameAcceptFriendRequestRequest Create(int user_id)
	{
		return new GameAcceptFriendRequestRequest(user_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/AcceptFriendRequest.do";
		WWWForm form = new WWWForm();
		// The int is sent as its decimal text, so user_id 42 becomes the field user_id=42.
		form.AddField( "user_id" , user_id.ToString() );
		// "GameAcceptFriendRequest" is the same string the matching response sets as its __type.
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameAcceptFriendRequest" , funcs );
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
		// RequestFactory_Common takes the base URL as a parameter, and this overload fixes it to
		// NetworkContext.commonURL.
		return RequestFactory_Common( rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs, NetworkContext.commonURL );
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameAcceptFriendRequestResponse();
	}
}
