/*
 * Integration test that sends an upgrade request for the first non-null cached ship and checks
 * only the immediate response: its first ship must have a positive key and positive build start
 * and end times. TestMethod waits on m_Done, which CallBack sets before checking, then sets
 * test_finish so Update reports the result.
 */
using System.Collections;
using UnityEngine;

public class ShipUpgradeTest : MonoBehaviour {
    
	
	bool test_finish = false;
	float end_time = 0;
	long start_time = 0;
	bool m_Done;
	
	SvShipObjectOne m_ship_obj_data = null;
	SvShipAllData m_ship_all_data = null;
	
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
		
		
		m_ship_all_data = null;
		foreach(SvShipAllData ship in UserDataManager.Ships.Values) {
			if(ship != null) {
				m_ship_all_data = ship;
				break;
			}
		}
		
		ConnectBase m_Connector = new ConnectBase();
		m_Connector.Request (GameUpgradeUserShipRequest.Create(m_ship_all_data.key, 0, 0), CallBack, false, false, null, null);
		
		while (!m_Done) {
			yield return null;
		}
		
		// No follow-up fetch runs here, so this test never checks the level the ship reaches after
		// the build.
		test_finish = true;
    }

    void CallBack(bool success, ServerWebResponse response)
    {		
		
		m_Done = true;
		GameUpgradeUserShipResponse res = (GameUpgradeUserShipResponse)response;
		if( res.ships[0] == null || res.ships[0].key <= 0 || res.ships[0].last_build_start_time <= 0 || res.ships[0].last_build_end_time <= 0 )
		{
			TEST_SUCCESS = false;
		}

		
    }

    void CallBackGetUserShipOne(bool success, ServerWebResponse response)
    {
		if (success) {
			GameGetUserShipResponse res = (GameGetUserShipResponse)response;
			if(res.ships.Length > 0) {
				if(res.ships[0] != null) {
			        if(res.ships[0].level != m_ship_all_data.level + 1 ){
				        TEST_SUCCESS = false;
					}
				}
			}
			m_Done = true;
		}
    }
}
