/*
 * Builds the POST to game/ReadFriend.do with a single integer, target. Create and the private
 * constructor store it and register the factories. RequestFactory passes NetworkContext.commonURL
 * unchanged to RequestFactory_Common, and the reply is parsed into GameReadFriendResponse.
 */
using UnityEngine;

public class GameReadFriendRequest : ServerWebRequestFunctions
{
    public int target;

    /// <summary>
    /// The delegates are assigned before target is stored, and both steps finish before Create
    /// returns the object, so neither factory can run on a half-built instance.
    /// </summary>
    private GameReadFriendRequest(int target) : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.target = target;
    }

    public static GameReadFriendRequest Create(int target)
    {
        return new GameReadFriendRequest(target);
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string stUrl = stBaseURL + "game/ReadFriend.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        // target is sent as its ToString() text, so 42 becomes "42".
        form.AddField("target", target.ToString());

        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "GameReadFriend", funcs);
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
        return new GameReadFriendResponse();
    }
}
