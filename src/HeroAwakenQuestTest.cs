/*
 * Starts a coroutine named TestMethod and logs on each frame once test_finish is set. ExtendTime
 * adds seconds, one by default, to the timeout of the test that the UnityTest runner is currently
 * executing.
 */
using UnityEngine;
using UnityTest;

public class HeroAwakenQuestTest : MonoBehaviour
{
    private GameObject go_test_network_accessor;
    private bool test_finish;

    private ConnectBase m_Connector = new ConnectBase();

    // Use this for initialization
    void Start()
    {
        StartCoroutine("TestMethod");
    }

    // Update is called once per frame
    void Update()
    {
        if (test_finish)
            Debug.Log("TEST FINISH!");
    }

    private void ExtendTime(float time = 1)
    {
        var runner = UnityEngine.Object.FindObjectOfType<TestRunner>();   // こいつで今の実行Testを取得可能
        var tc = runner.currentTest;
        tc.timeout += time;
    }
}
