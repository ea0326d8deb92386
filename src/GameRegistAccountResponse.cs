/*
 * Reply for RegistAccount. account_id starts as an empty string until ParseResponse steps the
 * helper that fills it, and any exception is recorded through SetException.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class GameRegistAccountResponse : ServerWebResponse
{
    public string		account_id;

    public GameRegistAccountResponse()
    {        account_id = string.Empty;
        __type = "GameRegistAccount";
    }
    
    override public IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameRegistAccountResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext is kept alone in the try because yield return cannot appear inside a
                // try that has a catch.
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
