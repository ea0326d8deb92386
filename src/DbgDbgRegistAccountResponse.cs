/*
 * Holds the reply to DbgDbgRegistAccount. account_id starts empty, __type matches the name the
 * request passes, and ParseResponse steps the helper's enumerator to fill the fields.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class DbgDbgRegistAccountResponse : ServerWebResponse
{
    public string		account_id;

    public DbgDbgRegistAccountResponse()
    {        account_id = string.Empty;
        __type = "DbgDbgRegistAccount";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_DbgDbgRegistAccountResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext sits alone in the try because C# forbids yield return inside a try that
                // has a catch. An exception is handed to SetException and ends the loop.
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
