/*
 * Builds the POST to game/RequestFriend.do with a single user_id, using the same Create, delegate
 * and RequestFactory_Common steps as the other requests. RequestFactory uses
 * NetworkContext.commonURL without changing its scheme, and the reply is parsed into
 * GameRequestFriendResponse.
 */
using UnityEngine;

// フレンド申請
public class GameRequestFriendRequest : ServerWebRequestFunctions
{
    public int user_id;

    /// <summary>
    /// The constructor is reachable only through Create. It sets both factory delegates and then
    /// stores user_id for RequestFactory_Common to read.
    /// </summary>
    private GameRequestFriendRequest(int user_id) : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.user_id = user_id;
    }

    public static GameRequestFriendRequest Create(int user_id)
    {
        return new GameRequestFriendRequest(user_id);
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string stUrl = stBaseURL + "game/RequestFriend.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        // The integer is sent as text, so 7 becomes "7". No other field is added to this form.
        form.AddField("user_id", user_id.ToString());

        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "GameRequestFriend", funcs);
        request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
        return request;
    }

    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs)
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new GameRequestFriendResponse();
    }
}
