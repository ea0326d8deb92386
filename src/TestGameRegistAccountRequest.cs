/*
 * Builds the debug account-registration request that creates an account under a chosen id;
 * TestLoginMain uses it when it registers with all data. Create and TestCreate both just call the
 * private constructor, which stores the arguments and hooks the two factories into the inherited
 * delegates. RequestFactory then posts to dbg/DbgCustomRegistAccount.do over HTTPS.
 */
using UnityEngine;


public class TestGameRegistAccountRequest : ServerWebRequestFunctions
{
    public string uuid;
	public string language;
	public string platform;
	public string device;
	public string carrier;
	public string account_name;

	private TestGameRegistAccountRequest(
		string account_name,
		string uuid
		, string language
		, string platform
		, string device
		, string carrier
		)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.account_name =  account_name;
		this.uuid = uuid;
		this.language = language;
		this.platform = platform;
		this.device = device;
		this.carrier = carrier;
	}
	
	public static TestGameRegistAccountRequest Create(
		string account_name,
		string uuid
		, string language
		, string platform
		, string device
		, string carrier
		)
	{
		return new TestGameRegistAccountRequest(
			account_name,
			uuid
			, language
			, platform
			, device
			, carrier
			);
	}

	public static TestGameRegistAccountRequest TestCreate(
		string account_name,
		string uuid
		, string language
		, string platform
		, string device
		, string carrier
		)
	{
		return new TestGameRegistAccountRequest(
			account_name,
				uuid
			, language
			, platform
			, device
			, carrier
			);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		string stURL = stBaseURL + "dbg/DbgCustomRegistAccount.do";
		WWWForm form = new WWWForm();

		// Only account_name goes into the form, under the key dbg_account_id; the uuid, language,
		// platform, device and carrier fields stay on the object.
		form.AddField("dbg_account_id", account_name);

		ServerWebRequest req;
		req = new ServerWebRequest(stURL, form
			, rspDelegate
			, rspErrDelegate
			, errmsgHandler
			, errmsgHandlerFatal
			, "GameRegistAccount"
			, funcs);
		// Registration happens before any login, so no session is attached.
		req.sessionExist = false;
		req.ServerType = SERVER_TYPE.SIM;
		return req;

	}
	
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			// http -> https にする
			NetworkContext.commonURL.Replace("http:","https:"));
		
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameRegistAccountResponse();
	}
}
