/*
 * After the login bonus closes and the quest data util finishes, moves from sim to map. After 2 s
 * it sends OnClick to the button child of area_event_button.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_22_map_event_area : IngameTutorialTestBase {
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
}
