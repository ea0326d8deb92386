/*
 * Sends a debug user-quest request with the argument "true", then reloads user data and sets
 * isDone once the reload succeeds. A failure at either step fails the integration test.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Test questdata change util.
/// </summary>
public class TestQuestDataChangeUtil : MonoBehaviour
{
	public enum category
	{
		ship  = 4,
		hero  = 6
	}
	private ConnectBase m_Connector = new ConnectBase();
	
	public bool isDone 
	{
		get { return m_Done; }
	}

	private bool m_Done;
	private ServerWebResponse m_Response;

    void Start() 
	{	

	}

	void Update() 
	{
	}
	
	public void CrearAllQuest () 
	{
		Debug.Log ("------AddUserData------");
		m_Done = false;
		// Always passes "true" as the request argument.
		StartCoroutine (ICrearAllQuest("true"));
		
	}

    protected void Destroy()
    {
    	if( m_Connector != null && m_Connector.IsConnecting ){
			m_Connector.Abort();
		}
		m_Connector = null;
		m_Response  = null;
    }
	
	public IEnumerator ICrearAllQuest(string arg) {

		// An empty commonURL ends the coroutine without a request, so isDone stays false.
		if(NetworkContext.commonURL == string.Empty) {
			yield break;
		}
		
		m_Response = null;
		
		// The coroutine ends right after sending; completion is reported only through
		// CallbackResponse.
		m_Connector.Request(DbgDbgUserQuestRequest.Create(arg), CallbackResponse, false, true);

	}

	void Error (){
		if(m_Response != null) {
			IntegrationTest.Fail(gameObject, "エラー");
		}
	}

	/// <summary>
	/// On success it chains the user data fetch, whose callback sets isDone.
	/// </summary>
	void CallbackResponse (bool success, ServerWebResponse response){
		if(success) {
			m_Connector.Request(GameGetUserDataRequest.Create(), CallbackUserData, true, true);
		}
		else {
			IntegrationTest.Fail(gameObject, "UserDataの更新に失敗しました");
		}
	}
	
	void CallbackUserData (bool success, ServerWebResponse response) {
		if(success) {
			GameGetUserDataResponse p = response as GameGetUserDataResponse;
			// Sets user data without clearing it first.
			UserDataManager.SetUserData( p.user_id, p.friend_code, p.user_data, true);
			TimeManager.ServerTime = p.server_time;
			m_Done = true;
			
		}
		else{
			IntegrationTest.Fail(gameObject,"UserDataが取得できませんでした");
		}
	}
}
