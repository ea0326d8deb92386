/*
 * Reply for Login. Numeric fields start at 0, item_reward_list at null and account_id empty, and
 * ParseResponse steps the helper that overwrites them from the dictionary.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameLoginResponse : ServerWebResponse
{
    public int		intro_tutorial;
    public long		ingame_tutorial;
    public int		borrowed_num;
    public int		kiyaku_consent;
    public long		server_time;
    public SvItemData[]		item_reward_list;
    public string		account_id;

    public GameLoginResponse()
    {        intro_tutorial = 0;        ingame_tutorial = 0;        borrowed_num = 0;        kiyaku_consent = 0;        server_time = 0;        item_reward_list = null;        account_id = string.Empty;
        __type = "GameLogin";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameLoginResponse(dictionary, this);
        while (true)
        {
            try
            {
                // A throwing step goes to SetException and ends iteration instead of propagating.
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
