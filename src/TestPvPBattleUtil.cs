/*
 * Plays one PvP battle through a chain of server requests, where each success callback starts the
 * next step: matching, consuming PvP cost, starting a battle with the first ship, and ending it.
 * When user_data_update is set, user data is then reloaded and isDone turns true after the reload.
 * Otherwise isDone is set as soon as the end request has succeeded. PvPOneBattlePlay resets both
 * flags before starting the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Test data change util.
/// </summary>
public class TestPvPBattleUtil : MonoBehaviour
{
	private ConnectBase m_Connector = new ConnectBase();

	public bool isDone 
	{
		get { return m_Done; }
	}

	private bool m_Done;
	/// <summary>
	/// Set only by a successful end-battle callback; IPvPOneBattlePlay waits on it.
	/// </summary>
	private bool m_PvPBatlleRequestFinish;

	public GameReadyPvPBattleResponse matching_resp;
	public GameStartPvPBattleResponse battle_resp;
	/// <summary>
	/// Filled from the start response only when PvPBattleFinish is given an id of 0.
	/// </summary>
	public long m_quest_battle_id;
	private SvPvPBattleData opponent_data;

	public void PvPOneBattlePlay( int resut = 1, bool user_data_update = true ) 
	{
		Debug.Log ("------PvPOneBattlePlay------");
		m_Done = false;
		m_PvPBatlleRequestFinish = false;
		StartCoroutine (IPvPOneBattlePlay(resut, user_data_update));
		
	}

	public IEnumerator IPvPOneBattlePlay(int result, bool user_data_update) {

		// An empty commonURL stops the play before any request, so isDone stays false.
		if(NetworkContext.commonURL == string.Empty) {
			Debug.LogWarning("NetworkContext.commonURL 初期化できていない");
			yield break;
		}
		
		// ReadyPvPBattle only sends its request and yields once. The rest of the chain runs in
		// callbacks, so the wait below is what tracks completion.
		yield return StartCoroutine(ReadyPvPBattle()); //事前対戦相手データの取得

		while (!m_PvPBatlleRequestFinish) {
			yield return null;
		}

	
		if (user_data_update) {
			StartCoroutine (IGetUserData());
		} else {
			m_Done = true;
		}	

	}

	public IEnumerator ReadyPvPBattle () {
		//PvPマッチング (対戦相手データの取得)
		m_Connector.Request(GameReadyPvPBattleRequest.Create(0, 0), CallBackReadyPvPBattle);
		yield return null;
	}

	/// <summary>
	/// On success it stores the matching response and moves on to the cost step.
	/// </summary>
	void CallBackReadyPvPBattle (bool success, ServerWebResponse response) {
		if(success) {
			matching_resp = response as GameReadyPvPBattleResponse;
			StartCoroutine (PvPBattleCost ());
		}
	}

	public IEnumerator PvPBattleCost() {
		
		m_Connector.Request(GameConsumePvPCostRequest.Create(), CallBackPvPBattleCost );
		yield return null;
	}

	void CallBackPvPBattleCost (bool success, ServerWebResponse response)
	{
		if(success) {
			StartCoroutine (StartPvPBattle());
		}
		else {
			IntegrationTest.Fail(gameObject, "通信失敗:CallBackPvPBattleCost");
		}
	}

	/// <summary>
	/// Sends the first key of the user's ship dictionary, as a string, for the sortie.
	/// </summary>
	public IEnumerator StartPvPBattle() {
		//先頭の艦のデータ取得
		long data = UserDataManager.Ships.Keys.First();
		//対人戦バトル開始
		m_Connector.Request(GameStartPvPBattleRequest.Create(0, data.ToString(), "1"), CallbackStartPvPBattle);
		yield return null;
	}

	/// <summary>
	/// Passes the battle id from the start response into the finish step with a result of 1.
	/// </summary>
	void CallbackStartPvPBattle(bool success, ServerWebResponse response) {
		battle_resp = response as GameStartPvPBattleResponse;
		//対人戦バトル終了
		StartCoroutine( PvPBattleFinish (1, battle_resp.pvp_battle_id) );
	}

	public IEnumerator PvPBattleFinish(int result, long quest_battle_id = 0) {

		// Opponent data comes from the start response, not from the matching response.
		SvPvPBattleData opponent_data = battle_resp.opponent_data;
		
		if (quest_battle_id == 0) {
			
			m_quest_battle_id = battle_resp.pvp_battle_id;
		} 
		
		// Sends opponent ship keys and levels, plus the first soldier's hero id and level for each
		// ship, each list joined by GetUnderScoreString. Every opponent ship therefore needs at
		// least one soldier.
		m_Connector.Request(GameEndPvPBattleRequest.Create(quest_battle_id, result, 1, 100, 100, 100, m_Connector.GetUnderScoreString(opponent_data.ships.Select(elem => elem.key).ToArray()), m_Connector.GetUnderScoreString(opponent_data.ships.Select (elem => elem.level).ToArray()), m_Connector.GetUnderScoreString(opponent_data.ships.Select(elem => elem.soldiers[0].hero.hero_id).ToArray()), m_Connector.GetUnderScoreString(opponent_data.ships.Select (elem => elem.soldiers[0].hero.level).ToArray()), string.Empty, string.Empty, string.Empty), CallBackPvPBattleFinish);
		yield return null;

	}

	void CallBackPvPBattleFinish (bool success, ServerWebResponse response) {
		if(success) {
			m_PvPBatlleRequestFinish = true;
			Debug.LogWarning("==== Battle Finish. ====");

		}
	}
	
	public IEnumerator IGetUserData() {
		m_Connector.Request(GameGetUserDataRequest.Create(), CallbackUserData, true, true);
		yield break;

	}

	/// <summary>
	/// Clears the stored user data before setting the new data.
	/// </summary>
	void CallbackUserData (bool success, ServerWebResponse response) {
		if(success) {
			GameGetUserDataResponse p = response as GameGetUserDataResponse;
			UserDataManager.Clear ();
			UserDataManager.SetUserData( p.user_id, p.friend_code, p.user_data, true);
			TimeManager.ServerTime = p.server_time;
			m_Done = true;
			
		}
		else{
			IntegrationTest.Fail(gameObject,"UserDataが取得できませんでした");
		}
	}

	/// <summary>
	/// Aborts a pending request and drops the connector.
	/// </summary>
	protected void Destroy()
	{
		if( m_Connector != null && m_Connector.IsConnecting ){
			m_Connector.Abort();
		}
		m_Connector = null;
	}

}//class
