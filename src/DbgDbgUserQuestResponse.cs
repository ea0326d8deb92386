/*
 * Holds the reply to the DbgDbgUserQuest request and steps ServerResponseParseHelper's enumerator,
 * recording any exception on this response.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgUserQuestResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgUserQuestResponse()
    {
        __type = "DbgDbgUserQuest";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgUserQuestResponse(dictionary, this);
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
            // The inner enumerator itself is yielded after each successful step, not the value it
            // produced.
            yield return ie;
        }
    }
}
