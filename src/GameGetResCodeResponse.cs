/*
 * Holds the reply to the GetResCode request and passes parsing to ServerResponseParseHelper,
 * stopping at the first exception.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class GameGetResCodeResponse : ServerWebResponse
{
    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public GameGetResCodeResponse()
    {
        __type = "GameGetResCode";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_GameGetResCodeResponse(dictionary, this);
        while (true)
        {
            try
            {
                // MoveNext is wrapped alone because yield return cannot appear inside a try with a
                // catch; a throw is stored with SetException.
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
