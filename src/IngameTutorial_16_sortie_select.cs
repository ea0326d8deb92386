/*
 * After the login bonus closes, adds hero 10201272 and waits for the util. It then jumps to quest
 * 103 on the map and presses quest detail start for it. PhaseTest waits 5 s and then closes the
 * tutorial explanation.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_16_sortie_select : IngameTutorialTestBase {
    protected override IEnumerator Prepare_FromAgitoToIngameTutorial() {
        yield return StartCoroutine(CloseLoginBouns());

        GameObject go = new GameObject("util");
        TestUserDataAddtionUtil util = go.AddComponent<TestUserDataAddtionUtil>();
        int[] ids = { 10201272 };
        util.AddUserDataHero(ids);

        while (!util.isDone) {
            yield return null;
        }

        QuestUtil.JumpQuestMap( 103 , false, DIALOG_KIND.NONE );
        yield return new WaitForSeconds(2.0f);

        // Reads the private quest list by reflection and matches quest_id 103 to get the list
        // position that OnClickQuestDetailStart takes; if nothing matches, nothing is pressed.
        SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");
        for( int i = 0; i < quests.Length; i++ ){
            if (quests[i].quest_id == 103) {
                ButtonClickUtil.OnClickQuestDetailStart(i);
                yield return new WaitForSeconds(1.0f);
                break;
            }
        }
    }

    protected override IEnumerator PhaseTest() {
        yield return new WaitForSeconds(5.0f);
        yield return StartCoroutine( CloseTutorialExplanation() );
    }
}
