/*
 * Holds the reply of the SearchFriend call in a single friend field. ParseResponse fills it by
 * running ServerResponseParseHelper step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameSearchFriendResponse : ServerWebResponse
{
    public SvFriendProfileData friend;

    public GameSearchFriendResponse() : base()
    {
        // friend starts as an empty object rather than null, so it can be read without a null
        // check unless the parser replaces it.
        friend = new SvFriendProfileData();
        __type = "GameSearchFriend";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_GameSearchFriendResponse(dictionary, this);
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
} // public class GameSearchFriendResponse
