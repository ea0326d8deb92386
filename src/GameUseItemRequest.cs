/*
 * Sends an item use, named by a category and an id, as a form POST to "game/UseItem.do", and
 * supplies GameUseItemResponse for the reply. Create stores the pair, and RequestFactory formats
 * both into the form and builds the request on NetworkContext.commonURL.
 */
using UnityEngine;

public class GameUseItemRequest : ServerWebRequestFunctions
{
	public int category;
	public int id;
	/// <summary>
	/// Both parameters are int, so swapping category and id compiles and sends each value under the
	/// other's field name.
	/// </summary>
	private GameUseItemRequest(int category, int id) : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.category = category;
		this.id = id;
	}
	public static GameUseItemRequest Create(int category, int id)
	{
		return new GameUseItemRequest(category, id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/UseItem.do";
		WWWForm form = new WWWForm();
		// category 2 and id 105 give the fields category=2 and id=105.
		form.AddField( "category" , category.ToString() );
		form.AddField( "id" , id.ToString() );
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameUseItem" , funcs );
		// The session flag and SIM server type match every other request in this set.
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
		return new GameUseItemResponse();
	}
}
