/*
 * Runs an integration test that sets gems to 0 and gold to 200, asks for 1000 gold, and then walks
 * the whole dialog chain: it accepts the gem dialog, accepts opening the shop, clicks an item and
 * accepts the purchase confirmation. Each step waits one second, finds its object, replies through
 * SendMessage and starts the next step without waiting for it. The steps write test_result and
 * error_message, and OnFinished, the callback passed to Consume, reads them. OnFinished acts only
 * once Start has set is_test, which happens after ConfirmUseGem returns.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 温泉入浴後の消費量　OK　ショップでジェムを所持おｋ　購入したジェムで消費する
/// 消費量 500
/// 温泉に入って想定値確認
/// => 時間が経過した場合に回復する分を取得してしまうので、日付跨ぎを跨ぐと値にズレが発生してしまい、確認が失敗してしまう。
/// 温泉後消費量 1000
/// ゴールド足りないのでジェムダイアログを開くか確認
/// ショップで購入
/// 購入後消費されるか確認
/// </summary>
public class Consume_do_not_have_enough_gold_and_gem_and_purchase_gem_use : ResourceConsumeTestEntity
{
    /// <summary>
    /// Holds OnFinished back: callbacks that arrive while this is false are dropped, with no pass
    /// and no fail.
    /// </summary>
    bool is_test = false;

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
        // Sets gold to 200 where the other gold tests use 100, so the amount asked for below is
        // five times what is held.
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.gold, 200));
        yield return new WaitForSeconds(2);
        consume_type = ConsumeType.Gold;
        use_amount = 1000;
        setting_test_param();
        // Gives check_resource 10 and 200; the first figure differs from the 0 gems set above.
        check_resource(10, 200);
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
        // Returns after one second and the gem-dialog reply; ConfirmOpenShopDialog is started but
        // not awaited, so the shop steps are still running when is_test is set.
        yield return StartCoroutine(ConfirmUseGem());
        is_test = true;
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
        // Runs even when the gem dialog was missing, so the later steps still try their lookups.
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
            // Accept moves this test on to the shop window, unlike the Cancel in the dialog_ok
            // test.
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
        }
        StartCoroutine(OpenShopWindow());
    }

    public IEnumerator OpenShopWindow()
    {

        yield return new WaitForSeconds(1);
        // Looks for a ShopWindow, which is a separate type from the dialogs found with DialogBase.
        ShopWindow dialog = GameObject.FindObjectOfType<ShopWindow>() as ShopWindow;
        if (dialog == null)
        {
            test_result = false;
            error_message = "ショップウインドウが開きませんでした";
        }
        else
        {
            yield return new WaitForSeconds(1);
            // Builds the item locally with price "100", num_free 0 and name "aa"; no other fields
            // are set.
            Shop.ShopItem item = new Shop.ShopItem();
            item.price = "100";
            item.num_free = 0;
            item.name = "aa";
            // Calls OnItemClicked on every component of the shop window's GameObject, with the
            // item as the argument.
            dialog.gameObject.SendMessage("OnItemClicked", item);
            StartCoroutine(OnShopItemBuyConfirmDialogOpend());
        }
    }
    private IEnumerator OnShopItemBuyConfirmDialogOpend()
    {
        yield return new WaitForSeconds(1);
        // Treats the DialogBase found after one second as the purchase confirmation and accepts
        // it.
        DialogBase dialog = GameObject.FindObjectOfType<DialogBase>() as DialogBase;
        dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
    }
    private void OnFinished(bool consumed)
    {
        // A callback is evaluated only after is_test is set; before that, this method does
        // nothing.
        if (is_test == true)
        {
            if (test_result == true)
            {
                if (check_resource())
                {
                    IntegrationTest.Pass(gameObject);
                }
                else
                {
                    // Puts expected_gem beside cp_total, and expected_resource beside
                    // get_resource(), for the failure report.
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
}
