/*
 * Adds ship 20020000 at level 3 through DbgDbgUserShipRequest. It then reloads the sim view by
 * going to the map and back, and taps that ship by calling OnTapEvent on its SimShip.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_29_sim_ship_design_drawing : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );
		
		// サーバー情報
		string ship_id = "20020000";	// 船種「強襲型」
		string ship_level = "3";

		ConnectBase m_Connector= new ConnectBase();
		m_Connector.Request(
			DbgDbgUserShipRequest.Create(
				ship_id,		// ship_id
				ship_level,	// level
				"true",		// rare_flag
				"0",		// exp
				"0",		// luck
				"追加" ),		// execType
			null,
			false);
		// Nothing waits on the response; only this one-second delay comes before the scene switch.
		yield return new WaitForSeconds( 1 );
		
		ButtonClickUtil.OnClickSim2Map();
		yield return new WaitForSeconds( 2.0f );
		ButtonClickUtil.OnClickMap2Sim();
		yield return new WaitForSeconds( 2.0f );
		
		GameObject go_bottom_area = GameObject.Find( "_ship_trans_assault_03_(Clone)" );
		// Climbs two parents from the ship model clone to the object that carries the SimShip
		// component.
		GameObject go_main_obj = go_bottom_area.transform.parent.parent.gameObject;
		
		SimShip force_ship = go_main_obj.GetComponent<SimShip>();
		force_ship.OnTapEvent();
	}
}
