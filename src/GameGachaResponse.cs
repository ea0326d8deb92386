/*
 * Holds the reply of the Gacha call. packs starts null, both counts start at 0 and
 * lineup_explanation starts empty until ServerResponseParseHelper fills them during ParseResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGachaResponse : ServerWebResponse
{
    public SvGachaPack[] packs;
    public int cp_num;
    public int ticket_num;
    public string lineup_explanation;

    public GameGachaResponse() : base()
    {
        // packs stays null if the parser never sets it, so readers should check it before
        // iterating.
        packs = null;
        cp_num = 0;
        ticket_num = 0;
        lineup_explanation = string.Empty;
        __type = "GameGacha";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGachaResponse(dictionary, this);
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

} // public class GameGachaResponse
