/*
 * Overrides the login-stage preparation to reset all quest data, yielding each frame until the
 * reset reports isDone.
 */
using UnityEngine;
using System.Collections;
public class IngameTutorial_33_sim_earn_resource:IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromLoginToAgito(){
		// クエストデータ調整
		TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while( !util.isDone ){
			yield return null;
		}
	}
}
