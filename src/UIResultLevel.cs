/*
 * Drives the level panel of the battle result screen. Create is called from outside. It snapshots
 * the hero in the first soldier slot of every sortied ship and builds a row for each. It also
 * fills the win or lose title, the resources, the user name, the medals and the pre-battle
 * experience gauge. StartLevelUp then reads the post-battle user data, sets the gauge targets and
 * starts each hero row's own animation. From then on, Update moves the gauge a step every frame
 * through CalcLevelUp until it reaches the target. Each level gained replays the level-up tweens
 * and, when no popup is open, spawns one that is destroyed when clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIResultLevel : MonoBehaviour
{
    // ゲージアニメスピード
    private const float EXP_BAR_SPEED = 0.5f;
    // スクロールリストの上限数
    private const int LIST_SCROLL_COUNT = 7;
    
    //
    // 参照
    //
    public UIResult		m_owner;

    // 出撃した英雄.
    public GameObject       m_hero_grid;             // grid.
    public GameObject       m_hero_prefab;           // prefab.
    /// <summary>
    /// Create fills this in the order of the pre-battle snapshot. StartLevelUp later matches each
    /// row back to post-battle data by user_hero_id.
    /// </summary>
    public UIResultHero[]   m_hero_obj_list;

    // ラベル.
    public UILabel          m_title_win_label;       // WIN.
    public UILabel          m_title_lose_label;      // LOSE.
    public UILabel          m_gold_label;
    public UILabel          m_food_label;
    public UILabel          m_rank_label;
    public UILabel          m_user_name_label;
    public UILabel          m_user_lv_label;

    // --
    // 万一レベルが上がったら発動するオブジェクト
    // 皆が動くように設定されたレベルアップトウィーンを持つ
    // （実際に動かす為に取得する。取り方→m_user_lv_up_tweeners）
    public GameObject m_user_lv_up_obj;
    public UILabel    m_user_lv_up_label;
    public UITweener[] m_user_lv_up_tweeners;
    // --

    public UISprite   m_user_lv_gauge;     // ユーザーレベルのゲージ.
    public GameObject m_star_root;         // リザルトの星の親.
    public GameObject[] m_star_obj;        // 表示する星リスト.

    public GameObject m_medal_root;        // メダルの親.
    public GameObject[] m_medal_obj;       // 表示するメダルリスト.
    /// <summary>
    /// SetClearTime indexes this by star count, so it needs an entry for every count from zero to
    /// the number of medals.
    /// </summary>
    public float[]    m_medal_anim_wait_time; // 各メダルアニメのスタート時間
    
    public UILabel       m_clear_time_label;     // 戦闘に掛かった時間.

    // 経験値表示 -------------------

    // レベルアップアナウンス用オブジェクトプレハブ
    public GameObject m_levelup_prefab;
    // レベルアップアナウンス＆ボタンのデータが持つあれそれ
    public UIResultLevelAnim m_levelup_obj;

    public UILabel m_exp_label;       // 経験値Label.

    /// <summary>
    /// キャンペーン表示
    /// </summary>
    public GameObject   m_campaign_obj;
    public UILabel      m_campaign_exp_label;

    // 戦闘に出撃した英雄の情報を取得.
    List<SvUserHeroData>   m_hero_list;

    // 旧英雄情報の取得.
    List<SvUserHeroData>   m_hero_old_list;

    // ---------------------------------------

    // レベルアップ演出用.
    bool m_level_up_play;     // true = クライアント側でレベルアップエフェクトを再生する
    /// <summary>
    /// Starts at the pre-battle level and goes up by one each time the drawn gauge fills.
    /// </summary>
    int  m_draw_lv;           // レベルアップ演出中に増減する値
    /// <summary>
    /// Gauge fill currently drawn, from 0 to 1 within m_draw_lv.
    /// </summary>
    float m_draw_exp_amount;  // レベルアップ演出中に操作するゲージ
    /// <summary>
    /// Post-battle user level that the animation runs to.
    /// </summary>
    int   m_tgt_lv;           // 戦闘後のデータからリンクしているレベル
    /// <summary>
    /// Fill at which the gauge stops within m_tgt_lv.
    /// </summary>
    float m_tgt_exp_amount;   // 戦闘後のデータからリンクしている経験ゲージ

    // ------------------------ event --------------------

    void Start()
    {
        // Resets the animation state, so ExecLevelUp does nothing until StartLevelUp sets
        // m_level_up_play.
        m_level_up_play   = false;
        m_draw_lv         = 0;
        m_draw_exp_amount = 0;
        m_tgt_lv          = 0;
        m_tgt_exp_amount  = 0;
        m_levelup_obj      = null;
    }
    void OnDestory()
    {
    }
    void Update()
    {
        ExecLevelUp();
    }

    // ------------------------ function -----------------

    // インスタンス生成.
    public void Create()
    {
        // 戦闘に出撃していた情報を取得.
        CreateOldHeroList();

        // 出撃していた英雄を上から順に表示及び情報を格納する.

        // 配列化.
        SvUserHeroData[] array = m_hero_old_list.ToArray();

        // 配列数分リストを作成できるようにする.
        m_hero_obj_list = new UIResultHero[array.Length];

        // With fewer than 7 heroes, each row's box collider is disabled inside the loop; with 7 or
        // more they stay enabled.
        UIGrid grid = m_hero_grid.GetComponent<UIGrid>();

        // 英雄ごとに表示を作成.
        for (int i = 0; i < m_hero_obj_list.Length; ++i)
        {
            // 格納元.
            SvUserHeroData crew_data = array[i];

            // アイコンを作成する.
            GameObject obj = SceneManager.Instantiate(m_hero_prefab) as GameObject;

            // 格納.
            m_hero_obj_list[i] = obj.GetComponent<UIResultHero>();

            // 親を設定.
            grid.AddChild(m_hero_obj_list[i].gameObject.transform);
            // Rows are reset to unit scale and zero position after being added, so every row sits
            // the same way inside the grid.
            m_hero_obj_list[i].gameObject.transform.localScale    = Vector3.one;
            m_hero_obj_list[i].gameObject.transform.localPosition = Vector3.zero;

            // -----------------------------------------------------------------------------

            // 総司令官のポインターを渡しておく.
            m_hero_obj_list[i].m_owner = this;

            // 登録.
            m_hero_obj_list[i].SetResultHero(crew_data);

            // あらかじめスクロールを不可にしておく.
            if (array.Length < LIST_SCROLL_COUNT) { m_hero_obj_list[i].m_box_collider.enabled = false; }
        }

        // WinかLoseか.
        SetWinLoseLabel();

        // 獲得資源.
        m_gold_label.text = m_owner.m_result_data.m_got_resouce[0].ToString();
        // Index 0 of m_got_resouce is shown as gold and index 1 as food.
        m_food_label.text = m_owner.m_result_data.m_got_resouce[1].ToString();

        // 総合ランク.
        m_rank_label.text = "999";

        // 海賊団名.
        m_user_name_label.text = UserDataManager.Param.name + Localization.Get("BTL_LBL_PIRATES");

        // 司令官のレベル.
        m_user_lv_label.text = Localization.Get("RESULT_LV") + UIResult.s_old_user_param.level;

        // レベルアップUI表記は子要素を全取得 & トウイーンを使用して擬似アニメ演出
        m_user_lv_up_tweeners = m_user_lv_up_obj.GetComponentsInChildren<UITweener>(true);
        // The tweeners are collected with inactive ones included, so they are found even though
        // the object is hidden right after.
        m_user_lv_up_obj.SetActive(false);

        // メダル.
        SetMedal();

        // クエスト経験値ゲージ.
        SetExpGauge();

        //キャンペーン
        SetCampaign();
    }

    // 格納した戦闘に出撃していた英雄の格納データからオブジェクトのスケール設定をする.
    public void SetScale()
    {
        // Resets every row to unit scale. Create must have filled m_hero_obj_list first.
        for (int i = 0; i < m_hero_obj_list.Length; i++)
        {
            m_hero_obj_list[i].gameObject.transform.localScale = Vector3.one;
        }
    }

    // リストアップシステム.
    void CreateOldHeroList()
    {
        // Takes ships whose sortie index is not -1 and that have a soldier array, and from each
        // one only the hero of soldier 0. Five fields are copied into new objects, so the snapshot
        // keeps the values read at this moment.
        m_hero_old_list = new List<SvUserHeroData>();

        foreach (SvShipAllData ship in UserDataManager.Ships.Values)
        {
            if (ship.sortie_index == -1) { continue; }

            if (ship.soldiers == null) { continue; }

            for (int k = 0; k < ship.soldiers.Length; k++)
            {
                if (k == 0)
                {
                    //旧英雄管理情報(ユーザーID・経験値・レベル)格納
                    SvUserHeroData temp = new SvUserHeroData();
                    temp.user_hero_id = ship.soldiers[k].hero.user_hero_id;
                    temp.hero_id      = ship.soldiers[k].hero.hero_id;
                    temp.level        = ship.soldiers[k].hero.level;
                    temp.exp          = ship.soldiers[k].hero.exp;
                    temp.rarity       = ship.soldiers[k].hero.rarity;

                    m_hero_old_list.Add(temp);
                }
            }
        }
    }

    // リストアップ.
    void CreateHeroList()
    {
        // Uses the same ship filter as CreateOldHeroList, but stores the hero objects themselves,
        // read after the battle, so they can be matched against the snapshot.
        m_hero_list = new List<SvUserHeroData>();

        foreach (SvShipAllData ship in UserDataManager.Ships.Values)
        {
            if (ship.sortie_index == -1) { continue; }

            if (ship.soldiers == null) { continue; }

            for (int k = 0; k < ship.soldiers.Length; k++)
            {
                if (k == 0) { m_hero_list.Add(ship.soldiers[k].hero); }
            }
        }
    }

    // WIN・LOSEラベルをセット.
    void SetWinLoseLabel()
    {
        if (m_owner.IsWin())
        {
            m_title_win_label.gameObject.SetActive(true);
            m_title_lose_label.gameObject.SetActive(false);

            if (BtlMain.GetBtlMain().IsPvPBattle())
            {
                m_title_win_label.text = Localization.Get("RESULT_PVP_WIN");
            } else {
                m_title_win_label.text = Localization.Get("RESULT_QUEST_WIN");
            }

        } else {
            m_title_win_label.gameObject.SetActive(false);
            m_title_lose_label.gameObject.SetActive(true);
            if (BtlMain.GetBtlMain().IsPvPBattle())
            {
                m_title_lose_label.text = Localization.Get("RESULT_PVP_LOSE");
            } else {
                m_title_lose_label.text = Localization.Get("RESULT_QUEST_LOSE");
            }
        }
    }

    // メダル(黄色く光る星)を設定する.
    void SetMedal()
    {
        // The star root is always hidden and the medal root shown. The first cnt medals are turned
        // on and the rest off; for example, 2 stars out of 3 medals shows medals 0 and 1.
        int cnt = m_owner.m_result_data.m_got_star_count;

        m_star_root.SetActive(false);

        m_medal_root.SetActive(true);
		
        for (int i = 0; i < m_medal_obj.Length; i++)
        {
            if (i < cnt)
            {
                m_medal_obj[i].SetActive(true);
            } else { m_medal_obj[i].SetActive(false); }
        }
    }


    /// <summary>
    /// レベルアップ演出開始.
    /// レベルアップアニメーション コールドオブジェクト
    /// </summary>
    public void StartLevelUp()
    {
        // 戦闘前後のレベルと現在の経験値を取得.
        int old_user_lv = UIResult.s_old_user_param.level;
        int tgt_user_lv = UserDataManager.Param.level;
        // Despite the name, this is the current post-battle experience from UserDataManager.
        int old_user_exp = UserDataManager.Param.exp;

        // 目標ゲージ量は戦闘後のレベルから計算する
        int tmp_start = tgt_user_lv;
        // The target fill is measured within the post-battle level, between its required
        // experience and that of the next level.
        int tmp_tgt = tmp_start + 1;

        m_draw_lv = old_user_lv;
        // The drawn fill starts from what SetExpGauge put on the gauge, and the drawn level starts
        // at the pre-battle level.
        m_draw_exp_amount = m_user_lv_gauge.fillAmount;
        m_tgt_lv = tgt_user_lv;
        m_tgt_exp_amount = CalcUserLevelAmount(tmp_start, tmp_tgt, old_user_exp);
        // This is set before the hero check below, so the user gauge still animates even if that
        // check returns early.
        m_level_up_play = true;

        // 格納した戦闘に出撃していた英雄の格納データからオブジェクトのEXP演出する.
        CreateHeroList();

        SvUserHeroData[] array = m_hero_list.ToArray();

        // UIResultHeroの数とSvUserHeroDataの数が一致

        if (m_hero_obj_list.Length != array.Length)
        {
            // If the post-battle sortie list differs in size from the rows, a warning is logged.
            // The hero animations and the experience label are then skipped.
            BtlFunc.DEBUG_WARNING("出撃前にリストアップした英雄と出撃後にもらったUserDataManagerからリストアップした英雄数がちがう");
            BtlFunc.DEBUG_WARNING("OLD = " + m_hero_obj_list.Length + " : NEW = " + array.Length);
            BtlFunc.DEBUG_BREAK();
            return;
        }


        for (int i = 0; i < m_hero_obj_list.Length; i++)
        {
            // Rows are matched by user_hero_id, not by position. A row with no match gets no
            // animation.
            SvUserHeroData new_userhero_data = FindNewUserHeroData(m_hero_obj_list[i].m_old_user_hero_data.user_hero_id);
            if (new_userhero_data != null)
            {
                m_hero_obj_list[i].StartLevelUp(new_userhero_data);
            }
        }

        //経験値演出
        int exp_text = UserDataManager.Param.exp - UIResult.s_old_user_param.exp;
        // The value shown is the user's experience gain, post-battle minus pre-battle. It is
        // colored when the experience campaign is running.
        string exp_text_tmp = exp_text.ToString();

        SvCampaignData data;
        bool exec_camp = CampaignUtil.IsBattleCampaign(out data,CampaignTypeDef.QUEST_EXP_RATE);
        if (exec_camp)
        {
            ColorCode.ApplyColor_String(ref exp_text_tmp, ColorType.CampaignNo);
        }
        m_exp_label.text = exp_text_tmp;
    }


    private SvUserHeroData FindNewUserHeroData(long old_user_hero_id)
    {
        //出撃英雄リストから旧ユーザー英雄情報と一致するユーザー英雄情報を取得
        for (int i = 0; i < m_hero_list.Count; i++)
        {
            if (m_hero_list[i].user_hero_id == old_user_hero_id)
            {
                return m_hero_list[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 指定のユーザーレベルの上限EXPから現在のEXPはどれだけの値か、0 to 1で計算する
    /// </summary>
    float CalcUserLevelAmount(int lv,int next_lv,int exp)
    {
        // The req_exp of lv is the start of the range and that of next_lv its end. Missing data
        // for lv gives 0. A missing next level counts as the top level and gives a full gauge.
        // Otherwise CalcExpAmount is used; for example, 1000 and 1500 with exp 1250 give 0.5.
        SvUserLevelData cur_lv_data = BaseDataManager.GetSvUserLevelData(lv);
        SvUserLevelData next_lv_data = BaseDataManager.GetSvUserLevelData(next_lv);

        int cur_exp = 0;
        int max_exp = 0;
        bool is_max_full = false;
        bool is_data_null = false;

        if (cur_lv_data != null)
        {
            cur_exp = cur_lv_data.req_exp;
        } else {
            BtlFunc.DEBUG_WARNING("ユーザーレベルデータがありません。 : Lv." + lv);
            BtlFunc.DEBUG_BREAK();
            is_data_null = true;
        }

        // 次のレベルのデータがなかった場合は最大値という結果になる
        if (next_lv_data != null)
        {
            max_exp = next_lv_data.req_exp;
        } else {
            is_max_full = true;
        }

        if (is_data_null)
        {
            return 0;
        } else {
            if (is_max_full)
            {
                // 最終レベルのは最大値
                return 1;
            } else {
                // これが計算値
                return CalcExpAmount(exp,cur_exp,max_exp);
            }
        }
    }

    // 経験値バー表示.
    void SetExpGauge()
    {
        //経験値情報格納
        int old_user_exp = UIResult.s_old_user_param.exp;
        // Shows where the pre-battle experience sat within the pre-battle level. StartLevelUp
        // later animates onward from this fill.
        int old_user_level = UIResult.s_old_user_param.level;

        // ユーザーゲージ量.
        int cur_lv = old_user_level;
        int next_lv = cur_lv + 1;
        m_user_lv_gauge.fillAmount = CalcUserLevelAmount(cur_lv, next_lv, old_user_exp);
    }
    // ダメージ伝達率表記
    public void SetDamageRate()
    {
        // 艦が受けたダメージの割合
        float damage_rate = 1f - BtlMain.GetBtlMain().m_game_param.m_ship_hps[0].GetRatio();
        // The value is the lost fraction of ship 0's HP; for example, a ratio of 0.75 gives 0.25.
        // It is formatted by the localized pattern into the same label that SetClearTime writes.
        m_clear_time_label.text = string.Format(Localization.Get("RESULT_DAMAGE_RATE"), damage_rate);
    }

    // クリアタイム表示.
    public void SetClearTime()
    {
        if (m_owner.IsWin())
        {
            float tim_limit = BtlMain.GetBtlMain().m_game_param.m_time_limit;
            // The label shows the time limit minus the floored timer; for example, a limit of 180
            // and a timer of 62.7 give 118.
            float tim = Mathf.Floor(BtlMain.GetBtlMain().m_game_param.m_timer);

            m_clear_time_label.text = UITimeKeeper.FormatToTimeLeftText(tim_limit - tim, Localization.Get("RESULT_CLEAR_TIME"));

            // メダル数に従って表示タイミングを調整する.
            int cnt = m_owner.m_result_data.m_got_star_count;
            // The slide-in delay is taken from m_medal_anim_wait_time at the earned star count.
            m_clear_time_label.GetComponent<TweenPosition>().delay = m_medal_anim_wait_time[cnt];
            
            m_clear_time_label.gameObject.SetActive(true);

        } else {
            m_clear_time_label.gameObject.SetActive(false);
        }
    }

    // Lvアップの処理を行うとしたらこの数値はどのＬｖまで登るか、その段数を計算する
    public static int CalcLevelUpLv(int exp, int[] exp_list)
    {
        //経験値の配列要素数を最終レベルとしてfor回しても十分
        for (int i = 0; i < exp_list.Length; ++i)
        {
            // Returns the first index whose threshold is above exp; for example, thresholds {0,
            // 100, 300} and exp 150 give 2.
            if (exp < exp_list[i]) { return i; }
        }

        // If exp reaches every threshold, the result falls back to 1.
        return 1;
    }

    // 開始時EXP、終了時EXPを割合化して0から1で返す [目標値 - 開始値] / [終了値 - 開始値]
    static public float CalcExpAmount(int exp, int start_exp, int end_exp)
    {
        // Example: exp 1250 between 1000 and 1500 gives 250/500 = 0.5. The result is not clamped,
        // so exp outside the range gives a value below 0 or above 1.
        int margin = end_exp - start_exp;
        if (margin > 0)
        {
            float rad = (float)(exp - start_exp) / (float)margin;
            return rad;
        }
        // An empty or reversed range counts as full.
        return 1f;
    }

    //与えられた情報を元に、０～１の値に変換して戻す
    static public void CalcLevelUp(out bool is_end,
        out bool just_lv_up,
        ref int draw_lv,
        ref float draw_amount,
        int tgt_lv,
        float tgt_amount,
        int old_lv)
    {
        is_end = false;
        just_lv_up = false;
        // Progress is counted as levels gained plus fill. The end point is gap + tgt_amount and
        // the drawn point is curLv + draw_amount.
        int gap = (tgt_lv - old_lv);
        int curLv = draw_lv - old_lv;
        float max_amount = gap * 1f + tgt_amount;
        float cur_amount = curLv * 1f + draw_amount;

        // 速度
        float val = (max_amount - cur_amount) * 0.1f;
        // Each call moves a tenth of the remaining distance, but at least 0.001, so the gauge
        // slows near the end and never stalls. Example: old level 5, target level 6 at 0.3, drawn
        // level 5 at 0.8: the end is 1.3, the drawn point 0.8, the step 0.05 and the new fill
        // 0.85.
        draw_amount += BtlFunc.Clampf(val, 0.001f, 100f);

        // Below the target level, the fill runs to 1. The level then goes up by one, the fill
        // restarts at 0, and just_lv_up is set for that call only.
        if (draw_lv < tgt_lv)
        {
            // レベルアップの演出
            if (draw_amount >= 1f)
            {
                draw_lv++;
                draw_amount = 0f;
                just_lv_up = true;
            }
        } else {
            // 通常演出
            if (draw_amount >= tgt_amount)
            {
                // At the target level, the fill snaps to tgt_amount once it reaches or passes it,
                // and is_end stops the animation.
                draw_amount = tgt_amount;
                is_end = true;
            }
        }
    }

    void ExecLevelUp()
    {
        // Uses the pre-battle level as the base for CalcLevelUp and writes the drawn fill to the
        // gauge on every frame while m_level_up_play is set.
        if (m_level_up_play == false) { return; }

        bool is_end;
        bool lv_up;

        // 戦闘前のレベルはここから引く
        int old_lv = UIResult.s_old_user_param.level;

        // 与えられた情報を元に、０～１の値に変換して戻す
        CalcLevelUp(out is_end,
            out lv_up,
            ref m_draw_lv,
            ref m_draw_exp_amount,
            m_tgt_lv,
            m_tgt_exp_amount,
            old_lv);

        // 結果出力
        m_user_lv_gauge.fillAmount = m_draw_exp_amount;

        if (lv_up)
        {
            m_user_lv_up_obj.SetActive(true);

            // レベルアップ演出
            if (m_user_lv_up_tweeners != null)
            {
                // ゲージが満タンになったのでレベルアップエフェクトを点灯させてみる
                foreach(UITweener tween in m_user_lv_up_tweeners)
                {
                    // Each tween is reset before it plays, so every level gained replays it from
                    // the start.
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
            }

            // レベルアップ後のレベル表示
            m_user_lv_up_label.text = Localization.Get("RESULT_LV") + m_draw_lv;

            // 上限が上がった値のみ表示する（上がらなかった場合は-1）
            int stamina_max = -1;
            // A cap is passed only when it rose; otherwise it stays -1, which SetLevelUpAnimText
            // skips. With no level-up data on the owner, both stay -1.
            int friend_max  = -1;
            if (m_owner.m_sv_levelup_data != null)
            {
                int stamina_up = m_owner.m_sv_levelup_data.stamina_max - m_owner.m_sv_levelup_data.stamina_max_before;
                int friend_up  = m_owner.m_sv_levelup_data.friend_max - m_owner.m_sv_levelup_data.friend_max_before;
                if (stamina_up > 0) { stamina_max = m_owner.m_sv_levelup_data.stamina_max; }
                if (friend_up > 0)  { friend_max  = m_owner.m_sv_levelup_data.friend_max; }
            }

            // If a popup is already open this does nothing, so gaining several levels in one
            // animation shows a single popup.
            OpenLevelUpAnim(stamina_max, friend_max); // 更に更にレベルアップアニメ発生
        }

        if (is_end) { m_level_up_play = false; }
    }
    
    /// <summary>
    /// レベルアップアニメオブジェクトの生成
    /// </summary>
    void OpenLevelUpAnim(int stamina_max, int friend_max)
    {
        // Creates the popup only when none exists. It is placed under this panel at unit scale,
        // and its click is hooked to OnClickedLevelUpAnim.
        if(m_levelup_obj == null) {

            // 生成
            GameObject retObj   = SceneManager.Instantiate(m_levelup_prefab) as GameObject;
            retObj.transform.parent = base.transform;
            retObj.transform.localPosition = Vector3.zero;
            retObj.transform.localScale = Vector3.one;

            // 取得
            m_levelup_obj         = retObj.GetComponent<UIResultLevelAnim>();

            // それっぽい文字に変更
            m_levelup_obj.SetLevelUpAnimText(stamina_max, friend_max);

            // ボタンのコールバック追加
            m_levelup_obj.m_levelup_listener.onClick   += OnClickedLevelUpAnim;
        }
    }
    
    /// <summary>
    /// 更にレベルアップ演出ボタンのコールバック
    /// </summary>
    public void OnClickedLevelUpAnim(GameObject go)
    {
        // Unhooks the handler before destroying the popup. Clearing the field lets a later
        // level-up create a new one.
        if(m_levelup_obj != null) {

            // レベルアップ演出コールバックを消しておく
            m_levelup_obj.m_levelup_listener.onClick   -= OnClickedLevelUpAnim;

            // 破棄
            GameObject.Destroy(m_levelup_obj.gameObject); m_levelup_obj = null;
        }
    }

    /// <summary>
    /// キャンペーン表示
    /// </summary>
    void SetCampaign()
    {
        //経験値キャンペーン
        SvCampaignData d_exp_data;
        // When the experience campaign is running, its banner is shown with param1 put in place of
        // {0}.
        bool exec_exp = CampaignUtil.IsBattleCampaign(out d_exp_data,CampaignTypeDef.QUEST_EXP_RATE);
        if (exec_exp)
        {
            m_campaign_obj.SetActive(true);
            string tmp = d_exp_data.text;

            int rate = d_exp_data.param1;
            tmp = tmp.Replace("{0}",rate.ToString());

            m_campaign_exp_label.text = tmp;
        }
    }
}
