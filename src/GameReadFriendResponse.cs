/*
 * Reply type for the ReadFriend call. It declares no fields, so parsing only runs the helper and
 * records any exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReadFriendResponse : ServerWebResponse
{
    public GameReadFriendResponse() : base()
    {
        __type = "GameReadFriend";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_GameReadFriendResponse(dictionary, this);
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

} // public class GameReadFriendResponse
