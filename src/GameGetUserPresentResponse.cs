/*
 * Reply for GetUserPresent. presents starts as null, and ParseResponse steps the helper that may
 * fill it, recording any exception with SetException.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameGetUserPresentResponse : ServerWebResponse
{
    public SvPresent[]		presents;

    public GameGetUserPresentResponse()
    {        presents = null;
        __type = "GameGetUserPresent";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserPresentResponse(dictionary, this);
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
            yield return e;
        }
    }
}
