/*
 * Reply for RegistFbUserId with no fields of its own. The constructor sets __type, and
 * ParseResponse forwards the helper's steps until it ends or throws.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameRegistFbUserIdResponse : ServerWebResponse
{
    public GameRegistFbUserIdResponse()
    {        __type = "GameRegistFbUserId";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameRegistFbUserIdResponse(dictionary, this);
        while (true)
        {
            try
            {
                // If a step throws, the exception is stored through SetException and the loop
                // breaks.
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
