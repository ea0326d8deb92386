/*
 * Receives the OpenMessageInbox reply. It has no fields, so ParseResponse only advances the
 * generated helper and captures any exception with SetException.
 */
using System.Collections.Generic;

public class GameOpenMessageInboxResponse : ServerWebResponse
{
	public GameOpenMessageInboxResponse()
	{
        __type = "GameOpenMessageInbox";

	}

    // コレクションのパース関数
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        System.Collections.IEnumerator enSp = ServerResponseParseHelper.ParseClass_GameOpenMessageInboxResponse(dictionary, this);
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
                break;
            }

            // Yields the helper enumerator itself rather than its Current value, once per
            // successful step.
            yield return enSp;
        }
    }
}
