/*
 * Holds the reply of the StartIapPurchaseApple call. need_parental_confirm starts at 0 and both
 * ids start empty until ServerResponseParseHelper fills them through ParseResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AppleStartIapPurchaseAppleResponse : ServerWebResponse
{
    public int need_parental_confirm;
    public string item_id;
    public string uniq_id;

    public AppleStartIapPurchaseAppleResponse() : base()
    {
        need_parental_confirm = 0;
        item_id = string.Empty;
        uniq_id = string.Empty;
        __type = "AppleStartIapPurchaseApple";
    }

    /// <summary>
    /// Advances the helper one step per yield. A throw from MoveNext is recorded with SetException
    /// and stops the parse instead of escaping to the caller.
    /// </summary>
    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_AppleStartIapPurchaseAppleResponse(dictionary, this);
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

} // public class AppleStartIapPurchaseAppleResponse
