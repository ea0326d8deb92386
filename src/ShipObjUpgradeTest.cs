/*
 * Integration test that upgrades one ship part on the server and checks that the part's level rose
 * by exactly one. TestMethod waits for the network helper, closes two startup windows, takes the
 * first part of the first ship that has any, and sends the upgrade. CallBack then records a start
 * time and an expected build end time, both in milliseconds from the same base. TestMethod sleeps
 * for that span and refetches the ship, and CallBackGetUserShipOne clears test_result on a level
 * mismatch. Both requests share m_Done as their completion flag, so it is reset between them;
 * Update reports the result once test_finish is set.
 */
using System.Collections;
using UnityEngine;

public class ShipObjUpgradeTest : MonoBehaviour {
    
	bool test_finish = false;
	float end_time = 0;
	long start_time = 0;
	bool m_Done;
	
	SvShipObjectOne m_ship_obj_data = null;
	bool test_result = true;
	
	void Start()
	{
		StartCoroutine("TestMethod");
	}
	void Update ()
	{

		if(test_finish) {
            Debug.Log ("TEST FINISH!");
            StopCoroutine("TestMethod");
            IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
		}
	}
	
    IEnumerator TestMethod()
    {
		gameObject.AddComponent<TestNetWorkAccessor>();
		while(!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(1.0f);
		
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		
		
		//部品のアップグレード
		SvShipAllData ship_all_data = null;
		foreach(SvShipAllData ship in UserDataManager.Ships.Values) {
			if(ship != null) {
				if(ship.objdata.Length > 0){
					ship_all_data = ship;
					break;
				}
			}
		}
		
		m_ship_obj_data = ship_all_data.objdata[0];
		
		ConnectBase m_Connector = new ConnectBase();
		m_Connector.Request (GameUpgradeUserShipObjRequest.Create(m_ship_obj_data.user_ship_obj_id), CallBack, false, true, null, null);

		while (!m_Done) {
			yield return null;
		}
		// Both times count milliseconds from TimeUtil.GetDateTime(0, true), so the base cancels: a
		// next-level build time of 60 s gives a difference of about 60000 ms and a 60-second wait.
		yield return new WaitForSeconds((m_ship_obj_data.last_build_end_time - start_time) / 1000.0f);
		m_Done = false;
		m_Connector.Request (GameGetUserShipRequest.Create(string.Empty, ship_all_data.key), CallBackGetUserShipOne, false, true, null, null);
		while (!m_Done) {
			yield return null;
		}
		yield return new WaitForSeconds(2.0f);
		test_finish = true;
		
    }

    void CallBackGetUserShipOne(bool success, ServerWebResponse response)
    {
		if (success) {
			GameGetUserShipResponse res = (GameGetUserShipResponse)response;
			if(res.ships.Length > 0) {
				foreach(SvShipObjectOne obj in res.ships[0].objdata) {
					if(obj.user_ship_obj_id == m_ship_obj_data.user_ship_obj_id) {
						// m_ship_obj_data.level is the value from before the upgrade and CallBack
						// never changes it, so the server copy must be exactly one higher.
						if(obj.level != m_ship_obj_data.level + 1) {
							test_result = false;
						}
					}
					
				}
			}
			m_Done = true;
		}
    }

    void CallBack(bool success, ServerWebResponse response)
    {		
		m_Done = true;
		System.TimeSpan start_time_span = TimeUtil.Now - TimeUtil.GetDateTime(0, true);
		start_time = (long)start_time_span.TotalMilliseconds;
		SvShipObjectLevelData data = BaseDataManager.GetSvShipObjectLevelData(m_ship_obj_data.obj_id, m_ship_obj_data.level + 1);
		int time = data.time;
		
		System.DateTime end_time = TimeUtil.Now.AddSeconds(time);
		System.TimeSpan end_time_span = end_time - TimeUtil.GetDateTime(0, true);
		m_ship_obj_data.last_build_end_time = (long)end_time_span.TotalMilliseconds;
    }

}
