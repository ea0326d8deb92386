/*
 * Reply type for the ReleaseFriend call. It declares no fields, so ParseResponse only steps
 * through the helper and stores any exception with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReleaseFriendResponse : ServerWebResponse
{
    public GameReleaseFriendResponse() : base()
    {
        __type = "GameReleaseFriend";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_GameReleaseFriendResponse(dictionary, this);
        while(true)
        {
            try
            {
                if(!ie.MoveNext())
                    break;
            }
            catch(Exception e)
            {
                SetException(e);
                break;
            }

            yield return ie;
        }
    }

} // public class GameReleaseFriendResponse
