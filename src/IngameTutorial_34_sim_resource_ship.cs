/*
 * In the login-stage preparation, resets all quests and then adds user ships 40010000 and
 * 40020000. It waits for each utility to report isDone before moving on.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_34_sim_resource_ship : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromLoginToAgito(){
		// クエストデータ調整
		{
		TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while( !util.isDone ){
			yield return null;
		}
		}

		// ユーザー船追加
		{
		TestUserDataAddtionUtil util = gameObject.AddComponent<TestUserDataAddtionUtil>();
		util.AddUserDataShip( new int[]{ 40010000, 40020000 } );

		while( !util.isDone ){
			yield return null;
		}
		}
	}
}
