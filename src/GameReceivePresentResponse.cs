/*
 * Holds the ReceivePresent reply, a presents array and an is_delete value, filled by the generated
 * helper that ParseResponse advances.
 */
using System.Collections.Generic;

public class GameReceivePresentResponse : ServerWebResponse
{
	public SvPresent[] presents;
 	public int is_delete;

	public GameReceivePresentResponse()
	{
		// presents starts null and is_delete starts at 0, so readers must null-check the array.
		presents = null;
		is_delete = 0;

        __type = "GameReceivePresent";

	}

    // コレクションのパース関数
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        System.Collections.IEnumerator enSp = ServerResponseParseHelper.ParseClass_GameReceivePresentResponse(dictionary, this);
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
                // A helper exception is kept via SetException and the loop stops.
                System.Exception eXception = except;
                SetException( eXception );
                break;
            }

            yield return enSp;
        }
    }
}
