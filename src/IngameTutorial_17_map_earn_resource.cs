/*
 * Reaches the map earn-resource tutorial by playing quest 202 to a forced result. After closing
 * the login bonus and turning off skip, it moves to the map and waits until the last quest ID
 * reads 201. It then jumps to quest 202 and runs the RTS flow. Finally it presses through the
 * result, the friend prompt, the drama, the clear direction and a system dialog.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_17_map_earn_resource : IngameTutorialTestBase {

    /// <summary>
    /// Used both for the map jump and to find the quest's list position.
    /// </summary>
    private const int QUEST_ID = 202;

    /// <summary>
    /// After 3 s, polls each frame, with no timeout, until GetLastQuestId returns 201.
    /// </summary>
    protected IEnumerator skip_hub() {
        yield return new WaitForSeconds(3.0f);
        while (true) {
            if (QuestUtil.GetLastQuestId() == 201) {
                break;
            }
            yield return null;
        }
    }

    protected override IEnumerator Prepare_FromAgitoToIngameTutorial() {
        yield return StartCoroutine(CloseLoginBouns());
        GameFunction.SetFunctionEnable(GameFunction.Type.SKIP, false);

        yield return StartCoroutine(CreateUserData_IngameTutorialState(TutorialIngameDef.MAP_EarnResource));

        ButtonClickUtil.OnClickSim2Map();
        yield return new WaitForSeconds(2.0f);

        yield return StartCoroutine(skip_hub());
        yield return new WaitForSeconds(2.0f);

        QuestUtil.JumpQuestMap(QUEST_ID, false, DIALOG_KIND.NONE);
        yield return new WaitForSeconds(2.0f);

        SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");
        for (int i = 0; i < quests.Length; i++)
        {
            if (quests[i].quest_id == QUEST_ID)
            {
                yield return StartCoroutine(ExecRtsFromStart_ToRtsResult(i, true));
                break;
            }
        }

		ButtonClickUtil.OnClickBattleResultNext();
        yield return new WaitForSeconds(1.0f);
        // m_ui_result is read by reflection after the first next press. If it is non-null, a
        // second next press and a 1 s wait follow; if it is null, that press is skipped.
        UIResult ui_result = (UIResult)TestUtil.GetValue<BtlMain>(BtlMain.GetBtlMain() , "m_ui_result");
        if (ui_result != null) {
	        ButtonClickUtil.OnClickBattleResultNext();
            yield return new WaitForSeconds(1.0f);
        }
		// The rest is a fixed chain: friend no, 3 s, drama skip, 3 s, clear direction, 5 s, system
		// dialog OK. Each step relies only on its delay.
		ButtonClickUtil.OnClickBattleResultFriendNo();
		yield return new WaitForSeconds(3.0f);
        ButtonClickUtil.OnClickDramaSkip();
        yield return new WaitForSeconds(3.0f);
        ButtonClickUtil.OnTapClearDirection();
		yield return new WaitForSeconds(5.0f);
        ButtonClickUtil.OnClickSystemDialogOK();
    }
}
