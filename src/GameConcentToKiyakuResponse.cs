/*
 * Reply for ConcentToKiyaku with no fields of its own. The constructor sets __type, and
 * ParseResponse runs the matching helper enumerator one step at a time.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameConcentToKiyakuResponse : ServerWebResponse
{
    public GameConcentToKiyakuResponse()
    {        __type = "GameConcentToKiyaku";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameConcentToKiyakuResponse(dictionary, this);
        while (true)
        {
            try
            {
                // An exception thrown while stepping goes to SetException and stops the loop
                // instead of escaping to the caller.
                if (!e.MoveNext()) break;
            }
            catch (Exception ohmy)
            {
                Exception ex = ohmy;
                this.SetException(ex);
                break;
            }
            yield return e;
        }
    }
}
