/*
 * Sends a mission_id and campaign_id pair to "game/ReceiveUserDailyMissionItem.do" and supplies
 * GameReceiveUserDailyMissionItemResponse for the reply. Create stores both ids in argument order,
 * and RequestFactory formats them into two form fields when it runs.
 */
using UnityEngine;

public class GameReceiveUserDailyMissionItemRequest : ServerWebRequestFunctions
{
	public int mission_id;
	public int campaign_id;
	/// <summary>
	/// Argument order matters: both are ints, so a swapped pair compiles and is sent under the
	/// wrong field names.
	/// </summary>
	private GameReceiveUserDailyMissionItemRequest(int mission_id, int campaign_id) : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.mission_id = mission_id;
		this.campaign_id = campaign_id;
	}
	public static GameReceiveUserDailyMissionItemRequest Create(int mission_id, int campaign_id)
	{
		return new GameReceiveUserDailyMissionItemRequest(mission_id, campaign_id);
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/ReceiveUserDailyMissionItem.do";
		WWWForm form = new WWWForm();
		// mission_id 3 and campaign_id 12 give the fields mission_id=3 and campaign_id=12.
		form.AddField( "mission_id" , mission_id.ToString() );
		form.AddField( "campaign_id" , campaign_id.ToString() );
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameReceiveUserDailyMissionItem" , funcs );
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
	/// <summary>
	/// Static, so the response object is created without reference to the ids that were sent.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameReceiveUserDailyMissionItemResponse();
	}
}
