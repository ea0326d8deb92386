/*
 * Runs the training tutorial's steps by name-based scene lookups with fixed waits in between. It
 * taps the focus circle and closes the first explanation. It then selects the hero icon in the
 * compose list's dummy cell, confirms with button_02 and closes the second explanation.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_11_sim_training : IngameTutorialTestBase {

    protected override IEnumerator PhaseTest() {

        yield return new WaitForSeconds(2.0f);


        // 訓練所のfocus circleのタップ
        GameObject circle = GameObject.Find("tutorial_focus_circle");
        // If the circle is missing, only a log line is written and PhaseTest ends early; the base
        // flow then goes on to WaitForPhaseEnd without failing the test.
        if (circle != null) {
            circle.transform.FindChild("circle").gameObject.SendMessage("OnClick");
            yield return new WaitForSeconds(2.0f);
        }
        else {
            Debug.Log("訓練所アイコンにfocus circleが出てない");
            yield break;
        }


        yield return StartCoroutine(CloseTutorialExplanation());
		

        // ちゃんと訓練所に遷移した
        yield return new WaitForSeconds(3.0f);

        GameObject go_compose_select = GameObject.Find("compose_select");
        // This is a fixed hierarchy path, so if any part of the layout changes, FindChild returns
        // null and the .gameObject access throws.
        GameObject go_select_hero = go_compose_select.transform.FindChild("root/compose_list_part/root/bg/root_panel/grid/dummy_cell/hero_icon(Clone)").gameObject;
        
        go_select_hero.gameObject.SendMessage("OnClick");
        yield return new WaitForSeconds(6.0f);

        GameObject go_ok_button = go_compose_select.transform.FindChild("root/button_02").gameObject;
        go_ok_button.gameObject.SendMessage("OnClick");
        yield return new WaitForSeconds(5.0f);

        yield return StartCoroutine(CloseTutorialExplanation());
        yield return new WaitForSeconds(2.0f);
    }
}
