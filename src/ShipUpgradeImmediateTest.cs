/*
 * Integration test that upgrades the first cached ship, finishes the build immediately and checks
 * the result. After the upgrade callback, a fetch replaces m_ship_all_data with the server copy.
 * If that copy is building, an immediate-build request is sent, and CallBackImmediateBuild fails
 * the test when the ship is still building or its level is not one above the fetched level. m_Done
 * is the single completion flag for all three requests.
 */
using System.Collections;
using UnityEngine;

public class ShipUpgradeImmediateTest : MonoBehaviour {
    
	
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
		m_Done = false;	//リセットしなきゃダメです
		
		m_Connector.Request (GameGetUserShipRequest.Create(string.Empty,  m_ship_all_data.key), CallBackGetUserShipOne, false, false, null, null);
		while (!m_Done) {
			yield return null;
		}
		
		
		if(m_ship_all_data.is_building == 1) {
			m_Done = false;	//リセットしなきゃダメです
			m_Connector.Request (GameImmediateBuildUserShipRequest.Create(m_ship_all_data.key, 1, 0, 0), CallBackImmediateBuild, false, false, null, null);
			
		}
		// When the ship was not building, no request was sent and m_Done is still true from the
		// fetch, so this loop exits at once and no level is checked.
		while (!m_Done) {
			yield return null;
		}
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
					m_ship_all_data = res.ships[0];
				}
			}
			m_Done = true;
		}
    }
    void CallBackImmediateBuild(bool success, ServerWebResponse response)
    {
		if (success) {
			GameImmediateBuildUserShipResponse res = (GameImmediateBuildUserShipResponse)response;
			if(res.ships[0].is_building==1 ){
				TEST_SUCCESS = false;
			}
			// The comparison base is the copy fetched after the upgrade request, not the cached
			// ship picked at the start.
			if(res.ships[0].level != m_ship_all_data.level + 1 ){
				TEST_SUCCESS = false;
			}

			m_Done = true;
		}
    }
}
