/*
 * Runs an integration test that sets gems to 0 and gold to 100, asks for 500 gold, and cancels the
 * gem dialog. Start awaits each setup coroutine with two-second pauses, then calls Consume with
 * OnFinished as the callback and starts ConfirmUseGem. ConfirmUseGem makes the only scripted reply
 * and records a failure if no dialog is found. OnFinished passes the test only when no failure was
 * recorded and check_resource succeeds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 消費量 足りないリソースを消費
/// ゴールド 100
/// 消費量 500
/// 温泉に入って1.8倍 900
/// ジェムを補填するダイアログの表示
/// CloseButton
/// 消費量が温泉で変更される前に戻ってる事を確認
/// </summary>
public class Consume_do_not_have_enough_gold_and_dialog_close : ResourceConsumeTestEntity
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
        // Sets gold rather than food; this is the gold counterpart of the food tests.
        yield return StartCoroutine(init_resource(TestDbgUserDataRequest.col_type.gold, 100));
        yield return new WaitForSeconds(2);
        consume_type = ConsumeType.Gold;
        use_amount = 500;
        setting_test_param();
        // Gives check_resource 0 and 100, which match the gem and gold values set above, so
        // neither figure differs from the setup.
        check_resource(0, 100);
        ResourceConsumeManager.Consume(consume_type, use_amount, OnFinished,true, DbgDbgConsumeResourceRequest.Create(use_amount,dbg_param_type));
        // Started without waiting, so its one-second wait overlaps the consume request.
        StartCoroutine(ConfirmUseGem());
    }

    /// <summary>
    /// ジェムで補填する？ダイアログの確認
    /// キャンセルボタンを押す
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
			// Cancel, unlike Accept in the other gold tests, ends the dialog chain here.
			dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Cancel);
        }
    }

    private void OnFinished(bool consumed)
    {
        // A missing gem dialog fails the test, whatever the resources show.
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
