/*
 * Sets up the RTS fort tutorial on quest 205. After closing the login bonus and turning off skip,
 * it runs the quest data util and waits for it. It then jumps to the quest on the map and runs
 * only the battle start sequence, without forcing a result.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_19_rts_fort : IngameTutorialTestBase {
    private const int QUEST_ID = 205;

	/// <summary>
	/// Adds a TestQuestDataChangeUtil, calls CrearAllQuest and polls isDone each frame.
	/// </summary>
	override protected IEnumerator CreateUserData_IngameTutorialState( TutorialIngameDef at ) {

		// 全クエストを未クリア状態にする
		TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();
		while (!util.isDone) {
			yield return null;
		}
	}

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
        yield return StartCoroutine(CloseLoginBouns());

		GameFunction.SetFunctionEnable( GameFunction.Type.SKIP , false );
		
		// ユーザーデータをいじっても位置情報がアップデートされないため、基本的にバシバシジャンプしてテストは行う
		TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();
		while (!util.isDone) {
			yield return null;
		}

        QuestUtil.JumpQuestMap(QUEST_ID, false, DIALOG_KIND.NONE);
		yield return new WaitForSeconds(2.0f);


		// クエストのデータはめちゃくちゃわかりにくい場合があるのでID確認しておく
		SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>( MapMain.Instance.m_map_quest_list , "m_quest_list" );
		// Every list entry whose quest_id equals QUEST_ID starts the sequence, with its list
		// position as the index.
		for( int i = 0; i < quests.Length; i++ ){
            if (quests[i].quest_id == QUEST_ID) {
                yield return StartCoroutine(ExecRtsFromStart_ToRtsStart(i, true));
			}
		}
	}
}
