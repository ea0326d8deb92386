/*
 * Holds the reply to the GetDatetime request, including a datetime string, and drives
 * ServerResponseParseHelper's parser, recording any exception.
 */
using System.Collections.Generic;

/// <summary>
/// レスポンス通信結果.
/// </summary>
public class GameGetDatetimeResponse : ServerWebResponse
{

    public string datetime;

    /// <summary>
    /// 通信レスポンス.
    /// </summary>
    public GameGetDatetimeResponse()
    {
        // Starts as an empty string so the field is not null before anything assigns it.
        datetime = string.Empty;
        __type = "GameGetDatetime";
    }

    /// <summary>
    /// レスポンス解析.
    /// </summary>
    /// <param name="dictionary">Json辞書.</param>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        var ie = ServerResponseParseHelper.ParseClass_GameGetDatetimeResponse(dictionary, this);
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
            // Yields the helper's enumerator after each successful step; iteration stops on
            // completion or at the first exception.
            yield return ie;
        }
    }
}
