/*
 * Grants items to the user with a debug addition-shortcut request carrying a category code and
 * ids, then reloads user data and sets isDone after the reload succeeds. The per-category helpers
 * all funnel into AddUserData, and a failure at either step fails the integration test.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Test user data addtion util.
/// </summary>
public class TestUserDataAddtionUtil : MonoBehaviour
{
	/// <summary>
	/// The numeric values are sent as the category code through an int cast.
	/// </summary>
	public enum  category
	{
		ship  = 4,
		hero  = 6,
		crew  = 7,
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

	public void AddUserData(category category, int id)
	{
		// A single id is wrapped in a one-element array.
		AddUserData (category , new int[]{ id });
	}
	
	public void AddUserData (category category ,int[] id) 
	{
		Debug.Log ("------AddUserData------");
		m_Done = false;
		StartCoroutine (IAddUserData(category, id));
		
	}

	public void AddUserDataHero(int[] id)
	{
		AddUserData(category.hero, id);
	}

	public void AddUserDataShip(int[] id)
	{
		AddUserData(category.ship, id);
	}

	public void AddUserDaraCrew(int[] id)
	{
		AddUserData(category.crew, id);
	}
	
	protected void Destroy()
	{
		if( m_Connector != null && m_Connector.IsConnecting ){
			m_Connector.Abort();
		}
		m_Connector = null;
		m_Response  = null;
	}

	public IEnumerator IAddUserData(category category, int[] id) {
		
		// An empty commonURL ends the coroutine without a request, so isDone stays false.
		if(NetworkContext.commonURL == string.Empty) {
			yield break;
		}
		
		m_Response = null;
		
		m_Connector.Request(DbgDbgUserAdditionShortcutRequest.Create((int)category ,id), CallbackResponse, false, true);
	}
	
	void Error (){
		if(m_Response != null) {
			IntegrationTest.Fail(gameObject, "エラー");
		}
	}
	
	/// <summary>
	/// On success it chains the user data fetch, which sets isDone.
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
