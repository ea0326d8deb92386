/*
 * Receives the OpenPvPLog reply, which has no fields of its own. ParseResponse advances the
 * generated helper and hands any exception to SetException.
 */
using System.Collections.Generic;

public class GameOpenPvPLogResponse : ServerWebResponse
{
	public GameOpenPvPLogResponse()
	{
        __type = "GameOpenPvPLog";

	}

    // コレクションのパース関数
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        System.Collections.IEnumerator enSp = ServerResponseParseHelper.ParseClass_GameOpenPvPLogResponse(dictionary, this);
        while ( true )
        {
            try
            {
                if ( !enSp.MoveNext() )
                {
                    break;
                }
            }
            catch ( System.Exception except )
            {
                System.Exception eXception = except;
                SetException( eXception );
                // Ending the loop after recording the exception makes the outer enumerator finish
                // normally.
                break;
            }

            yield return enSp;
        }
    }
}
