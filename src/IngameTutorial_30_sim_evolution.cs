/*
 * Opens the training facility from sim and, after two seconds, clicks button_02 under root_menu.
 * The test phase only closes the tutorial explanation.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_30_sim_evolution : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );
		ButtonClickUtil.OnClickSim2Kunrenjo();
		yield return new WaitForSeconds( 2.0f );
		GameObject go_evolve_button = GameObject.Find( "root_menu" ).transform.FindChild( "button_02" ).gameObject;
		go_evolve_button.gameObject.SendMessage( "OnClick" );
	}
	
	// テスト実施
	protected override IEnumerator PhaseTest()
	{
		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
