/*
 * Builds the request and response objects for ten server calls: one under the "dbg/" path and nine
 * under "game/". Each call has a request class whose static Create method stores the parameters
 * and registers the class's own RequestFactory and ResponseFactory as delegates on the
 * ServerWebRequestFunctions base. When RequestFactory is invoked, it passes
 * NetworkContext.commonURL to RequestFactory_Common. That method encodes the stored fields into a
 * WWWForm and wraps it in a ServerWebRequest marked with sessionExist and SERVER_TYPE.SIM.
 * ResponseFactory supplies a fresh response object. The response's ParseResponse steps a
 * ServerResponseParseHelper enumerator and records any exception with SetException instead of
 * letting it propagate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends eleven hero values to "dbg/DbgUserHero.do". It is the only request in this file that uses
/// the "dbg/" path rather than "game/".
/// </summary>
public class DbgDbgUserHeroRequest : ServerWebRequestFunctions {

		/// <summary>
		/// These public fields are read when RequestFactory_Common builds the form, not when Create
		/// runs, so changing a field after Create changes what is sent.
		/// </summary>
		public long id;	
	public int hero_id;	
	public long user_ship_id;	
	public long defense_user_ship_id;	
	public int level;	
	public int rarity;	
	public int evolve_count;	
	public int exp;	
	public int slot_num;	
	public int is_locked;	
	public string update;	
	/// <summary>
	/// The constructor is private, so Create is the only way in. The delegates are created from
	/// this instance's methods, so the later RequestFactory call reads the field values copied in
	/// below.
	/// </summary>
	private DbgDbgUserHeroRequest(
			long id,int hero_id,long user_ship_id,long defense_user_ship_id,int level,int rarity,int evolve_count,int exp,int slot_num,int is_locked,string update)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.id = id;
		this.hero_id = hero_id;
		this.user_ship_id = user_ship_id;
		this.defense_user_ship_id = defense_user_ship_id;
		this.level = level;
		this.rarity = rarity;
		this.evolve_count = evolve_count;
		this.exp = exp;
		this.slot_num = slot_num;
		this.is_locked = is_locked;
		this.update = update;
	}
	
	/// <summary>
	/// Every argument is passed straight through in the same order the constructor declares them,
	/// with no validation or defaults.
	/// </summary>
	public static DbgDbgUserHeroRequest Create(
			long id,int hero_id,long user_ship_id,long defense_user_ship_id,int level,int rarity,int evolve_count,int exp,int slot_num,int is_locked,string update)
	{		
		return new DbgDbgUserHeroRequest(
			id, hero_id, user_ship_id, defense_user_ship_id, level, rarity, evolve_count, exp, slot_num, is_locked, update);
	}
	
		/// <summary>
		/// stBaseURL is concatenated with no separator added, so it must supply its own trailing
		/// one. For example, a base of "B/" gives "B/dbg/DbgUserHero.do".
		/// </summary>
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "dbg/" + "DbgUserHero" + ".do";

		// All eleven fields are always added, zeros included, so the server always receives every
		// key. Numbers go out through ToString, so is_locked 0 becomes "0"; update is a string and
		// is added as it is.
		WWWForm form = new WWWForm();		
        form.AddField( "id", id.ToString());
        form.AddField( "hero_id", hero_id.ToString());
        form.AddField( "user_ship_id", user_ship_id.ToString());
        form.AddField( "defense_user_ship_id", defense_user_ship_id.ToString());
        form.AddField( "level", level.ToString());
        form.AddField( "rarity", rarity.ToString());
        form.AddField( "evolve_count", evolve_count.ToString());
        form.AddField( "exp", exp.ToString());
        form.AddField( "slot_num", slot_num.ToString());
        form.AddField( "is_locked", is_locked.ToString());
        form.AddField( "update", update);

		// The name string passed here, "DbgDbgUserHero", is the same value DbgDbgUserHeroResponse
		// assigns to __type. Every request/response pair in this file keeps these two strings
		// identical, so a renamed call must change both.
		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserHero", funcs);
		// Both flags are set after construction rather than through the constructor. Every request
		// in this file sets them to the same values.
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	/// <summary>
	/// This is the method bound to ReqFactoryDelegate. It fixes the base URL to
	/// NetworkContext.commonURL, read at call time, so a change to that value affects requests
	/// built afterwards.
	/// </summary>
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	/// <summary>
	/// Static and bound to RespFactoryDelegate. Each call returns a new response object, so parsed
	/// results are not shared between requests.
	/// </summary>
	public static ServerWebResponse ResponseFactory(){
		return new DbgDbgUserHeroResponse();
	}
}

/// <summary>
/// Declares no data fields of its own. Anything the server returns is handled by the helper and the
/// ServerWebResponse base.
/// </summary>
public class DbgDbgUserHeroResponse : ServerWebResponse {

	public DbgDbgUserHeroResponse(){
		__type = "DbgDbgUserHero";
	}

		/// <summary>
		/// The helper enumerator is advanced inside try/catch, but the yield is kept outside
		/// because C# does not allow yield return inside a try block that has a catch clause. This
		/// lets the caller step the parse frame by frame.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_DbgDbgUserHeroResponse(dictionary, this);
		while (true)
		{
			try
			{
				// MoveNext both runs the helper's next step and reports whether it finished. An
				// exception from that step is stored with SetException and ends the loop, so the
				// coroutine always finishes normally and the failure is visible only on the
				// response.
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			// The value yielded on each step is the helper enumerator object itself, not its
			// Current value.
			yield return result;
		}
	}
}
/// <summary>
/// Sends a base hero id, three optional material lists, a tutorial flag and a campaign id to
/// "game/Combine.do".
/// </summary>
public class GameCombineRequest : ServerWebRequestFunctions {

	public long base_user_hero_id;	
	public long[] material_user_hero_id;	
	public int[] material_item_ids;	
	public int[] material_crew_item_ids;	
	public int is_tutorial;
	public int campaign_id;	
	/// <summary>
	/// The arrays are stored by reference, not copied, so changing their elements before
	/// RequestFactory runs changes the submitted form.
	/// </summary>
	private GameCombineRequest(
			long base_user_hero_id,long[] material_user_hero_id,int[] material_item_ids,int[] material_crew_item_ids,int is_tutorial,int campaign_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.base_user_hero_id = base_user_hero_id;
		this.material_user_hero_id = material_user_hero_id;
		this.material_item_ids = material_item_ids;
		this.material_crew_item_ids = material_crew_item_ids;
		this.is_tutorial = is_tutorial;
		this.campaign_id = campaign_id;
	}
	
	public static GameCombineRequest Create(
			long base_user_hero_id,long[] material_user_hero_id,int[] material_item_ids,int[] material_crew_item_ids,int is_tutorial,int campaign_id)
	{		
		return new GameCombineRequest(
			base_user_hero_id, material_user_hero_id, material_item_ids, material_crew_item_ids, is_tutorial, campaign_id);
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "Combine" + ".do";

		WWWForm form = new WWWForm();		
        form.AddField( "base_user_hero_id", base_user_hero_id.ToString());
        // Each array element becomes its own form field under the same key, in array order. For
        // example, {5, 7} adds material_user_hero_id=5 and then material_user_hero_id=7. A null
        // array and an empty array both add nothing, so the form looks the same for either.
        if(material_user_hero_id != null && material_user_hero_id.Length > 0) {
			foreach(long item in material_user_hero_id) {
	        	form.AddField( "material_user_hero_id", item.ToString());
        	}
		}
        if(material_item_ids != null && material_item_ids.Length > 0) {
			foreach(int item in material_item_ids) {
	        	form.AddField( "material_item_ids", item.ToString());
        	}
		}
        if(material_crew_item_ids != null && material_crew_item_ids.Length > 0) {
			foreach(int item in material_crew_item_ids) {
	        	form.AddField( "material_crew_item_ids", item.ToString());
        	}
		}
        // Unlike the arrays, these two ints are always sent, even when they are 0.
        form.AddField( "is_tutorial", is_tutorial.ToString());
        form.AddField( "campaign_id", campaign_id.ToString());

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCombine", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameCombineResponse();
	}
}

/// <summary>
/// Holds the combine result. The constructor sets the defaults a caller sees if parsing stops
/// early.
/// </summary>
public class GameCombineResponse : ServerWebResponse {

	public int is_great_success;	
	/// <summary>
	/// Stays null until the helper fills it, so readers must handle null after a failed or partial
	/// parse.
	/// </summary>
	public SvUserHeroData[] hero;	

	public GameCombineResponse(){
		is_great_success = 0;
		hero = null;
		__type = "GameCombine";
	}
	
		/// <summary>
		/// Same stepping pattern as the other responses, delegating to the Combine-specific helper.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameCombineResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
/// <summary>
/// Same shape as GameCombineRequest without the crew list, tutorial flag and campaign id. It posts
/// to "game/Evolve.do".
/// </summary>
public class GameEvolveRequest : ServerWebRequestFunctions {

	public long base_user_hero_id;	
	public long[] material_user_hero_id;	
	public int[] material_item_ids;	
	/// <summary>
	/// Like the other requests, the constructor keeps references to the caller's arrays rather than
	/// copies.
	/// </summary>
	private GameEvolveRequest(
			long base_user_hero_id,long[] material_user_hero_id,int[] material_item_ids)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.base_user_hero_id = base_user_hero_id;
		this.material_user_hero_id = material_user_hero_id;
		this.material_item_ids = material_item_ids;
	}
	
	public static GameEvolveRequest Create(
			long base_user_hero_id,long[] material_user_hero_id,int[] material_item_ids)
	{		
		return new GameEvolveRequest(
			base_user_hero_id, material_user_hero_id, material_item_ids);
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "Evolve" + ".do";

		WWWForm form = new WWWForm();		
        // The base id is always sent. The two material lists are sent only when they are non-null
        // and non-empty, one repeated field per element.
        form.AddField( "base_user_hero_id", base_user_hero_id.ToString());
        if(material_user_hero_id != null && material_user_hero_id.Length > 0) {
			foreach(long item in material_user_hero_id) {
	        	form.AddField( "material_user_hero_id", item.ToString());
        	}
		}
        if(material_item_ids != null && material_item_ids.Length > 0) {
			foreach(int item in material_item_ids) {
	        	form.AddField( "material_item_ids", item.ToString());
        	}
		}

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEvolve", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameEvolveResponse();
	}
}

/// <summary>
/// The result of an evolve: a single hero rather than an array.
/// </summary>
public class GameEvolveResponse : ServerWebResponse {

	public SvUserHeroData hero;	

	public GameEvolveResponse(){
		// Unlike GameCombineResponse, hero starts as an empty SvUserHeroData object, not null, so
		// it is never null before parsing.
		hero = new SvUserHeroData();
		__type = "GameEvolve";
	}
	
		/// <summary>
		/// The exception from any helper step is kept on the response via SetException rather than
		/// thrown to the caller.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameEvolveResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
/// <summary>
/// Sends only a list of crew ids, to "game/FireUserCrews.do".
/// </summary>
public class GameFireUserCrewsRequest : ServerWebRequestFunctions {

	public long[] user_crew_id;	
	private GameFireUserCrewsRequest(
			long[] user_crew_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.user_crew_id = user_crew_id;
	}
	
	public static GameFireUserCrewsRequest Create(
			long[] user_crew_id)
	{		
		return new GameFireUserCrewsRequest(
			user_crew_id);
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "FireUserCrews" + ".do";

		WWWForm form = new WWWForm();		
        // This is the form's only content. With a null or empty array, the request is posted with
        // no fields at all.
        if(user_crew_id != null && user_crew_id.Length > 0) {
			foreach(long item in user_crew_id) {
	        	form.AddField( "user_crew_id", item.ToString());
        	}
		}

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameFireUserCrews", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameFireUserCrewsResponse();
	}
}

/// <summary>
/// Has no data fields. Outcome is carried only by the base state, including any exception stored by
/// ParseResponse.
/// </summary>
public class GameFireUserCrewsResponse : ServerWebResponse {


	public GameFireUserCrewsResponse(){
		__type = "GameFireUserCrews";
	}
	
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameFireUserCrewsResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
/// <summary>
/// Mirrors GameFireUserCrewsRequest but for hero ids, posting to "game/FireUserHeros.do".
/// </summary>
public class GameFireUserHerosRequest : ServerWebRequestFunctions {

	public long[] user_hero_id;	
	private GameFireUserHerosRequest(
			long[] user_hero_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.user_hero_id = user_hero_id;
	}
	
	public static GameFireUserHerosRequest Create(
			long[] user_hero_id)
	{		
		return new GameFireUserHerosRequest(
			user_hero_id);
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "FireUserHeros" + ".do";

		WWWForm form = new WWWForm();		
        // Each id becomes a separate user_hero_id field. For example, {3, 4, 9} produces three
        // fields in that order, and null or empty produces none.
        if(user_hero_id != null && user_hero_id.Length > 0) {
			foreach(long item in user_hero_id) {
	        	form.AddField( "user_hero_id", item.ToString());
        	}
		}

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameFireUserHeros", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameFireUserHerosResponse();
	}
}

/// <summary>
/// Has no data fields, like the other fire response.
/// </summary>
public class GameFireUserHerosResponse : ServerWebResponse {


	public GameFireUserHerosResponse(){
		__type = "GameFireUserHeros";
	}
	
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameFireUserHerosResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
/// <summary>
/// Takes no parameters. The constructor only registers the two factory delegates.
/// </summary>
public class GameGetFormationTeamListRequest : ServerWebRequestFunctions {

	private GameGetFormationTeamListRequest()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
	}
	
	public static GameGetFormationTeamListRequest Create()
	{		
		return new GameGetFormationTeamListRequest();
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "GetFormationTeamList" + ".do";

		// No fields are added, so the request carries only the URL and whatever the
		// ServerWebRequest and session settings add.
		WWWForm form = new WWWForm();		

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetFormationTeamList", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameGetFormationTeamListResponse();
	}
}

/// <summary>
/// Receives the formation team list as an array.
/// </summary>
public class GameGetFormationTeamListResponse : ServerWebResponse {

	/// <summary>
	/// Null until parsed, so callers must handle null if parsing failed.
	/// </summary>
	public SvSoldierFormation[] teams;	

	public GameGetFormationTeamListResponse(){
		teams = null;
		__type = "GameGetFormationTeamList";
	}
	
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameGetFormationTeamListResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
/// <summary>
/// Asks for soldier data for one user and one user hero. The user id is a string, while the hero id
/// is a long.
/// </summary>
public class GameGetUserSoldierRequest : ServerWebRequestFunctions {

	public string user_id;	
	public long user_hero_id;	
	private GameGetUserSoldierRequest(
			string user_id,long user_hero_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.user_id = user_id;
		this.user_hero_id = user_hero_id;
	}
	
	public static GameGetUserSoldierRequest Create(
			string user_id,long user_hero_id)
	{		
		return new GameGetUserSoldierRequest(
			user_id, user_hero_id);
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "GetUserSoldier" + ".do";

		WWWForm form = new WWWForm();		
        // user_id is already a string and is added without conversion. The hero id goes through
        // ToString.
        form.AddField( "user_id", user_id);
        form.AddField( "user_hero_id", user_hero_id.ToString());

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserSoldier", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameGetUserSoldierResponse();
	}
}

/// <summary>
/// Same result type as GameGetUserSoldierFormationResponse: an array of SvSoldierTeamObj.
/// </summary>
public class GameGetUserSoldierResponse : ServerWebResponse {

	/// <summary>
	/// Null by default, set only when the helper fills this instance.
	/// </summary>
	public SvSoldierTeamObj[] soldiers;	

	public GameGetUserSoldierResponse(){
		soldiers = null;
		__type = "GameGetUserSoldier";
	}
	
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameGetUserSoldierResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
/// <summary>
/// Takes only a user id and posts it to "game/GetUserSoldierFormation.do".
/// </summary>
public class GameGetUserSoldierFormationRequest : ServerWebRequestFunctions {

	public string user_id;	
	private GameGetUserSoldierFormationRequest(
			string user_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.user_id = user_id;
	}
	
	public static GameGetUserSoldierFormationRequest Create(
			string user_id)
	{		
		return new GameGetUserSoldierFormationRequest(
			user_id);
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "GetUserSoldierFormation" + ".do";

		WWWForm form = new WWWForm();		
        // The form's only field is the user id string, passed as it is.
        form.AddField( "user_id", user_id);

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserSoldierFormation", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameGetUserSoldierFormationResponse();
	}
}

/// <summary>
/// Carries the same soldiers array type as GameGetUserSoldierResponse but is filled by its own
/// helper method.
/// </summary>
public class GameGetUserSoldierFormationResponse : ServerWebResponse {

	/// <summary>
	/// Null until parsing assigns it.
	/// </summary>
	public SvSoldierTeamObj[] soldiers;	

	public GameGetUserSoldierFormationResponse(){
		soldiers = null;
		__type = "GameGetUserSoldierFormation";
	}
	
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameGetUserSoldierFormationResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
/// <summary>
/// Sends two lists, hero ids and lock values, to "game/LockFavoriteHero.do".
/// </summary>
public class GameLockFavoriteHeroRequest : ServerWebRequestFunctions {

	public long[] user_hero_ids;	
	public int[] locks;	
	/// <summary>
	/// Both arrays are kept by reference, and nothing here compares their lengths.
	/// </summary>
	private GameLockFavoriteHeroRequest(
			long[] user_hero_ids,int[] locks)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.user_hero_ids = user_hero_ids;
		this.locks = locks;
	}
	
	public static GameLockFavoriteHeroRequest Create(
			long[] user_hero_ids,int[] locks)
	{		
		return new GameLockFavoriteHeroRequest(
			user_hero_ids, locks);
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "LockFavoriteHero" + ".do";

		WWWForm form = new WWWForm();		
        // The two arrays are written one after the other, each in its own order. For example, ids
        // {10, 11} with locks {1, 0} give user_hero_ids=10, user_hero_ids=11, locks=1, locks=0. A
        // null or empty array adds no fields for that key.
        if(user_hero_ids != null && user_hero_ids.Length > 0) {
			foreach(long item in user_hero_ids) {
	        	form.AddField( "user_hero_ids", item.ToString());
        	}
		}
        if(locks != null && locks.Length > 0) {
			foreach(int item in locks) {
	        	form.AddField( "locks", item.ToString());
        	}
		}

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameLockFavoriteHero", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameLockFavoriteHeroResponse();
	}
}

/// <summary>
/// Has no data fields. Only the base state and any stored exception report the outcome.
/// </summary>
public class GameLockFavoriteHeroResponse : ServerWebResponse {


	public GameLockFavoriteHeroResponse(){
		__type = "GameLockFavoriteHero";
	}
	
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameLockFavoriteHeroResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
/// <summary>
/// Sends a single int hero_id to "game/OpenDramaEncount.do". Unlike the user-hero ids elsewhere in
/// this file, this id is an int, not a long.
/// </summary>
public class GameOpenDramaEncountRequest : ServerWebRequestFunctions {

	public int hero_id;	
	private GameOpenDramaEncountRequest(
			int hero_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
		this.hero_id = hero_id;
	}
	
	public static GameOpenDramaEncountRequest Create(
			int hero_id)
	{		
		return new GameOpenDramaEncountRequest(
			hero_id);
	}
	
		public ServerWebRequest RequestFactory_Common(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
            string stBaseURL
		) {

		string url = stBaseURL + "game/" + "OpenDramaEncount" + ".do";

		WWWForm form = new WWWForm();		
        // The only field, always sent even when the id is 0.
        form.AddField( "hero_id", hero_id.ToString());

		ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenDramaEncount", funcs);
		request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
		return request;
	}
	
	public ServerWebRequest RequestFactory(
            ServerResponseDelegate rspDelegate, 
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs
		) {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory(){
		return new GameOpenDramaEncountResponse();
	}
}

/// <summary>
/// Has no data fields, matching the other action-only responses.
/// </summary>
public class GameOpenDramaEncountResponse : ServerWebResponse {


	public GameOpenDramaEncountResponse(){
		__type = "GameOpenDramaEncount";
	}
	
		/// <summary>
		/// Steps the OpenDramaEncount helper. An exception stops the loop after SetException, and
		/// the caller is handed the helper enumerator on each step.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator result = ServerResponseParseHelper.ParseClass_GameOpenDramaEncountResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!result.MoveNext())
					break;
				
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return result;
		}
	}
}
