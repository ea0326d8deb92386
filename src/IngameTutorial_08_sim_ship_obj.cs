/*
 * Reaches the tutorial by tapping the sim ship and then root_button01, each after a short wait.
 * PhaseTest waits 2.5 s and then closes the tutorial explanation.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_08_sim_ship_obj : IngameTutorialTestBase {

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial(){
        yield return StartCoroutine(CloseLoginBouns());

        yield return new WaitForSeconds(1.0f);
        // Finds the first scene object named SimShipScript(Clone) once the 1 s wait has passed.
        GameObject go_sim_ship = GameObject.Find("SimShipScript(Clone)");
        SimShip sim_ship = go_sim_ship.GetComponent<SimShip>();
        sim_ship.OnTapEvent();

        yield return new WaitForSeconds(0.5f);
        GameObject go_button = GameObject.Find("root_button01");
        go_button.gameObject.SendMessage("OnClick");
	}

    protected override IEnumerator PhaseTest()
    {
        yield return new WaitForSeconds(2.5f);
        yield return StartCoroutine( CloseTutorialExplanation() );
    }
}
