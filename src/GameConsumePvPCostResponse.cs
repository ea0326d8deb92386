/*
 * Holds the ConsumePvPCost reply, which declares no fields of its own. ParseResponse just drives
 * the generated helper and turns any exception it throws into recorded state via SetException.
 */
using System.Collections.Generic;

public class GameConsumePvPCostResponse : ServerWebResponse
{
	public GameConsumePvPCostResponse()
	{
        __type = "GameConsumePvPCost";

	}

    // コレクションのパース関数
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        System.Collections.IEnumerator enSp = ServerResponseParseHelper.ParseClass_GameConsumePvPCostResponse(dictionary, this);
        while ( true )
        {
            try
            {
                // MoveNext sits alone in the try because C# does not allow yield return inside a
                // try block that has a catch clause.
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

            yield return enSp;
        }
    }
}
