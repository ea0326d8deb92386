/*
 * Holds the reply to the DbgDbgUserItem request and runs ServerResponseParseHelper's parser,
 * stopping at the first exception and storing it.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgUserItemResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgUserItemResponse()
    {
        __type = "DbgDbgUserItem";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgUserItemResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext is isolated in its own try because yield return is not allowed inside a
                // try with a catch clause.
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
