/*
 * Builds the POST to game/SearchFriend.do from one integer, friend_code. Create and the private
 * constructor store it and register the factories. RequestFactory passes NetworkContext.commonURL
 * unchanged to RequestFactory_Common, and the reply is parsed into GameSearchFriendResponse.
 */
using UnityEngine;

// フレンド検索
public class GameSearchFriendRequest : ServerWebRequestFunctions
{
    public int friend_code;

    /// <summary>
    /// Wires RequestFactory and ResponseFactory into the base delegates, then keeps friend_code for
    /// the form.
    /// </summary>
    private GameSearchFriendRequest(int friend_code) : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.friend_code = friend_code;
    }

    public static GameSearchFriendRequest Create(int friend_code)
    {
        return new GameSearchFriendRequest(friend_code);
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string stUrl = stBaseURL + "game/SearchFriend.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        // Because friend_code is an int, it is sent as plain decimal text with no leading zeros. A
        // code written as 0042 is the value 42 and goes out as "42".
        form.AddField("friend_code", friend_code.ToString());

        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "GameSearchFriend", funcs);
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
        return new GameSearchFriendResponse();
    }
}
