/*
 * Requests PvP ranking from "game/GetUserPvPRanking.do" with top_num as a form field, and supplies
 * GameGetUserPvPRankingResponse for the reply. Create stores top_num, and RequestFactory formats
 * it when the request is built.
 */
using UnityEngine;

public class GameGetUserPvPRankingRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// No range check is done, so 0 or a negative count is sent as given.
	/// </summary>
	public int top_num;
	private GameGetUserPvPRankingRequest(int top_num) : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.top_num = top_num;
	}
	public static GameGetUserPvPRankingRequest Create(int top_num)
	{
		return new GameGetUserPvPRankingRequest(top_num);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/GetUserPvPRanking.do";
		WWWForm form = new WWWForm();
		// top_num 10 is sent as the field top_num=10.
		form.AddField( "top_num" , top_num.ToString() );
		// "GameGetUserPvPRanking" names the request and matches the class name without its Request
		// suffix.
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameGetUserPvPRanking" , funcs );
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
		// The base URL is fixed to NetworkContext.commonURL here; call RequestFactory_Common
		// directly to use another base.
		return RequestFactory_Common( rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs, NetworkContext.commonURL );
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserPvPRankingResponse();
	}
}
