/*
 * Runs an integration test that sets gems to 0 and gold to 100, asks for 500 gold, accepts the gem
 * dialog, accepts opening the shop, and then closes the shop window without buying. A chain of
 * coroutines does the steps, each waiting one second before it looks up its object and starts the
 * next one. The steps write test_result and error_message. OnFinished, the callback given to
 * Consume, checks those fields first and check_resource second. Nothing delays OnFinished here, so
 * whichever callback arrives first decides the result.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 温泉入浴後の消費量　OK　ショップでジェムを所持おｋ　ジェムを購入しないでショップを閉じる
/// 消費量 500
/// 温泉に入って想定値確認
/// => 時間が経過した場合に回復する分を取得してしまうので、日付跨ぎを跨ぐと値にズレが発生してしまい、確認が失敗してしまう。
/// 温泉後消費量 900
/// ゴールド足りないのでジェムダイアログを開くか確認
/// ショップを起動
/// ショップを閉じる
/// ショップウインドウが消えることを確認する
/// </summary>
public class Consume_do_not_have_enough_gold_and_gem_shop_close : ResourceConsumeTestEntity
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
        yield return new WaitForSeconds(2);
        // Awaited, so gold is 100 before setting_test_param and check_resource run.
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.gold, 100));
        yield return new WaitForSeconds(2);
        consume_type = ConsumeType.Gold;
        use_amount = 500;
        setting_test_param();
        // Gives check_resource 0 and 100, the same values set above, matching the gold dialog
        // tests.
        check_resource(0, 100);
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
        // Started without waiting, so the dialog chain overlaps the consume request.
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
        // Starts in either branch; a failure in a later step replaces this step's message.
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
            // Accept leads this test on to the shop window instead of stopping at the dialog.
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
        }
        StartCoroutine(OpenShopWindow());
    }

    public IEnumerator OpenShopWindow()
    {

        yield return new WaitForSeconds(1);
        // Looks for a ShopWindow rather than a DialogBase.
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
            // Closes the shop through Close, so no item is clicked and no purchase is made.
            dialog.Close();
        }
    }

    private void OnFinished(bool consumed)
    {
        // A failed lookup in any step outweighs the resource comparison.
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
