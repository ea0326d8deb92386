/*
 * Runs an integration test that sets gems to 10 and food to 200, asks for 500 food, and accepts
 * the single gem dialog. Start waits two seconds between the setup steps and logs the gem total
 * before it sets the expectations. It then calls Consume with OnFinished as the callback and
 * starts ConfirmUseGem, which looks for one dialog and does not chain any further. OnFinished
 * fails the test if that dialog was missing; otherwise it compares the resources through
 * check_resource.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 温泉に入浴しない場合
/// 食料足りないときジェムで補填
/// ジェム 10
/// 食料 200
/// 消費量 500
/// 温泉に入って倍率で食料の30％分ならす。or 倍率の計算して500を超えたら500で返す。
/// => 時間が経過した場合に回復する分を取得してしまうので、日付跨ぎを跨ぐと値にズレが発生してしまい、確認が失敗してしまう。
/// 消費する食料 200
/// 補填するジェム 300　
/// 補填ダイアログボタンタップ
/// </summary>
public class Consume_do_not_have_enough_food_and_use_gem : ResourceConsumeTestEntity
{

    private GameObject go_test_network_accessor = null;

    private bool test_result = true;

    private string error_message = string.Empty;

    // Use this for initialization
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);
        gameObject.AddComponent<TestNetWorkAccessor>();
        //接続POST成功待ち
        while (TestNetWorkAccessor.ReadyToTest == false)
        {
            yield return null;
        }

        //ジェムを所持してる状態に
        yield return new WaitForSeconds(2);
        // Gives the account 10 gems; the other food tests in this set start with 0.
        yield return StartCoroutine(init_resource_gem(10));
        //テストしたいリソースを減らす
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.food, 200));
        yield return new WaitForSeconds(2);
		// Logs UserDataManager.Cp.cp_total after setup, so the gem count at this point shows in
		// the console next to any later failure report.
		Debug.Log(UserDataManager.Cp.cp_total);
        consume_type = ConsumeType.Food;
        use_amount = 500;
        setting_test_param();
        // Gives check_resource 6 and 0. The second figure is 0 here, while the cancel and
        // shop-close tests pass the untouched 200.
        check_resource(6, 0);
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
        // Started without waiting; the only dialog reply in this test happens one second later.
        StartCoroutine(ConfirmUseGem());
    }

    /// <summary>
    /// ジェムで補填する？ダイアログの確認
    /// OKボタンを押す
    /// </summary>
    /// <returns></returns>
    public IEnumerator ConfirmUseGem()
    {
        yield return new WaitForSeconds(1);
        DialogBase dialog = GameObject.FindObjectOfType<DialogBase>() as DialogBase;
        if (dialog == null)
        {
            test_result = false;
            error_message = "ジェムを消費して補填しますかダイアログが開きませんでした";
        }
        else
        {
            // Accept is the last scripted reply, because ConfirmUseGem starts no follow-up step
            // here.
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
        }
    }

    private void OnFinished(bool consumed)
    {
        // Only the gem dialog lookup can set test_result to false in this test.
        if (test_result == true)
        {
            if (check_resource())
            {
                IntegrationTest.Pass(gameObject);
            }
            else
            {
                // Puts expected_gem beside cp_total, and expected_resource beside get_resource(),
                // for the failure report.
                error_message = string.Format("消費量が想定外:ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}", expected_gem, UserDataManager.Cp.cp_total, consume_type, expected_resource, get_resource());
                IntegrationTest.Fail(gameObject, error_message);
            }
        }
        else
        {
            IntegrationTest.Fail(gameObject, error_message);
        }
    }
}
