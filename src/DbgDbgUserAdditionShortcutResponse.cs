/*
 * Holds the reply to the DbgDbgUserAdditionShortcut request; parsing is done by
 * ServerResponseParseHelper while this class drives it step by step.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class DbgDbgUserAdditionShortcutResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public DbgDbgUserAdditionShortcutResponse()
    {
        // The tag is the same string the request class passes to ServerWebRequest as its name.
        __type = "DbgDbgUserAdditionShortcut";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_DbgDbgUserAdditionShortcutResponse(dictionary, this);
        while (true)
        {
            try
            {
                // An exception from the helper is caught here, stored with SetException, and ends
                // parsing, because yield return cannot sit inside a try with a catch.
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
