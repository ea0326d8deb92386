/*
 * Builds the dbg/DbgUserCrew.do request that posts twelve integer crew values and one string.
 * Create copies every argument into a public field and binds the inherited delegates.
 * RequestFactory_Common reads those fields at build time and adds each to the form under its own
 * field name, then sets the session and server flags. ResponseFactory supplies the
 * DbgDbgUserCrewResponse that parses the reply.
 */
using UnityEngine;

public class DbgDbgUserCrewRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Each int field is posted as its decimal text under the same name; none is range-checked or
    /// validated in this class.
    /// </summary>
    public int crew_id;
    public int level;
    public int hp;
    public int atk;
    public int cannon_skill;
    public int cannon_interval;
    public int rarity;
    public int visual_id;
    public int uid_name;
    public int skill1_id;
    public int skill2_id;
    public int skill3_id;
    /// <summary>
    /// The only string field, posted as given with no conversion.
    /// </summary>
    public string insert;

    private DbgDbgUserCrewRequest(int crew_id, int level, int hp, int atk, int cannon_skill, int cannon_interval, int rarity, int visual_id, int uid_name, int skill1_id, int skill2_id, int skill3_id, string insert)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        // The fields stay public and writable, so a caller may change any of them after Create and
        // before the request is built, and the changed value is what gets sent.
        this.crew_id = crew_id;
        this.level = level;
        this.hp = hp;
        this.atk = atk;
        this.cannon_skill = cannon_skill;
        this.cannon_interval = cannon_interval;
        this.rarity = rarity;
        this.visual_id = visual_id;
        this.uid_name = uid_name;
        this.skill1_id = skill1_id;
        this.skill2_id = skill2_id;
        this.skill3_id = skill3_id;
        this.insert = insert;
    }

    public static DbgDbgUserCrewRequest Create(int crew_id, int level, int hp, int atk, int cannon_skill, int cannon_interval, int rarity, int visual_id, int uid_name, int skill1_id, int skill2_id, int skill3_id, string insert)
    {
        return new DbgDbgUserCrewRequest(crew_id, level, hp, atk, cannon_skill, cannon_interval, rarity, visual_id, uid_name, skill1_id, skill2_id, skill3_id, insert);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "dbg/DbgUserCrew.do";
        WWWForm form = new WWWForm();

        // Fields go into the form in constructor-parameter order; a level of 30 is sent as the
        // text "30".
        form.AddField("crew_id", crew_id.ToString());
        form.AddField("level", level.ToString());
        form.AddField("hp", hp.ToString());
        form.AddField("atk", atk.ToString());
        form.AddField("cannon_skill", cannon_skill.ToString());
        form.AddField("cannon_interval", cannon_interval.ToString());
        form.AddField("rarity", rarity.ToString());
        form.AddField("visual_id", visual_id.ToString());
        form.AddField("uid_name", uid_name.ToString());
        form.AddField("skill1_id", skill1_id.ToString());
        form.AddField("skill2_id", skill2_id.ToString());
        form.AddField("skill3_id", skill3_id.ToString());
        // Unlike the int fields, insert is passed straight to AddField without ToString.
        form.AddField("insert", insert);

        // The name string equals the __type set in DbgDbgUserCrewResponse.
        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserCrew", funcs);
        serverWebRequest.sessionExist = true;
        serverWebRequest.ServerType = SERVER_TYPE.SIM;
        return serverWebRequest;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgUserCrewResponse();
    }
}
