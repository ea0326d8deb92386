/*
 * Holds the reply fields of the CompleteIapPurchaseApple call, which start at 0 or empty.
 * ParseResponse fills them by stepping through the matching ServerResponseParseHelper routine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AppleCompleteIapPurchaseAppleResponse : ServerWebResponse
{
    public int cp;
    public int cp_destination;
    public string msg;
    public int stat;

    public AppleCompleteIapPurchaseAppleResponse() : base()
    {
        cp = 0;
        cp_destination = 0;
        msg = string.Empty;
        stat = 0;
        __type = "AppleCompleteIapPurchaseApple";
    }

    /// <summary>
    /// MoveNext sits inside the try and the yield sits outside it, because C# forbids yield return
    /// inside a try that has a catch. A throw is stored with SetException and ends the loop. Each
    /// step yields the inner enumerator itself, not its Current.
    /// </summary>
    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_AppleCompleteIapPurchaseAppleResponse(dictionary, this);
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

} // public class AppleCompleteIapPurchaseAppleResponse
