/*
 * Holds the reply to the DbgDbgUserLandmark request and lets ServerResponseParseHelper fill it,
 * catching any parse exception.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgUserLandmarkResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgUserLandmarkResponse()
    {
        __type = "DbgDbgUserLandmark";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgUserLandmarkResponse(dictionary, this);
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
                // The exception is kept on the response through SetException, and the break ends
                // iteration so no step after the failure runs.
                SetException(exp);
                break;
            }
            yield return ie;
        }
    }
}
