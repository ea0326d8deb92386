/*
 * Holds the reply to the DbgDbgUserRanking request and drives ServerResponseParseHelper's parser,
 * storing any exception on this response.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgUserRankingResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgUserRankingResponse()
    {
        __type = "DbgDbgUserRanking";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgUserRankingResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext runs in its own try because C# rejects yield return inside a try with a
                // catch; a throw sets the exception and ends the loop.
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
