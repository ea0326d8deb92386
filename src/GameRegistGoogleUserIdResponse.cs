/*
 * Reply for RegistGoogleUserId with no fields of its own. The constructor sets __type, and
 * ParseResponse steps the matching helper, passing any exception to SetException.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameRegistGoogleUserIdResponse : ServerWebResponse
{
    public GameRegistGoogleUserIdResponse()
    {        __type = "GameRegistGoogleUserId";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameRegistGoogleUserIdResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!e.MoveNext()) break;
            }
            catch (Exception ohmy)
            {
                Exception ex = ohmy;
                this.SetException(ex);
                break;
            }
            // Each step yields the helper's enumerator itself, so the caller drives parsing one
            // step at a time.
            yield return e;
        }
    }
}
