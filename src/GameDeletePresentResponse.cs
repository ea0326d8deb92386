/*
 * Reply for DeletePresent with no fields of its own. The constructor sets __type, and
 * ParseResponse forwards each step of the matching helper enumerator.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameDeletePresentResponse : ServerWebResponse
{
    public GameDeletePresentResponse()
    {        __type = "GameDeletePresent";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameDeletePresentResponse(dictionary, this);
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
            // Each step yields the helper's enumerator object itself, so the caller keeps stepping
            // until the helper finishes or throws.
            yield return e;
        }
    }
}
