/*
 * UI-driven integration test that upgrades the lead fleet ship by simulating taps and then checks
 * the level label. TestMethod closes the startup windows, sets the user's gold through
 * TestUserDataUpdateUtil and waits for it, and taps the first ship in the fleet list. It then
 * fires the fleet panel's upgrade button and the info window's upgrade button, confirms the system
 * dialog, and reads the label. One-second pauses give each window time to open.
 */
using System.Collections;
using UnityEngine;

public class ShipUpgradeUITest : MonoBehaviour {
    
	bool test_finish = false;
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
		
		yield return new WaitForSeconds(2.0f);
		
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(1.0f);
	
		//資金を減らしたくないので5000にした
		TestUserDataUpdateUtil user_data_util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		user_data_util.UpdateGold(5000);
		while (!user_data_util.isDone) {
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);

		//艦シムの
		SimShip head_ship = SimMain.GetSimMain().GetFleetSetManager.m_ship_list[0];
		head_ship.OnTapEvent();
		
		GameObject upgrade_btn = SimMain.GetSimMain().GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
        // The onClick delegate is invoked directly with a null GameObject instead of going through
        // input.
        UIEventListener.Get(upgrade_btn).onClick(null);
		
		yield return new WaitForSeconds(1.0f);
		
		ShipUpgradeInfoWindow upgrade_info_window = ShipUpgradeInfoWindow.Instance;
        UIEventListener.Get(upgrade_info_window.UpgradeButton).onClick(null);
		
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickSystemDialogOK();
		yield return new WaitForSeconds(1.0f);
		
		//レベルの確認
        LevelCheck();
		yield return new WaitForSeconds(1.0f);		
		test_finish = true;
    }
	
	void LevelCheck()
	{
		UILabel level_label = SimMain.GetSimMain().GetSimUI.m_fleet_set_ui.LevelLabel;
		// Passes only when the label reads exactly "2", which holds for a lead ship upgraded once
		// from level 1.
		if(level_label.text != "2") {
			test_result = false;
		}
	}
}
