using UnityEngine;

/// <summary>
/// マスターデータ形式
/// 通常使わない形式だが、大量のマスターデータをDLするので
/// こんなもん用意しただけ
/// </summary>
public class BaseDataConnectMain : SingletonBase<BaseDataConnectMain>
{
	private Procedure m_Proc = new Procedure();
	private bool m_Completed = false;
	
	private ConnectBase m_Connector = new ConnectBase();
	
	/// <summary>
	/// ダウンロード処理が完了している
	/// </summary>
	public bool IsCompleted
	{
		get{	return m_Completed;	}
	}
	
	// Use this for initialization
	private void Start()
	{
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update()
	{
		m_Proc.Execute();
	}
	
	protected override void OnSingletonAwake()
	{
		// Connect runs each frame through the procedure until it clears its own callback.
		m_Proc.FuncExec = this.Connect;
	}
	
	protected override void OnSingletonDestroy()
	{
		m_Proc = null;
		
		if( m_Connector != null &&
		    m_Connector.IsConnecting ){
			m_Connector.Abort();
		}
		m_Connector = null;
	}
	
	/// <summary>
	/// マスターデータのダウンロードを行う
	/// </summary>
	private void CallbackBaseData( bool success,  ServerWebResponse response)
	{
		if (success)
		{
			GameGetBaseDataResponse res = response as GameGetBaseDataResponse;
			BaseDataManager.SetBaseData(res.basedata);
			// Completion is flagged only after the data is stored.
			m_Completed = true;
		}
	}
	
	private void Connect()
	{
		// Waits while the URL fetch is still in progress; with no URL singleton it proceeds at
		// once.
		if( SingletonBase<GetUrlMain>.Instance != null && !SingletonBase<GetUrlMain>.Instance.isDone){
			return;
		}
		m_Connector.Request(
			GameGetBaseDataRequest.Create(),
			new System.Action<bool, ServerWebResponse>(CallbackBaseData),
			false,
			true);
		
		// Cleared so the request is sent only once; a failed download is not retried and
		// IsCompleted stays false.
		m_Proc.Func = null;
	}
}
