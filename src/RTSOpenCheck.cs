/*
 * For each base-data quest whose id lies within [check_quest_id, check_quest_id_end], it starts
 * the quest from the map with a friend and skips dramas. During the battle it watches for ship
 * clashes and toggles the player debug flags for invincibility. It then waits for the result
 * window and compares the server drop count with the client reward count. Setup runs once before
 * the loop: break detection, the tutorial request, clearing quests, and a stamina cap of 100.
 * Update turns test_finish and isSccess into Pass or Fail and records debug breaks.
 * RTSOpenCheckUtil provides coroutine helpers for map navigation. The last class separately
 * consumes 500 food while holding 200 food and 0 gems, then cancels the gem dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RTSOpenCheck : RTSOpenCheckUtil {

	/// <summary>
	/// Set once every quest has been processed. Update then reports the result on every frame.
	/// </summary>
	protected bool test_finish;

    /// <summary>
    /// Both bounds are inclusive, and both default to 101, so only quest 101 is checked unless they
    /// are changed.
    /// </summary>
    public int check_quest_id = 101;
    public int check_quest_id_end = 101;

    // 計測用変数
    protected System.DateTime start_system_time;
    protected System.DateTime end_system_time;
    // 成功フラグ
    protected bool isSccess = true;
    /// <summary>
    /// Also read by the clash handlers and the log lines, so they report the quest in progress.
    /// </summary>
    protected int target_quest_id;

    IEnumerator Start () {
        // Stays set for the whole run; Update clears it once test_finish is set.
        TestDefine.TEST_BREAK_INVALID = true;

        gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds (3f);
        // インフォウィンドウを閉じる
        ButtonClickUtil.OnClickInfoWindowBackButton();
        yield return new WaitForSeconds (1f);

        // スキップ無効化
        GameFunction.SetFunctionEnable(GameFunction.Type.SKIP, false);

        // インゲーム導入スキップ
        yield return StartCoroutine(open_ingame_tutorial());

        // 一度クエストデータを全クリアする
        var util = gameObject.AddComponent<TestQuestDataChangeUtil> ();
        // Waits for the clear to finish before the quest list is built.
        util.CrearAllQuest ();
        while (!util.isDone) {
            yield return null;
        }

        // 検査対象クエストIDのリストを作成
        var quest_list = new List<SvQuestData>();
        foreach(var quest in BaseDataManager.GetBaseData().questList.Values) {
            if(check_quest_id <= quest.id &&  quest.id <= check_quest_id_end ) {
                quest_list.Add(quest);
            }
        }

        // スタミナ上限を多めに
        var userParamUtil = gameObject.AddComponent<TestUserDataUpdateUtil>();
        // Raising the cap first gives the refills inside the loop, which set stamina to
        // stamina_max, a value of at least 100.
        userParamUtil.UpdateStaminaMax(100);
        while (!userParamUtil.isDone) {
            yield return null;
        }

        // 作成したリストを元にスキップマクロを適用
        foreach (var quest in quest_list) {
            start_system_time = System.DateTime.Now;
            target_quest_id = quest.id;
            Debug.Log("=====--- OpenCheck quest id:" + target_quest_id + "---=====");


			// スタミナ量に合わせて補充
			if (quest.stamina_cost >= UserDataManager.Param.stamina) {
                userParamUtil.UpdateStamina(UserDataManager.Param.stamina_max);
                while (!userParamUtil.isDone) {
                    yield return null;
                }
            }

            yield return new WaitForSeconds(0.3f);

            // クエストオープンチェック中
            QuestUtil.JumpQuestMap(quest.id, false);

            yield return new WaitForSeconds(2f);

			// 対象クエストのクエスト番号を取得
			var quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list,"m_quest_list");
			for(int l=0;l<quests.Length;l++){
				if(quests[l].quest_id == target_quest_id){
					ButtonClickUtil.OnClickQuestDetailStart(l);
					yield return new WaitForSeconds(1f);
					break;
				}
			}

            ButtonClickUtil.OnClickSortieSelectStart();
            yield return new WaitForSeconds(1f);
            
            ButtonClickUtil.OnClickYesNoDialogYes();
            yield return new WaitForSeconds(1f);

            ButtonClickUtil.OnClickSortieSelectFriend();

            // 開始ドラマスキップ
            if (quest.start_drama_name != string.Empty) {
                yield return StartCoroutine(DramaSkip(target_quest_id));
            }

            // バトル開始待ち
            while (
                    BtlMain.GetBtlMain() == null ||
                    (int)BtlMain.GetBtlMain().m_mode < (int)BtlMain.PHASE.BATTLE_START
                )
            {
                yield return null;
            }

            // 値を登録
            foreach (var pl in BtlMain.GetBtlMain().m_player)
            {
                foreach (var ship in pl.m_ship)
                {
                    // A clash counts as a failure only before the mode reaches BATTLE_END.
                    ship.eventClashed += (obj) => {
                        if ((int)BtlMain.GetBtlMain().m_mode < (int)BtlMain.PHASE.BATTLE_END)
                        {
                            isSccess = false;
                            Debug.LogError(string.Format(">>>>>>>>> 船が衝突しています. quest_id:{0}", target_quest_id));
                        }
                    };
                }
            }

			yield return new WaitForSeconds(5f);

            // バトル開始待機が無くなったら戦闘開始
			ButtonClickUtil.OnClickBattleStart();

            // 無敵にする
            BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK = !BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK;
            BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;

            // バトル終了待ち
            bool result_wait = true;
			// Polls every 0.5 s. After the window appears, one more pass runs before the loop
			// exits.
			while (result_wait) {
				GameObject go_result_window = GameObject.Find ("result_window");
				if (go_result_window == null) {
					yield return new WaitForSeconds(0.5f);
				} else {
					result_wait = false;
					yield return new WaitForSeconds(0.5f);
				}

                end_system_time = System.DateTime.Now;
                System.TimeSpan battlespan = end_system_time - start_system_time;
                // Seconds is only the seconds part of the span, so this holds for any poll at 50.x
                // s, 1 min 50.x s and so on.
                if (battlespan.Seconds == 50)
                {
                    // If the battle hasn't ended, every live enemy ship and hero is killed so the
                    // result window can appear.
                    if (!(BtlMain.GetBtlMain().m_game_param.m_is_end))
                    {
                        foreach (var pl in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship)
                        {
                            if (pl.IsLive())
                            {
                                pl.DebugDead();
                            }
                        }
                        foreach (var hero in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_hero)
                        {
                            if (hero.IsLive())
                            {
                                hero.SetDead(0.1f);
                            }
                        }
                    }
                }
            }

            // 無敵解除
            BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK = !BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK;
            BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;

            // リザルトスキップ
            ButtonClickUtil.OnClickBattleResultNext ();
			yield return new WaitForSeconds(2f);

            // ドロップ数の確認
            int sv_item_count = CalcItemDropCount_SV();
            int cl_item_count = CalcItemDropCount_CL();
            if (sv_item_count != cl_item_count)
            {
                isSccess = false;
                Debug.LogError(string.Format(">>>>>>>>> アイテムドロップ数がCLとSVで一致していません. quest_id:{0} CL:{1} SV:{2}",
                    target_quest_id, cl_item_count, sv_item_count));
            }

            // Reads the private m_ui_result. If it is still present, Next is pressed a second
            // time.
            UIResult ui_result = (UIResult)TestUtil.GetValue<BtlMain>(
                                            BtlMain.GetBtlMain(), "m_ui_result");
            if (ui_result != null)
            {
                ButtonClickUtil.OnClickBattleResultNext();
                yield return new WaitForSeconds(2f);
            }

            // フレンド申請してない
            ButtonClickUtil.OnClickBattleResultFriendNo();

            // 終了ドラマスキップ
            if (quest.end_drama_name != string.Empty)
            {
                yield return StartCoroutine(DramaSkip(target_quest_id));
            }

            yield return new WaitForSeconds(4f);

            // 経過時間分テストの時間を延長
            end_system_time = System.DateTime.Now;
            System.TimeSpan span = end_system_time - start_system_time;
            // Extends the test timeout by the whole time this quest took.
            TestNetWorkAccessor.ExtendTime((float)span.TotalSeconds);
        }

        test_finish = true;  
    }

    void Update() {
        // Clearing the flag makes each break get logged and counted once.
        if (TestDefine.TEST_BREAK_FLAG)
        {
            TestDefine.TEST_BREAK_FLAG = false;
            isSccess = false;
            Debug.LogError(">>>>>>>>> Debug Break発生 :" + target_quest_id);
        }
        if (test_finish)
        {
            TestDefine.TEST_BREAK_INVALID = false;
            if (isSccess)
            {
                IntegrationTest.Pass(gameObject);
            }
            else
            {
                IntegrationTest.Fail(gameObject, "エラーが発生しました");
            }
        }
    }

    /// <summary>
    /// Repeats Update's break check, then logs target_quest_id as a quest where progress may have
    /// stalled.
    /// </summary>
    void OnDestory()
    {
        if (TestDefine.TEST_BREAK_FLAG)
        {
            TestDefine.TEST_BREAK_FLAG = false;
            isSccess = false;
            Debug.LogError(">>>>>>>>> Debug Break発生 :" + target_quest_id);
        }
        Debug.LogError(target_quest_id + "にて進行不能エラーの可能性");
    }

    /// <summary>
    /// Waits 4 s, then tries the skip button up to ten times 1 s apart and stops at the first
    /// successful click. After about 14 s with no success it logs an error.
    /// </summary>
    IEnumerator DramaSkip(int quest_id)
    {
        yield return new WaitForSeconds(4f);

        bool is_toutch = false;

        for (int l = 0; l < 10; l++)
        {
            if (ButtonClickUtil.OnClickDramaSkip())
            {
                is_toutch = true;
                yield break;
            }

            yield return new WaitForSeconds(1f);
        }

        if (!is_toutch)
        {
            Debug.LogError("ドラマがスキップできません.quest_id:" + quest_id);
        }
        yield return null;
    }

    /// <summary>
    /// アイテムドロップ数を求める
    /// </summary>
    /// <returns></returns>
    private int CalcItemDropCount_SV()
    {
        int count = 0;
        foreach (var dat in GameWork.s_btl_start_data.player_data[1].ship_data)
        {
            var ship_all_data = dat.ship_all_data;
            // CheckDrop
            if (ship_all_data.is_drop == 1)
            {
                count++;
            }

            foreach(var soldier in ship_all_data.soldiers)
            {
                if(soldier.hero.is_drop == 1)
                {
                    count++;
                }
            }

        }
        count += GameWork.s_btl_start_data.quest_battle_response.sp_ship_num;

        return count;
    }

    /// <summary>
    /// アイテムドロップ数を求める
    /// </summary>
    /// <returns></returns>
    private int CalcItemDropCount_CL()
    {
        // The sum of the result's reward_list and crew_list lengths.
        int count = 0;
        var result = GameWork.s_btl_result_data.result_data;
        count += result.reward_list.Length;
        count += result.crew_list.Length;
        return count;
    }
}

public class RTSOpenCheckUtil : MonoBehaviour
{
    // drama が存在したか？
    public bool exist_drama = true;

    // インゲームチュートリアルの開始
    protected IEnumerator open_ingame_tutorial()
    {
        // 一度クリアした事にしておく
        bool is_done = false;
        // The callback sets is_done whatever the success value, so the wait also ends on a failed
        // request.
        new ConnectBase().Request(DbgDbgUserIngameTutorialRequest.Create(0), (bool success, ServerWebResponse resp) =>
        {
            is_done = true;
        }, false, true);
        while (!is_done)
        {
            yield return null;
        }

    }


    /// <summary>
    /// BATTLE_RESULTによるスキップ
    /// </summary>
    /// <returns></returns>
    protected IEnumerator skip_hub(int area_index, int hub_id, int quest_cell_index)
    {
        // Flipped before the three clicks and flipped back after them, so m_quest_skip ends as it
        // began.
        MapMain.Instance.m_quest_skip = !MapMain.Instance.m_quest_skip;
        ButtonClickUtil.OnClickQuestOpen(area_index, hub_id);
        yield return new WaitForSeconds(0.5f);
        ButtonClickUtil.OnClickQuestDetailOpen(quest_cell_index);
        yield return new WaitForSeconds(0.5f);
        ButtonClickUtil.OnClickQuestDetailStart(quest_cell_index);
        yield return new WaitForSeconds(0.5f);
        MapMain.Instance.m_quest_skip = !MapMain.Instance.m_quest_skip;
    }

    /// <summary>
    /// ミッション攻略の流れ
    /// </summary>
    /// <returns></returns>
    protected IEnumerator open_treasure(int area_index, int hub_id)
    {
        // Waits 2 s for any drama, confirms, waits 7 s for the screen change, and presses a system
        // dialog OK only if one responds.
        ButtonClickUtil.OnClickQuestOpen(area_index, hub_id);
        // ドラマが出来たら待つ処理
        yield return new WaitForSeconds (2f);
        ButtonClickUtil.OnClickConfirmDialogOK();
        
        // 画面が変わるのを待つ処理
        yield return new WaitForSeconds (7f);
        if (ButtonClickUtil.OnClickSystemDialogOK()) {
            yield return new WaitForSeconds (1f);
        }

    }


    protected IEnumerator skip_drama()
    {
        // One skip click, then a fixed 10 s wait whether or not the click worked.
        ButtonClickUtil.OnClickDramaSkip();
        yield return new WaitForSeconds(10f); 
    }

}


/// <summary>
/// リソース消費不足時の回避系のテスト
/// </summary>
public class Consume_do_not_have_enough_food_and_dialog_close : ResourceConsumeTestEntity
{
    /// <summary>
    /// Becomes false only when ConfirmUseGem finds no dialog, and error_message then explains why.
    /// </summary>
    bool test_result = true;
    string error_message = string.Empty;

    IEnumerator Start () {
        yield return new WaitForSeconds(0.2f);
        gameObject.AddComponent<TestNetWorkAccessor>();
        while (!TestNetWorkAccessor.ReadyToTest) {
            yield return null;
        }
        yield return new WaitForSeconds(2f);

        //ジェムフード入手は面倒なので事前にジェムは０で初期化しておく方式にする
        yield return StartCoroutine( init_resource_gem(0));
        yield return StartCoroutine( init_resource(TestDbgUserDataRequest.col_type.food, 200));

        //リソースを消費しようとするが，所持量が足りない
        consume_type = ConsumeType.Food;
        use_amount = 500;
        setting_test_param();
        //特に消費しない
        check_resource(0,200);
        ResourceConsumeManager.Consume(consume_type, use_amount,
                                                                                       (bool isConsumed)=> OnFinished(isConsumed),true,  
                                                                                       DbgDbgConsumeResourceRequest.Create(use_amount, dbg_param_type), null);

        // Runs in parallel with the consume request; Start doesn't wait for it.
        StartCoroutine(ConfirmUseGem());

    }
    
    public IEnumerator ConfirmUseGem() {
        //ダイアログが出るまで待つ
        yield return new WaitForSeconds(1f);
        // After 1 s, takes any DialogBase in the scene and closes it by sending a Cancel reply.
        var dialog =  FindObjectOfType<DialogBase>();
        if(dialog == null) {
            test_result = false;
            error_message = "ジェムを消費して補填しますかダイアログが開きませんでした";
        } else {
            //キャンセルにてダイアログを閉じる
            dialog.gameObject.SendMessage ("OnReplied", WindowResponse.Reply.Cancel);
        }
    }

    /// <summary>
    /// The consumed flag isn't read. If the dialog appeared, the test passes only when
    /// check_resource matches the expected amounts; otherwise it fails with expected and actual gem
    /// and resource values.
    /// </summary>
    void OnFinished(bool consumed) {
        if(test_result) {
            if (check_resource ()) {
                IntegrationTest.Pass (gameObject);
            } else {
                error_message = string.Format("消費量が想定外:ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}", 
                                              expected_gem, UserDataManager.Cp.cp_total,
                                              consume_type, expected_resource, get_resource() );
                IntegrationTest.Fail (gameObject, error_message);
            }
        } else {
            IntegrationTest.Fail (gameObject, error_message);
        }
    }
}
