/*
 * Runs an integration test that sets gems to 0 and food to 200, asks for 500 food, accepts the gem
 * dialog, accepts opening the shop, and then closes the shop window without buying. The dialog
 * steps run as a chain of coroutines, each waiting one second before it looks for its object and
 * starts the next one. The steps write test_result and error_message, which OnFinished, the
 * callback passed to Consume, reads to decide the outcome. Unlike the purchase variant, nothing
 * holds OnFinished back, so the first callback it receives is evaluated.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 温泉入浴後の消費量　OK　ショップでジェムを所持おｋ　ジェムを購入しないでショップを閉じる
/// 消費量 250
/// 温泉に入って想定値確認
/// => 時間が経過した場合に回復する分を取得してしまうので、日付跨ぎを跨ぐと値にズレが発生してしまい、確認が失敗してしまう。
/// 温泉後消費量 OK
/// 食料ある場合は食料分跳びつつ、ジェムが足りない場合はジェムダイアログを開くか確認
/// ショップを起動
/// ショップを閉じる
/// ショップウインドウが消えることを確認する
/// </summary>
public class Consume_do_not_have_enough_food_and_gem_shop_close : ResourceConsumeTestEntity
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
        yield return StartCoroutine(init_resource_gem(0));
        //テストしたいリソースを減らす
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.food, 200));
        consume_type = ConsumeType.Food;
        use_amount = 500;
        setting_test_param();
        // Gives check_resource 0 and 200, which match the gem and food values set above and are
        // the same figures as the dialog_ok test.
        check_resource(0, 200);
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
        // Started without waiting, so the dialog chain runs alongside the consume request.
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
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
        }
        // Starts in either branch; if a later step also fails, its message replaces this one.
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
            // Accepting leads this test on to the shop window.
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
        }
        StartCoroutine(OpenShopWindow());
    }

    public IEnumerator OpenShopWindow()
    {

        yield return new WaitForSeconds(1);
        // Looks for a ShopWindow, not a DialogBase, because the shop is a separate window type.
        ShopWindow dialog = GameObject.FindObjectOfType<ShopWindow>() as ShopWindow;
        if (dialog == null)
        {
            test_result = false;
            error_message = "ショップウインドウが開きませんでした";
        }
        else
        {
            // Waits one more second after the window is found and before it is closed.
            yield return new WaitForSeconds(1);
            // Closes the shop directly through its Close method, so no item is clicked and no gems
            // are bought.
            dialog.Close();
        }
    }

    private void OnFinished(bool consumed)
    {
        // A missing dialog or window outweighs the resource check and fails the test with the
        // message recorded last.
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
