/*
 * Holds the reply to the DbgDbgUserCrew request and drives ServerResponseParseHelper's parser,
 * recording any exception on the response.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgUserCrewResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgUserCrewResponse()
    {
        __type = "DbgDbgUserCrew";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgUserCrewResponse(dictionary, this);
        while (true)
        {
            try
            {
                // Exceptions from the helper are caught and stored with SetException, then the
                // loop stops; C# does not allow yield return inside a try that has a catch.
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
