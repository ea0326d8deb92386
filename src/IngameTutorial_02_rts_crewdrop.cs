/*
 * Sets up the RTS crew-drop tutorial by playing quest 108 to a forced result. After the login
 * bonus closes, it resets quest data, turns off the skip function and jumps to quest 108 on the
 * map. It then finds that quest's list position, runs the battle to its result and presses result
 * next.
 */
using UnityEngine;
using System.Collections;
using System;

public class IngameTutorial_02_rts_crewdrop : IngameTutorialTestBase {

	override protected IEnumerator CreateUserData_IngameTutorialState( TutorialIngameDef at ) {

		// 全クエストを未クリア状態にする
		TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();
		while (!util.isDone) {
			yield return null;
		}

        // After the util finishes, quest 108 is also marked uncleared with a best point of 0 in
        // the local UserDataManager.
        UserDataManager.Quests[108].is_cleared = 0;
        UserDataManager.Quests[108].best_point = 0;
	}

    protected override IEnumerator Prepare_FromAgitoToIngameTutorial() {
        yield return StartCoroutine(CloseLoginBouns());

		// テストを成功させる用のユーザーデータを作成
		yield return StartCoroutine(CreateUserData_IngameTutorialState(TutorialIngameDef.RTS_CrewDrop));

        GameFunction.SetFunctionEnable(GameFunction.Type.SKIP, false);

        QuestUtil.JumpQuestMap(108 , false, DIALOG_KIND.NONE );
        yield return new WaitForSeconds(2.0f);

        // クエストのデータはめちゃくちゃわかりにくい場合があるのでID確認しておく
        SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");
        // The list position of the entry whose quest_id is 108 is the index the battle helper
        // needs; if no entry matches, no battle starts, but result next is still pressed.
        for( int i = 0; i < quests.Length; i++ ){
            if( quests[i].quest_id == 108 ){
                yield return StartCoroutine(ExecRtsFromStart_ToRtsResult(i , true ));
                break;
            }
        }

		ButtonClickUtil.OnClickBattleResultNext();
	}

}
