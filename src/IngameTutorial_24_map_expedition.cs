/*
 * Prepares the map expedition tutorial test. It closes the login bonus, resets all quests,
 * switches from sim to the map, and clicks the button under area_event_button. The test phase
 * waits four seconds and then closes the tutorial explanation.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_24_map_expedition : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		// クエストデータ調整
		TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		// Polls once per frame, so the map switch happens only after the quest reset reports
		// isDone.
		while( !util.isDone ){
			yield return null;
		}
		ButtonClickUtil.OnClickSim2Map();
		yield return new WaitForSeconds( 2.0f );

		GameObject go_event_button = GameObject.Find( "area_event_button" );
		go_event_button.transform.FindChild( "button" ).gameObject.SendMessage( "OnClick" );
	}

	// テスト実施
	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds( 4.0f );

		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
