/*
 * Holds the reply to the DbgDbgUserIngameTutorial request and passes parsing to
 * ServerResponseParseHelper one step at a time.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgUserIngameTutorialResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgUserIngameTutorialResponse()
    {
        __type = "DbgDbgUserIngameTutorial";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgUserIngameTutorialResponse(dictionary, this);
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
            // Yields the helper's enumerator itself after each step it completes; once MoveNext
            // returns false or throws, iteration ends.
            yield return ie;
        }
    }
}
