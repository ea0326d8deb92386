/*
 * Integration test that starts a ship upgrade, cancels it, and checks that the ship's soldiers,
 * parts and build times match the locally cached copy taken before the upgrade. TestMethod
 * snapshots the first non-null cached ship, sends the upgrade and refetches the ship; it cancels
 * only when the fetched copy is building. The cancel request has no callback, so a fixed
 * two-second wait stands in for its completion. A final fetch then fills m_after_data for
 * TestUtil.FieldEqual. Unlike its sibling tests it does not add TestNetWorkAccessor; it only waits
 * on that class's static ReadyToTest flag.
 */
using System.Collections;
using UnityEngine;

public class ShipUpgradeCancelTest : MonoBehaviour {
    
	
	bool test_finish = false;
	float end_time = 0;
	long start_time = 0;
	bool m_Done;
	
	SvShipObjectOne m_ship_obj_data = null;
	SvShipAllData m_ship_all_data = null;
	SvShipAllData m_response_ship_data = null;
	
    SvShipAllData m_before_data = null;
    SvShipAllData m_after_data = null;
    
	bool TEST_SUCCESS = true;

	void Start()
	{
		StartCoroutine("TestMethod");
	}
	void Update ()
	{
		if(test_finish) {
			Debug.Log ("TEST FINISH!");
			IntegrationTest.Assert(gameObject, TEST_SUCCESS, "テスト失敗");
		}
	}
	
    IEnumerator TestMethod()
    {
		while(!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}
		
		
		m_before_data = null;
		foreach(SvShipAllData ship in UserDataManager.Ships.Values) {
            if (ship != null) {
                m_before_data = ship;
                break;
			}
		}
		
		
		ConnectBase m_Connector = new ConnectBase();
		m_Connector.Request (GameUpgradeUserShipRequest.Create(m_before_data.key, 0, 0), CallBack, false, false, null, null);
		
		while (!m_Done) {
			yield return null;
		}
		m_Done = false;	//リセットしなきゃダメです
		
		m_Connector.Request (GameGetUserShipRequest.Create(string.Empty,  m_before_data.key), CallBackGetUserShipOne, false, false, null, null);
		while (!m_Done) {
			yield return null;
		}
		
		
		// m_response_ship_data is assigned only when the fetch returns a non-null first ship, and
		// the key used for the cancel and the final fetch comes from it.
		if(m_response_ship_data.is_building == 1) {
			m_Done = false;	//リセットしなきゃダメです
			m_Connector.Request (GameCancelUserShipRequest.Create(m_response_ship_data.key, 0, 0), null, false, false, null, null);
			
		}
		yield return new WaitForSeconds(2.0f);
		m_Done = false;	//リセットしなきゃダメです
		
    	//通信再チェック
		m_Connector.Request (GameGetUserShipRequest.Create(string.Empty,  m_response_ship_data.key), CallBackGetUserShipAfter, false, false, null, null);
		while (!m_Done) {
			yield return null;
		}
		
		
		string[] check_field = { "soldiers", "objdata", "last_build_start_time", "last_build_end_time" };
		
		//build_timeはtitle受け取りが必要なのでSKIP
		//modulesはRECOVERYの可能性があるためSKIP
		bool is_equal = TestUtil.FieldEqual(m_after_data, m_before_data, check_field);
		if(!is_equal) {
			TEST_SUCCESS = false;
			Debug.Log("ShipUpgradeCancel failed");
		}
		
		test_finish = true;
    }

    void CallBack(bool success, ServerWebResponse response)
    {		
		
		m_Done = true;
		GameUpgradeUserShipResponse res = (GameUpgradeUserShipResponse)response;
		// The response's first ship must have a positive key and positive build start and end
		// times; any zero or negative value marks the test failed, and TestMethod still carries on
		// to the cancel and comparison.
		if( res.ships[0] == null || res.ships[0].key <= 0 || res.ships[0].last_build_start_time <= 0 || res.ships[0].last_build_end_time <= 0 )
		{
			TEST_SUCCESS = false;
			Debug.Log("ShipUpgrade failed");
		}
		
    }

	
    void CallBackGetUserShipOne(bool success, ServerWebResponse response)
    {
		if (success) {
			GameGetUserShipResponse res = (GameGetUserShipResponse)response;
			if(res.ships.Length > 0) {
				if(res.ships[0] != null) {
					m_response_ship_data = res.ships[0];
				}
			}
			m_Done = true;
		}
    }
    void CallBackGetUserShipAfter(bool success, ServerWebResponse response)
    {
		if (success) {
			GameGetUserShipResponse res = (GameGetUserShipResponse)response;
			if(res.ships.Length > 0) {
				if(res.ships[0] != null) {
					m_after_data = res.ships[0];
				}
			}
			m_Done = true;
		}
    }
}
