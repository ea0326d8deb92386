/*
 * Builds the POST to game/ReleaseFriend.do, which carries one user_id. The constructor registers
 * RequestFactory and ResponseFactory with the base class and stores the id. RequestFactory passes
 * NetworkContext.commonURL unchanged to RequestFactory_Common, and the reply is parsed into
 * GameReleaseFriendResponse.
 */
using UnityEngine;

public class GameReleaseFriendRequest : ServerWebRequestFunctions
{
    public int user_id;

    private GameReleaseFriendRequest(int user_id) : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.user_id = user_id;
    }

    public static GameReleaseFriendRequest Create(int user_id)
    {
        return new GameReleaseFriendRequest(user_id);
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        // The path is appended with no separator, so the base URL has to end in a slash.
        string stUrl = stBaseURL + "game/ReleaseFriend.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        // The id goes in as text, so a user_id of 1001 is sent as "1001".
        form.AddField("user_id", user_id.ToString());

        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "GameReleaseFriend", funcs);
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
        return new GameReleaseFriendResponse();
    }
}
