/*
 * Reply for GetLoginBonus. received_bonus starts as a new SvLoginBonus and bonus_calendar starts
 * as null, and ParseResponse steps the helper that fills them.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameGetLoginBonusResponse : ServerWebResponse
{
    public SvLoginBonus		received_bonus;
    public SvLoginBonus[]		bonus_calendar;

    public GameGetLoginBonusResponse()
    {        received_bonus = new SvLoginBonus();        bonus_calendar = null;
        __type = "GameGetLoginBonus";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetLoginBonusResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!e.MoveNext()) break;
            }
            catch (Exception ohmy)
            {
                Exception ex = ohmy;
                // An exception from the helper is kept with SetException, and parsing stops.
                this.SetException(ex);
                break;
            }
            yield return e;
        }
    }
}
