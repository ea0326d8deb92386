/*
 * Changes one user parameter through a debug request and then reloads user data. Each Update
 * method maps to a col_type and goes through UpdateUserData and IUpdateUserData, while AddGem
 * sends a separate request with the key "cpFree". A successful update sets m_UserDataRequestFinish
 * and starts the user data fetch, whose callback clears and reloads user data and sets isDone. The
 * flags are shared, so callers wait for isDone before making the next call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Test data change util.
/// </summary>
public class TestUserDataUpdateUtil : MonoBehaviour
{
	private ConnectBase m_Connector = new ConnectBase();
	
	public bool isDone 
	{
		get { return m_Done; }
	}
	
	private bool m_Done;
	/// <summary>
	/// Marks that the update request has succeeded, which happens before the reload.
	/// </summary>
	private bool m_UserDataRequestFinish;
	private ServerWebResponse m_Response;
	
	void Start() 
	{	
		
	}
	
	void Update() 
	{

	}

	public void UpdateFood (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.food, value);
	}

	public void UpdateFoodMax (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.foodMax, value);
	}
	
	public void UpdateGold (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.gold, value);
	}
	
	public void UpdateGoldMax (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.goldMax, value);
	}

	public void UpdateDecorationPostring (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.decorationPoint, value);
	}
	
	public void UpdateStamina (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.stamina, value);
	}
	
	public void UpdateStaminaMax (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.staminaMax, value);
	}

	public void UpdatePvpCost (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.pvpCost, value);
	}
	
	public void UpdatePvpCostMax (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.pvpCostMax, value);
	}

	public void UpdateHeroMax (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.heroMax, value);
	}
	
	public void UpdateCrewMax (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.crewMax, value);
	}

	public void UpdateLevel (int value)
	{
		UpdateUserData (TestDbgUserDataRequest.col_type.level, value);
	}
	
	public void UpdateUserData (TestDbgUserDataRequest.col_type col, int value) 
	{
		Debug.Log ("------UpdateUserData------");
		// Both flags are reset before the coroutine starts, so polling isDone after this call
		// waits for the new request.
		m_Done = false;
		m_UserDataRequestFinish = false;
		StartCoroutine (IUpdateUserData(col, value));
		
	}
	
	protected void Destroy()
	{
		if( m_Connector != null && m_Connector.IsConnecting ){
			m_Connector.Abort();
		}
		m_Connector = null;
		m_Response  = null;
	}


	public void AddGem (int value)
	{
		m_Done = false;
		m_UserDataRequestFinish = false;
		StartCoroutine (Addgem (value));
	}

	IEnumerator Addgem(int value)
	{
		if(NetworkContext.commonURL == string.Empty) {
			yield break;
		}
		// Uses a new local connector, so Destroy does not abort this request.
		ConnectBase m_connect = new ConnectBase();

		m_connect.Request(DbgDbgUserDataRequest.Create("cpFree", value, string.Empty), CallbackUserUpdate);

	}

	public IEnumerator IUpdateUserData(TestDbgUserDataRequest.col_type col, int val) {
		
		if(NetworkContext.commonURL == string.Empty) {
			Debug.LogWarning("NetworkContext.commonURL 初期化できていない");
			yield break;
		}
		
		m_Response = null;

		m_Connector.Request(TestDbgUserDataRequest.TestCreate(col, val), CallbackUserUpdate);

		// The coroutine ends once the update is acknowledged; isDone turns true later, after the
		// reload.
		while(!m_UserDataRequestFinish) {
			yield return null;
		}
	}

	public void IGetUserData() {
		m_Connector.Request(GameGetUserDataRequest.Create(), CallbackUserData, true, true);
	}

	void Error (){
		if(m_Response != null) {
			IntegrationTest.Fail(gameObject, "エラー");
		}
	}

	/// <summary>
	/// On success it marks the update done and starts the user data fetch.
	/// </summary>
	void CallbackUserUpdate (bool success, ServerWebResponse response){
		if(success) {
			m_UserDataRequestFinish = true;
			IGetUserData();
		}
		else {
			IntegrationTest.Fail(gameObject, "UserDataの更新に失敗しました");
		}
	}
	
	void CallbackUserData (bool success, ServerWebResponse response) {
		if(success) {
			GameGetUserDataResponse p = response as GameGetUserDataResponse;
			// Clears stored user data before setting the fresh copy.
			UserDataManager.Clear();
			UserDataManager.SetUserData( p.user_id, p.friend_code, p.user_data, true);
			TimeManager.ServerTime = p.server_time;
			m_Done = true;

		}
		else{
			IntegrationTest.Fail(gameObject,"UserDataが取得できませんでした");
		}
	}
}
