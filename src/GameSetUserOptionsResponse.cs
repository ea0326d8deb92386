/*
 * Reply for SetUserOptions with no fields of its own. The constructor sets __type, and
 * ParseResponse runs the helper step by step.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameSetUserOptionsResponse : ServerWebResponse
{
    public GameSetUserOptionsResponse()
    {        __type = "GameSetUserOptions";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameSetUserOptionsResponse(dictionary, this);
        while (true)
        {
            try
            {
                // An exception thrown by the helper is recorded with SetException and ends the
                // loop quietly.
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
