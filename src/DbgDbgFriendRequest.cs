/*
 * Builds a form POST to "dbg/DbgDummyFriend.do" that carries one command string, and supplies the
 * response object that parses its reply. Create stores the command and the constructor binds both
 * factory delegates. RequestFactory later reads the stored command and builds the request on
 * NetworkContext.commonURL.
 */
using UnityEngine;

public class DbgDbgFriendRequest : ServerWebRequestFunctions
{
	public string command;
	/// <summary>
	/// Private, so instances come only from Create. The delegates capture this instance, so
	/// changing command before the request is built changes what is sent.
	/// </summary>
	private DbgDbgFriendRequest(string command) : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.command = command;
	}
	public static DbgDbgFriendRequest Create(string command)
	{
		return new DbgDbgFriendRequest(command);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		// No separator is added between base and path, so stBaseURL must end with "/".
		string url = stBaseURL + "dbg/DbgDummyFriend.do";
		WWWForm form = new WWWForm();
		form.AddField( "command" , command );
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "DbgDbgFriend" , funcs );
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
		return new DbgDbgFriendResponse();
	}
}
