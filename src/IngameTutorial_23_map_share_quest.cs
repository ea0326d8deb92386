/*
 * After the login bonus closes and the quest data util finishes, moves to the map and presses the
 * button child of area_event_button. PhaseTest waits 4 s and then closes the tutorial explanation.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_23_map_share_quest : IngameTutorialTestBase {
    protected override IEnumerator Prepare_FromAgitoToIngameTutorial() {
        yield return StartCoroutine(CloseLoginBouns());

        TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
        util.CrearAllQuest();
        while (!util.isDone) {
            yield return null;
        }

        ButtonClickUtil.OnClickSim2Map();
        yield return new WaitForSeconds(2.0f);

        GameObject go_event_button = GameObject.Find("area_event_button");
        go_event_button.transform.FindChild("button").gameObject.SendMessage("OnClick");
	}

    protected override IEnumerator PhaseTest() {
        yield return new WaitForSeconds(4.0f);
        yield return StartCoroutine(CloseTutorialExplanation());
    }
}
