/*
 * Runs an integration test that sets gems to 0 and gold to 1000 and then asks for 500 gold, an
 * amount within what is held. No dialog coroutine is started, and there are no test_result or
 * is_test fields. OnFinished, the callback passed to Consume, decides pass or fail from
 * check_resource alone. Setup runs in a fixed order: wait for the network accessor, then set gems,
 * then set gold, then set the parameters.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 温泉に入浴しない場合
/// 消費量　500
/// 温泉入浴してない
/// ゴールド 1000
/// チェック　ゴールドの減少チェック
/// </summary>
public class Consume_gold : ResourceConsumeTestEntity
{
    private string error_message = string.Empty;

    // Use this for initialization
    private IEnumerator Start()
    {
        gameObject.AddComponent<TestNetWorkAccessor>();
        //接続POST成功待ち
        while (TestNetWorkAccessor.ReadyToTest == false)
        {
            // Yields one frame per check until the static ReadyToTest flag is true.
            yield return null;
        }

        //ジェムを所持してる状態に
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(init_resource_gem(0));
        //テストしたいリソースを減らす
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.gold, 1000));
        yield return new WaitForSeconds(2);
        consume_type = ConsumeType.Gold;
        use_amount = 500;
        setting_test_param();
        // Gives check_resource 0 and 500: 0 matches the gems set above, and 500 is 1000 gold minus
        // the 500 asked for.
        check_resource(0, 500);
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
    }

    private void OnFinished(bool consumed)
    {
        // Evaluates whichever callback arrives, since nothing here holds it back.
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
