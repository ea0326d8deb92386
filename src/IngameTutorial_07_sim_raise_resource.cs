/*
 * After the login bonus closes, sends a debug ship request and switches from sim to map and back.
 * It then taps the SimShip that owns the gold resource ship model.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_07_sim_raise_resource : IngameTutorialTestBase {

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial(){
        yield return StartCoroutine(CloseLoginBouns());


		ConnectBase m_Connector = new ConnectBase();
		// The request is sent without waiting for a response; the next step relies only on the
		// fixed 1 s delay.
		m_Connector.Request(DbgDbgUserShipRequest.Create("40010000","1","true","0","0","追加"), null, false, true);
		yield return new WaitForSeconds(1.0f);

        ButtonClickUtil.OnClickSim2Map();
        yield return new WaitForSeconds(2.0f);

        ButtonClickUtil.OnClickMap2Sim();
        yield return new WaitForSeconds(2.0f);
        // The SimShip component sits two transform levels above the object named
        // _ship_resource_gold_01_(Clone).
        GameObject go_gold_ship = GameObject.Find("_ship_resource_gold_01_(Clone)").transform.parent.gameObject.transform.parent.gameObject;
        SimShip gold_ship = go_gold_ship.GetComponent<SimShip>();
        gold_ship.OnTapEvent();
 	}
}
