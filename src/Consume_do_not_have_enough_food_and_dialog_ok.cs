/*
 * Runs an integration test that sets gems to 0 and food to 200, asks for 500 food, accepts the gem
 * dialog and then cancels the next dialog. Start prepares the state through the base class
 * coroutines, calls ResourceConsumeManager.Consume with OnFinished as its callback, and starts
 * ConfirmUseGem. ConfirmUseGem chains into ConfirmOpenShopDialog. Both coroutines write
 * test_result and error_message, and OnFinished reads them to choose between pass and fail.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 消費量 足りないリソースを消費
/// 食料 200
/// 消費量 500
/// 温泉に入って1.8倍 900
/// ジェムを補填するダイアログの表示
/// OkButton
/// ジェムを補填するダイアログが表示されることを確認
/// </summary>
public class Consume_do_not_have_enough_food_and_dialog_ok : ResourceConsumeTestEntity
{
    private GameObject go_test_network_accessor = null;

    private bool test_result = true;

    private string error_message = string.Empty;

    // Use this for initialization
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.AddComponent<TestNetWorkAccessor>();
        //接続POST成功待ち
        while (TestNetWorkAccessor.ReadyToTest == false)
        {
            yield return null;
        }
        //ジェムを所持してる状態に
        yield return new WaitForSeconds(2);
        // Each setup coroutine is awaited, so the gem count is set before the food amount, and
        // both are set before the test parameters.
        yield return StartCoroutine(init_resource_gem(0));
        //テストしたいリソースを減らす
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.food, 200));

        consume_type = ConsumeType.Food;
        use_amount = 500;
        // Runs only after consume_type and use_amount are assigned; check_resource is then given 0
        // and 200, which match the gem and food values set above.
        setting_test_param();
        check_resource(0, 200);
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
        // Started without waiting, so its one-second timer runs alongside the consume request that
        // was just issued.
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
        // FindObjectOfType returns a single active DialogBase; if several are open, the call does
        // not fix which one is returned.
        DialogBase dialog = GameObject.FindObjectOfType<DialogBase>() as DialogBase;
        if (dialog == null)
        {
            test_result = false;
            error_message = "ジェムを消費して補填しますかダイアログが開きませんでした";
        }
        else
        {
            // SendMessage calls OnReplied on every component of the dialog's GameObject with
            // Accept, which acts as the OK button press.
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
        }
        // Starts in either branch; if both dialogs are missing, the shop-dialog message overwrites
        // the gem-dialog message.
        StartCoroutine(ConfirmOpenShopDialog());
    }

    public IEnumerator ConfirmOpenShopDialog()
    {
        yield return new WaitForSeconds(1);
        DialogBase dialog = GameObject.FindObjectOfType<DialogBase>() as DialogBase;
        if (dialog == null)
        {
            test_result = false;
            error_message = "ショップを開きますかダイアログが開きませんでした";
        }
        else
        {
            // Cancel declines the second dialog, and this test never looks for a shop window.
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Cancel);
        }
    }

    private void OnFinished(bool consumed)
    {
        // A failure recorded by either dialog coroutine takes priority over the resource check.
        if (test_result == true)
        {
            if (check_resource())
            {
                IntegrationTest.Pass(gameObject);
            }
            else
            {
                // Puts expected_gem beside UserDataManager.Cp.cp_total, and expected_resource
                // beside get_resource(), for the failure report.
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
