/*
 * Builds the call that notifies the server of a battle recovery, and the response carrying two
 * counters. Create stores the battle id and recovery type and wires the inherited delegates.
 * RequestFactory_Common posts both values as text to game/NotifyBattleRecovery.do on the SIM
 * server with the session. ParseResponse fills the counters through the shared helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameNotifyBattleRecoveryRequest : ServerWebRequestFunctions
{
	public long quest_battle_id;
	/// <summary>
	/// An int code that is sent unchanged; this class applies no range check.
	/// </summary>
	public int recovery_type;
	private  GameNotifyBattleRecoveryRequest(long quest_battle_id, int recovery_type)
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
		// Set after the delegates, so an instance is complete once Create returns.
		this.quest_battle_id = quest_battle_id;
		this.recovery_type = recovery_type;
	}
	public static  GameNotifyBattleRecoveryRequest	Create(long quest_battle_id, int recovery_type)
	{
		return new GameNotifyBattleRecoveryRequest(quest_battle_id, recovery_type);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL+"game/NotifyBattleRecovery.do" ;
		WWWForm form = new WWWForm () ;
		// Both values go out as decimal text; for example, battle id 90210 with recovery type 2 is
		// sent as "90210" and "2".
		form.AddField("quest_battle_id", quest_battle_id.ToString()) ;
		form.AddField("recovery_type", recovery_type.ToString()) ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameNotifyBattleRecovery", funcs);

		// Needs the active session and targets the SIM server type.
		webReq.sessionExist = true ;
		webReq.ServerType = SERVER_TYPE.SIM ;
		return webReq ;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static  ServerWebResponse ResponseFactory()
	{
		return new GameNotifyBattleRecoveryResponse();
	}
}

public class GameNotifyBattleRecoveryResponse : ServerWebResponse
{
	public int continue_num;
	public int recovery_num;
	public GameNotifyBattleRecoveryResponse()
	{
		// Both counters start at 0, so a failed or partial parse leaves 0 rather than a stale
		// value.
		continue_num = 0;
		recovery_num = 0;
	__type = "GameNotifyBattleRecovery";

	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameNotifyBattleRecoveryResponse (dictionary, this);
		for (;;) {
			// Only MoveNext can throw into the catch, since yield return cannot sit inside a try
			// with a catch; the exception is stored with SetException and iteration stops.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
