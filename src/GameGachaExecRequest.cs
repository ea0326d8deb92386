/*
 * Builds the POST to game/GachaExec.do from gacha_id and c, and sends both as text form fields.
 * Create and the private constructor store the two values and register the factories.
 * RequestFactory hands NetworkContext.commonURL unchanged to RequestFactory_Common, and replies
 * are parsed into GameGachaExecResponse.
 */
using UnityEngine;

public class GameGachaExecRequest : ServerWebRequestFunctions
{
    public int gacha_id;
    public int c;

    /// <summary>
    /// This constructor is reached only through Create. It wires RequestFactory and ResponseFactory
    /// into the base delegates before it stores gacha_id and c.
    /// </summary>
    private GameGachaExecRequest(int gacha_id, int c) : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.gacha_id = gacha_id;
        this.c = c;
    }

    public static GameGachaExecRequest Create(int gacha_id, int c)
    {
        return new GameGachaExecRequest(gacha_id, c);
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string stUrl = stBaseURL + "game/GachaExec.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        // Both integers become their ToString() text, so a gacha_id of 15 is sent as "15".
        form.AddField("gacha_id", gacha_id.ToString());
        form.AddField("c", c.ToString());
        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "GameGachaExec", funcs);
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
        return new GameGachaExecResponse();
    }
}
