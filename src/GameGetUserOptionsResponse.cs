/*
 * Reply for GetUserOptions. option starts as a new SvOptionData, and ParseResponse runs the
 * matching helper, stopping with SetException if a step throws.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameGetUserOptionsResponse : ServerWebResponse
{
    public SvOptionData		option;

    public GameGetUserOptionsResponse()
    {        option = new SvOptionData();
        __type = "GameGetUserOptions";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserOptionsResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext is the only call inside the try, because C# does not allow yield return
                // in a try that has a catch.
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
