/*
 * Integration test that loads sample base and user data into the data managers and instantiates
 * the player parameter bar prefab. It then attaches a GaugeAnimation to the bar's coin and food
 * gauges and plays four timed pairs of animations. TestMethod finds the clone by its "(Clone)"
 * name, and Update asserts test_result once test_finish is set.
 */
using UnityEngine;
using System.Collections;

public class GaugeAnimationTest4Integration : MonoBehaviour
{
    private GameObject go = null;
    private UISprite uisp = null;
    private UILabel uila = null;
    private bool test_result = true;
    private bool test_finish = false;

    // Use this for initialization
    void Start()
    {
        // Sample data is installed before the bar prefab is instantiated.
        var bd = TestUtil.CreateBaseDataFromJSON("Assets/Editor/TestCase/JSON/BaseData_sample.json");
        BaseDataManager.SetBaseData(bd);
        var ud = TestUtil.CreateUserDataFromJSON("Assets/Editor/TestCase/JSON/UserData_sample.json");
        UserDataManager.SetUserData(ud, false);

        var path = "Assets/Resources/Prefabs/Interfaces/Common/common_pl_parameter.prefab";
        var bar = (GameObject)Resources.LoadAssetAtPath(path, typeof(GameObject));
        // The new object is not kept here, so TestMethod locates it again by name.
        var bar_new = GameObject.Instantiate(bar) as GameObject;
        StartCoroutine("TestMethod");
    }

    // Update is called once per frame
    void Update()
    {
        if (test_finish)
        {
            Debug.Log("TEST FINISH!");
            StopCoroutine("TestMethod");
            IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
        }
    }

    private IEnumerator TestMethod()
    {
        // Polls every 0.1 seconds until the instantiated bar appears under its clone name.
        while (GameObject.Find("common_pl_parameter(Clone)") == null)
            yield return new WaitForSeconds(0.1f);

        var bar_new = GameObject.Find("common_pl_parameter(Clone)");
        // Both gauges must sit under the "anc_top_left" child of the bar.
        var root_resource_coin = bar_new.transform.FindChild("anc_top_left").FindChild("root_resource_coin");
        var root_resource_food = bar_new.transform.FindChild("anc_top_left").FindChild("root_resource_food");

        GaugeAnimation ga_coin = SetGaugeAnimation(root_resource_coin);
        GaugeAnimation ga_food = SetGaugeAnimation(root_resource_food);

        // Coin and food get identical arguments, and each pair is followed by a wait of 1.5 or 2
        // seconds before the next pair starts.
        ga_coin.Play(0, 1000, 1000, false, null);
        ga_food.Play(0, 1000, 1000, false, null);
        yield return new WaitForSeconds(1.5f);

        ga_coin.Play(999, 0, 1000, false, null);
        ga_food.Play(999, 0, 1000, false, null);
        yield return new WaitForSeconds(2f);

        ga_coin.Play(0, 2500, 1000, true, null);
        ga_food.Play(0, 2500, 1000, true, null);
        yield return new WaitForSeconds(2f);

        ga_coin.Play(1500, 0, 1000, true, null);
        ga_food.Play(1500, 0, 1000, true, null);
        yield return new WaitForSeconds(2f);

        test_finish = true;

        // No yield comes between setting the flag and this line, so the bar is destroyed in the
        // same step.
        GameObject.Destroy(bar_new);
    }

    /// <summary>
    /// Adds a GaugeAnimation to the resource root and gives it the UISprite of the "bar" child and
    /// the UILabel of the "txt" child. Both children must exist, or the component lookups fail.
    /// </summary>
    public GaugeAnimation SetGaugeAnimation(Transform root_resource)
    {
        var ga = root_resource.gameObject.AddComponent<GaugeAnimation>();
        var bar = root_resource.FindChild("bar");
        var val = root_resource.FindChild("txt");
        var sprite = bar.GetComponent<UISprite>();
        var label = val.GetComponent<UILabel>();
        ga.Set(sprite, label, 1f);
        return ga;
    }
}
