/*
 * Reply type for the RequestFriend call. It declares no fields, so ParseResponse only steps
 * through the helper and stores any exception with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameRequestFriendResponse : ServerWebResponse
{
    public GameRequestFriendResponse() : base()
    {
        __type = "GameRequestFriend";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_GameRequestFriendResponse(dictionary, this);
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

} // public class GameRequestFriendResponse
