/*
 * Runs an integration test that sets gems to 0 and gold to 100, asks for 500 gold, accepts the gem
 * dialog and then cancels the next dialog. Start awaits gem and gold setup with two-second pauses,
 * sets consume_type and use_amount, and only then calls setting_test_param and check_resource.
 * Consume gets OnFinished as its callback, and ConfirmUseGem runs alongside it. ConfirmUseGem
 * starts ConfirmOpenShopDialog, and both coroutines write test_result and error_message for
 * OnFinished to read.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 消費量 足りないリソースを消費
/// ゴールド　100
/// 消費量 500
/// 温泉に入って1.8倍 900
/// ジェムを補填するダイアログの表示
/// OkButton
/// ジェムを補填するダイアログが表示されることを確認
/// </summary>
public class Consume_do_not_have_enough_gold_and_dialog_ok : ResourceConsumeTestEntity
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
            // Yields one frame per check until the static ReadyToTest flag is true.
            yield return null;
        }
        //ジェムを所持してる状態に
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(init_resource_gem(0));
        //テストしたいリソースを減らす
        yield return new WaitForSeconds(2);
        // Awaited, so gold is set to 100 before the expectations are prepared.
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.gold, 100));
        yield return new WaitForSeconds(2);
        consume_type = ConsumeType.Gold;
        use_amount = 500;
        setting_test_param();
        // Gives check_resource 0 and 100, the same values that were just set up.
        check_resource(0, 100);
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
        // Not awaited, so Start ends here while the dialog chain keeps running.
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
            // Accept presses OK on the gem dialog; the next step then looks for a second dialog.
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
        }
        // Starts in either branch; if both lookups fail, the second message is the one that is
        // reported.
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
            // Cancel declines the second dialog, so this test never looks for a shop window.
            dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Cancel);
        }
    }

    private void OnFinished(bool consumed)
    {
        // A recorded dialog failure takes priority over the resource comparison.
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
