/*
 * Holds the reply to the DbgDbgRankingCommand request and lets ServerResponseParseHelper fill it,
 * stopping at the first exception and recording it on this response.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgRankingCommandResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgRankingCommandResponse()
    {
        __type = "DbgDbgRankingCommand";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgRankingCommandResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!ie.MoveNext())
                    break;
            }
            catch (System.Exception e)
            {
                System.Exception exp = e;
                SetException(exp);
                break;
            }
            // Yields the inner enumerator object itself, not its Current, once after each
            // successful step; after a caught exception nothing further is yielded.
            yield return ie;
        }
    }
}
