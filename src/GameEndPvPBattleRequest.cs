/*
 * Builds the POST request for game/EndPvPBattle.do, sending thirteen battle-result values as form
 * fields. Create forwards its arguments to the private constructor, which stores them in public
 * fields. RequestFactory_Common reads those fields only when the request is built, so any change
 * made to the instance in between is what the server receives. Numbers are sent as their ToString
 * text and strings exactly as supplied.
 */
using UnityEngine;

public class GameEndPvPBattleRequest : ServerWebRequestFunctions
{
    // pvp_battle_id : long
	public long pvp_battle_id;

    // is_success : int
	public int is_success;

    // point : int
	public int point;

    // gold : int
	public int gold;

    // food : int
	public int food;

    // battle_time : int
	public int battle_time;

    // ship_id : string
	public string ship_id;

    // ship_level : string
	public string ship_level;

    // hero_id : string
	public string hero_id;

    // hero_level : string
	public string hero_level;

    // object_param : string
	public string object_param;

    // damage : string
	public string damage;

    // fighting_power : string
	public string fighting_power;

    /// <summary>
    /// Private, so construction goes through Create; every argument is stored unchecked in the
    /// field of the same name.
    /// </summary>
    private GameEndPvPBattleRequest(
        long pvp_battle_id, 
        int is_success, 
        int point, 
        int gold, 
        int food, 
        int battle_time, 
        string ship_id, 
        string ship_level, 
        string hero_id, 
        string hero_level, 
        string object_param, 
        string damage, 
        string fighting_power
	)
    {
        // Points the inherited factory delegates at RequestFactory and the static ResponseFactory,
        // letting the base type build this request and its GameEndPvPBattleResponse through the
        // delegates alone.
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.pvp_battle_id = pvp_battle_id;
        this.is_success = is_success;
        this.point = point;
        this.gold = gold;
        this.food = food;
        this.battle_time = battle_time;
        this.ship_id = ship_id;
        this.ship_level = ship_level;
        this.hero_id = hero_id;
        this.hero_level = hero_level;
        this.object_param = object_param;
        this.damage = damage;
        this.fighting_power = fighting_power;
    }

    // パラメータ指定
    public static GameEndPvPBattleRequest Create(
        long pvp_battle_id, 
        int is_success, 
        int point, 
        int gold, 
        int food, 
        int battle_time, 
        string ship_id, 
        string ship_level, 
        string hero_id, 
        string hero_level, 
        string object_param, 
        string damage, 
        string fighting_power
	)
    {
        // Argument order must match the constructor exactly; with five ints and seven strings in
        // runs, swapping two neighbours of the same type compiles without complaint.
        return new GameEndPvPBattleRequest(
        pvp_battle_id, 
        is_success, 
        point, 
        gold, 
        food, 
        battle_time, 
        ship_id, 
        ship_level, 
        hero_id, 
        hero_level, 
        object_param, 
        damage, 
        fighting_power
		);

    }

    // サーバのエンドポイントURLを指定してリクエスト作成
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
		// The base URL is joined by plain concatenation, so it needs its trailing slash.
		string url = stBaseURL + "game/EndPvPBattle.do";

        WWWForm form = new WWWForm();
        {
			// The long id and the five ints are converted with ToString; for example, gold = 250
			// goes out as a field named gold with the text 250.
			form.AddField( "pvp_battle_id", pvp_battle_id.ToString() );
			form.AddField( "is_success", is_success.ToString() );
			form.AddField( "point", point.ToString() );
			form.AddField( "gold", gold.ToString() );
			form.AddField( "food", food.ToString() );
			form.AddField( "battle_time", battle_time.ToString() );
			// The seven string fields skip conversion and reach the form just as the caller gave
			// them.
			form.AddField( "ship_id", ship_id );
			form.AddField( "ship_level", ship_level );
			form.AddField( "hero_id", hero_id );
			form.AddField( "hero_level", hero_level );
			form.AddField( "object_param", object_param );
			form.AddField( "damage", damage );
			form.AddField( "fighting_power", fighting_power );
        }

        // The label "GameEndPvPBattle" passed here is the same text the response stores in __type.
        ServerWebRequest req = new ServerWebRequest(
            url, 
            form, 
			rspDelegate, 
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
            "GameEndPvPBattle", 
            funcs
        );

        // Like the other requests here, it requires a session and targets the SIM server type.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;

        return req;
    }

    // リクエスト取得
    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // リスポンス取得
    public static ServerWebResponse ResponseFactory()
    {
        return new GameEndPvPBattleResponse();
    }
}
