/*
 * Fetches server URLs at startup. On singleton wake GetUrl is placed on a Procedure that Update
 * executes every frame; GetUrl sends one request and clears m_Proc.Func. On success the callback
 * either shows an update dialog, when update_url holds anything other than empty or the text
 * "null", or copies every URL into NetworkContext and sets isDone. A failed response changes
 * nothing, so isDone stays false.
 */
using UnityEngine;


/// <summary>
/// サーバーからurlを取得
/// </summary>
public class GetUrlMain : SingletonBase<GetUrlMain>
{
	public bool isDone{ get{ return m_Done;}}
	private bool		m_Done				= false;
	private ConnectBase	m_Connector			= new ConnectBase();
	private Procedure	m_Proc	 			= new Procedure();

	/*===========================================================================*/
	private void Start()
	{
	}
	/*===========================================================================*/
	private void Update()
	{
		m_Proc.Execute();
	}
    /// <summary>
	/// シングルトンインスタンス生成時のコール
	/// </summary>
	protected override void OnSingletonAwake()
	{
		m_Proc.FuncExec	= this.GetUrl;
	}
	/// <summary>
	/// シングルトンインスタンス破棄時のコール
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		m_Proc = null;
		// A request still in flight is aborted so teardown does not leave it running.
		if( m_Connector != null && m_Connector.IsConnecting )
		{
			m_Connector.Abort();
		}
		m_Connector = null;
	}
	/*===========================================================================*/
	private void GetUrl()
	{
		// 企業ID は固定
		int CorpId = 1;
		m_Connector.Request( CommonGetUrlRequest.Create("1.0.1",CorpId), CallbackGetUrl );
		m_Proc.Func	= null;
	}
	/*===========================================================================*/
	void CallbackGetUrl( bool success, ServerWebResponse response )
	{
		if( success )
		{
			var resp = response as CommonGetUrlResponse;
			if( !string.IsNullOrEmpty( resp.update_url ) && resp.update_url != "null" )
			{
				SystemDialog.Open(
					message	: Localization.Get("ERROR_NETWORK_VERSION_MISMATCH"),
					opened	: null , closed : null ,
					okButton	: ()=>{ Application.OpenURL(resp.update_url); },
					okText : Localization.Get("ERROR_BUTTON_UPDATE")
				);

				// The update path stops here, leaving NetworkContext untouched and isDone false.
				m_Proc.Func	= null;
				return;
			}

			// Reached only when update_url is empty or "null", so updateURL below receives that
			// value.
			NetworkContext.assetURL			= resp.asset_bundle_url;
			NetworkContext.commonURL		= resp.base_data_url;
			NetworkContext.noticeWebURL		= resp.notice_url;
			NetworkContext.helpWebURL		= resp.help_url;
			NetworkContext.tokushouWebURL	= resp.tokushou_url;
			NetworkContext.policyWebURL		= resp.kiyaku_url;
			NetworkContext.chatURL			= resp.chat_url;
			NetworkContext.updateURL		= resp.update_url;
			NetworkContext.pictureBookURL	= resp.picture_book_url;
			NetworkContext.bannerWebURL 	= resp.banner_web_url;
			NetworkContext.bannerAssetURL	= resp.banner_asset_url;
			NetworkContext.contactURL		= resp.contact_url;
			NetworkContext.inviteURL		= resp.invite_url;
			NetworkContext.creditURL		= resp.credit_url;
			NetworkContext.bahamutURL		= resp.bahamut_url;

			if( resp.functions.enable_noah == 1 ) {
			}

			// isDone becomes true only here, after every NetworkContext field is set.
			m_Done	 			= true;
			m_Proc.Func			= null;
		}
	}
}
