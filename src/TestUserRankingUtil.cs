using UnityEngine;

/// <summary>
/// Sends a debug request that adds ranking points to a user, or fetches the PvP ranking into
/// ranking_resp. isDone follows connect_ok, which each call resets and its callback sets.
/// </summary>
public class TestUserRankingUtil : MonoBehaviour {

	private ConnectBase m_Connector = new ConnectBase();
	public bool isDone 
	{
		get { return connect_ok; }
	}
	bool connect_ok;

	public GameGetUserPvPRankingResponse ranking_resp;

	public void AddRankingPoint (long user_id, int point)
	{
		connect_ok = false;
		m_Connector.Request(DbgDbgUserRankingRequest.Create(user_id, point, "追加"), CallbackAddRankingPoint);
	}

	/// <summary>
	/// Sets done only on success, so a failed add leaves isDone false.
	/// </summary>
	void CallbackAddRankingPoint (bool success, ServerWebResponse response) {
		if(success) {
			connect_ok = true;
		}
	}

	public void GetRankingInfo ()
	{
		connect_ok = false;
		m_Connector.Request(GameGetUserPvPRankingRequest.Create(0), CallbackGetRankingInfo);
	}
	
	/// <summary>
	/// Sets done whether or not the request succeeded; ranking_resp is null when the response is
	/// not a ranking response.
	/// </summary>
	void CallbackGetRankingInfo (bool success, ServerWebResponse response) {
		ranking_resp = response as GameGetUserPvPRankingResponse;
		connect_ok = true;
	}
}
