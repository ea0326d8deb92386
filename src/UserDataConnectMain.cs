/*
 * Fetches the user's data from the server after the URL and login steps finish. OnSingletonAwake
 * assigns Connect to m_Proc.FuncExec, and Update calls m_Proc.Execute each frame. Connect returns
 * without a request while GetUrlMain or LoginMain exists and is not done; otherwise it sends the
 * request and clears m_Proc.Func. On success the callback stores user, function and server-time
 * data and sets IsCompleted.
 */
using UnityEngine;

public class UserDataConnectMain : SingletonBase<UserDataConnectMain>
{
	private Procedure m_Proc = new Procedure();

	private ConnectBase	m_Connector = new ConnectBase();
	private bool m_Completed = false;
	public bool IsCompleted { 
		get {
			return m_Completed;
		}
	}

	// Use this for initialization
	void Start () {
		//ここに配置すると１フレームに行う処理が増えるためawakeに移動しました
	}
	
	// Update is called once per frame
	void Update () {
		m_Proc.Execute();
	}

	protected override void OnSingletonAwake()
	{
		m_Proc.FuncExec = Connect;
	}

	protected override void OnSingletonDestroy()
	{
		m_Proc = null;

		if (m_Connector != null)
		{
			if (m_Connector.IsConnecting)
			{
				// A request still in flight is aborted before the connector is dropped.
				m_Connector.Abort();
			}
		}

		m_Connector = null;
	}
	
	void CallbackUserData( bool success, ServerWebResponse response )
	{
		if ( success ) {
			GameGetUserDataResponse gget_response = response as GameGetUserDataResponse;
			UserDataManager.SetUserData(gget_response.user_id, gget_response.friend_code, gget_response.user_data,true);
			GameFunction.SetGameFunctionData( gget_response.functions );
			TimeManager.ServerTime = gget_response.server_time;
			// On failure nothing is stored and IsCompleted stays false.
			m_Completed = true;
		}
	}

	void Connect()
	{
		if( SingletonBase<GetUrlMain>.Instance != null && 
			SingletonBase<GetUrlMain>.Instance.isDone == false )
		{
			return ;
		}
		
		if( SingletonBase<LoginMain>.Instance != null && 
			SingletonBase<LoginMain>.Instance.isDone == false )
		{
			return ;
		}

		m_Connector.Request(GameGetUserDataRequest.Create(), CallbackUserData, true, true, null, null);
		m_Proc.Func = null;
	}
	
}
