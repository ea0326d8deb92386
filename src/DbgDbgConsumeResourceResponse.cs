/*
 * Receives the reply to the resource call. param starts as an empty SvUserParam, so it is non-null
 * from construction, and ParseResponse advances the shared helper one step per yield, storing any
 * exception with SetException and then stopping.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class DbgDbgConsumeResourceResponse : ServerWebResponse {
	public SvUserParam param;

	public DbgDbgConsumeResourceResponse() {
		param = new SvUserParam();
		__type = "DbgDbgConsumeResource";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_DbgDbgConsumeResourceResponse(dictionary, this);
		while(true){
			try {
				if(!wfs.MoveNext())
					break;
			}
			catch(Exception e) {
				SetException(e);
				break;
			}
			yield return wfs;
		}
	}
}
