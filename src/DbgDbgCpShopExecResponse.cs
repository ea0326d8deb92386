/*
 * Reply type for the DbgDbgCpShopExec call. It declares no fields of its own, so ParseResponse
 * only runs the helper step by step and records with SetException any exception the helper throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgCpShopExecResponse : ServerWebResponse
{
    public DbgDbgCpShopExecResponse() : base()
    {
        __type = "DbgDbgCpShopExec";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_DbgDbgCpShopExecResponse(dictionary, this);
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

} // public class DbgDbgCpShopExecResponse
