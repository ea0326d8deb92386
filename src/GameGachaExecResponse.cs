/*
 * Holds the reply of the GachaExec call. The four integer counters start at 0 and the three arrays
 * start null, and ServerResponseParseHelper fills them through ParseResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGachaExecResponse : ServerWebResponse
{
    public int cp_num;
    public int ticket_num;
    public int is_present_box;
    public int got_bonus;
    public SvItemData[] items;
    public SvUserHeroData[] heroes;
    public SvGachaPack[] packs;

    public GameGachaExecResponse() : base()
    {
        cp_num = 0;
        ticket_num = 0;
        is_present_box = 0;
        got_bonus = 0;
        // The arrays stay null unless the parser assigns them, so code that reads items, heroes or
        // packs must allow for null.
        items = null;
        heroes = null;
        packs = null;
        __type = "GameGachaExec";
    }

    /// <summary>
    /// A throw from the helper is caught around MoveNext and stored with SetException. This ends
    /// the loop, and any fields set before the throw keep their values.
    /// </summary>
    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGachaExecResponse(dictionary, this);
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

} // public class GameGachaExecResponse
