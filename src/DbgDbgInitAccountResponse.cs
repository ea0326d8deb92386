/*
 * Holds the reply to the DbgDbgInitAccount request and hands field parsing to
 * ServerResponseParseHelper, stepping that helper's enumerator from inside its own.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgInitAccountResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgInitAccountResponse()
    {
        __type = "DbgDbgInitAccount";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgInitAccountResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext is wrapped on its own because C# forbids yield return inside a try
                // block that has a catch; a thrown exception is stored with SetException and ends
                // parsing instead of reaching the caller.
                if (!ie.MoveNext())
                    break;
            }
            catch (System.Exception e)
            {
                System.Exception exp = e;
                SetException(exp);
                break;
            }
            yield return ie;
        }
    }
}
