/*
 * Runs an integration test that sets gems to 0 and food to 1000 and then asks for 500 food, an
 * amount within what is held. No dialog coroutine is started, so the test result depends only on
 * OnFinished, the callback passed to Consume, and the check_resource result it sees. Start adds
 * the network accessor and waits for it before any setup, and each setup step is awaited with
 * pauses in between.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 温泉に入浴しない場合
/// 食料足りる場合
/// 消費量　500
/// 温泉 使わない
/// 食料 1000
/// チェック　食料の減少を確認
/// </summary>
public class Consume_food : ResourceConsumeTestEntity
{

    private GameObject go_test_network_accessor = null;

    private string error_message = string.Empty;

    // Use this for initialization
    private IEnumerator Start()
    {
        // Added without the short initial wait that the dialog tests use.
        gameObject.AddComponent<TestNetWorkAccessor>();
        //接続POST成功待ち
        while (TestNetWorkAccessor.ReadyToTest == false)
        {
            yield return null;
        }

        //ジェムを所持してる状態に
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(init_resource_gem(0));
        //テストしたいリソースを減らす
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.food, 1000));
        yield return new WaitForSeconds(2);
        consume_type = ConsumeType.Food;
        use_amount = 500;
        setting_test_param();
        // Gives check_resource 0 and 500: 0 matches the gems set above, and 500 is the 1000 food
        // minus the 500 asked for.
        check_resource(0, 500);
        // Nothing runs after this call, because with food to spare the test needs no dialog
        // replies.
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
    }

    private void OnFinished(bool use)
    {
        // With no dialog state to check, any callback is judged by check_resource alone.
        if (check_resource())
        {
            IntegrationTest.Pass(gameObject);
        }
        else
        {
            // Puts expected_gem beside cp_total, and expected_resource beside get_resource(), for
            // the failure report.
            error_message = string.Format("消費量が想定外:ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}", expected_gem, UserDataManager.Cp.cp_total, consume_type, expected_resource, get_resource());
            IntegrationTest.Fail(gameObject, error_message);
        }
    }
}
