/*
 * Holds the reply fields of the CompleteIapPurchaseGoogle call, which start at 0 or empty.
 * ParseResponse fills them by stepping through the matching ServerResponseParseHelper routine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GoogleCompleteIapPurchaseGoogleResponse : ServerWebResponse
{
    public int cp;
    public int cp_destination;
    public string msg;
    public int stat;

    public GoogleCompleteIapPurchaseGoogleResponse() : base()
    {
        cp = 0;
        cp_destination = 0;
        msg = string.Empty;
        stat = 0;
        __type = "GoogleCompleteIapPurchaseGoogle";
    }

    /// <summary>
    /// MoveNext is wrapped in try while the yield stays outside it, because C# allows no yield
    /// return inside a try that has a catch. A throw is kept through SetException and ends the
    /// loop. Each step yields the inner enumerator itself.
    /// </summary>
    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_GoogleCompleteIapPurchaseGoogleResponse(dictionary, this);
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

} // public class GoogleCompleteIapPurchaseGoogleResponse
