/*
 * Builds the crew and item half of the battle result screen from the stored battle result. Start
 * runs Create once, and Create first filters the reward list into m_get_item_list; the label,
 * skill-campaign and item-grid steps all read that list, so the filtering must come first. Crew
 * and item icons are created at runtime and placed under their grids, and scrolling is turned off
 * for short lists. Campaign banners are filled from CampaignUtil, and a confirm dialog opens when
 * an item held before the battle has just reached its cap. The owner's m_old_items table and the
 * hero rows of its m_contents01 are read here, so both must be ready when Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIResultItem : MonoBehaviour
{
    // スクロール対象リストの上限数
    const int SCROLL_LIST_COUNT_CREW = 6;
    /// <summary>
    /// Lists shorter than these counts fit without scrolling: 5 crew or 12 items leave the scroll
    /// view disabled, while 6 crew or 13 items keep it active.
    /// </summary>
    const int SCROLL_LIST_COUNT_ITEM = 13;

    //
    // 参照
    //
    public UIResult		m_owner;

    // 新規加入の仲間リスト.
    public GameObject	        m_get_crew_grid;
    /// <summary>
    /// SetCrewList refills this with one entry per crew member in the result. When no crew was
    /// obtained, it keeps whatever was assigned in the Inspector.
    /// </summary>
    public UIResultGetCrew[]    m_get_crew_obj_list;
    public UILabel              m_get_crew_label;
    public UILabel              m_crew_count_label;
    public UILabel              m_no_crew_label;
    public GameObject[]			m_get_crew_no_disable; //新規加入の仲間を獲得できなかった場合に非表示処置をするオブジェクト
	
    // 入手したアイテムリスト.
    public GameObject	        m_get_item_grid;
    public UILabel              m_get_item_label;
    public UIResultGetItem[]    m_get_item_obj_list;
    public GameObject[]			m_get_item_no_disable; //アイテムを獲得できなかった場合に非表示処置をするオブジェクト
	
    public UILabel				m_no_item_label;		// アイテム有・無で表示を切り替える UILabel

    //各種キャンペーン表示
    public GameObject   m_campaign_crew_obj;
    public UILabel      m_campaign_crew_label;
    public GameObject[] m_campaign_item_obj;
    public UILabel[]    m_campaign_item_label;

    // リスト
    public UIScrollView m_scroll_view_crew;
    public UIScrollView m_scroll_view_item;

	//仲間召喚の募集スキルによる報酬発生キャンペーン表示
    public GameObject   m_campaign_skill_obj;
    public UILabel      m_campaign_skill_label;
    /// <summary>
    /// Holds the personal ID from the last hero in the party whose recruit skill matched. Zero
    /// means no hero matched.
    /// </summary>
    public int          m_campaign_skill_personal_id;
    /// <summary>
    /// Sum of the poster counts that every matching hero's skill adds. SetSkillCampaign resets it
    /// to zero on each call.
    /// </summary>
    public int          m_campaign_add_poster_count;

    // 獲得アイテム一覧
    List<SvItemData>    m_get_item_list;

    /// <summary>
    /// Holds the correction dialog while it is open. The dialog's close callback clears it, and
    /// while it is set OpenCorrectDialog opens nothing.
    /// </summary>
    DialogBase m_currentOpenDialog;

    /// <summary>
    /// キャンペーン配列
    /// </summary>
    SvCampaignData[] m_campaign_data_item;

    // ------------------------ event --------------------

    void Start()
    {
	    Create();
    }

    void OnDestory()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// The order matters: SetList builds m_get_item_list, which SetLabel, SetSkillCampaign and
    /// SetItemList all read. The correction check runs last, after the grids and banners are in
    /// place.
    /// </summary>
    void Create()
    {
        // 入手したアイテムの一覧作成.
        SetList();

       // ラベル の 設定.
        SetLabel();

        SetCrewList();         // 仲間獲得枠設定.

        SetSkillCampaign();    // 仲間招募の募集スキルによる報酬

        SetItemList();         // アイテム獲得枠設定.

        SetCampaign();

        // The dialog opens only when some pre-battle item crossed its cap. OpenCorrectDialog runs
        // the same scan again to get the item to name.
        if (GetCorrectOldItem() != null)
        {
            OpenCorrectDialog();
        }
    }

    void SetList()
    {
        // Only rewards whose table row has result type ITEM are kept, so other reward kinds in
        // reward_list never reach this screen's item list or its counts.
        SvItemData[] source = GameWork.s_btl_result_data.result_data.reward_list;

        m_get_item_list = new List<SvItemData>();

        for (int i=0; i < source.Length; ++i)
        {
            ClItemData itemdata = DataTableManager.GetData<ClItemData>(source[i].category);

            if (itemdata.result_item_type == RESULT_ITEM_TYPE.ITEM)
            {
                m_get_item_list.Add(source[i]);
            }

        }

    }

    /// <summary>
    /// Each header shows only when something was obtained. Otherwise its text is emptied and the
    /// matching "none" label is shown instead. The crew line then shows the current count against
    /// the cap.
    /// </summary>
    void SetLabel()
    {
        // 取得した場合のみ表記
        if (GameWork.s_btl_result_data.result_data.crew_list.Length > 0)
        {
            m_get_crew_label.text = Localization.Get("RESULT_GET_CREW");
            m_no_crew_label.gameObject.SetActive(false);
        }
        else
        {
            m_get_crew_label.text = string.Empty;
            m_no_crew_label.gameObject.SetActive(true);
        }

        // 取得した場合のみ表記
        if (m_get_item_list.Count > 0)
        {
            m_get_item_label.text = Localization.Get("RESULT_GET_ITEM");
            m_no_item_label.gameObject.SetActive(false);
        }
        else
        {
            m_get_item_label.text = string.Empty;
            m_no_item_label.gameObject.SetActive(true);
        }

        //
        // 仲間数の表示.
        //

        // 現在の仲間数
        int crew_count = CrewUtil.GetUnsetCrewCount();

        // 仲間の最大数.
        int max_crew_count = UserDataManager.Param.crew_max;

        // 残りの所持数に関する特殊文言の表示処置
        bool is_raremax = SetCrewRemain(max_crew_count - crew_count);

        // Example: with 97 of 100 crew, 3 slots remain, which is under 5. SetCrewRemain returns
        // true, so the whole count string is recolored as a low resource.
        string text_base = Localization.Get("RESULT_CREW_COUNT") + crew_count + "/" + max_crew_count;

        // 残りが少ない場合は色を変える.
        if (is_raremax) { ColorCode.ApplyColor_String(ref text_base, ColorType.LessResource); }
        m_crew_count_label.text = text_base;
    }

    /// <summary>
    /// Picks a warning from the number of free crew slots and posts it to the instant message
    /// queue. Zero or fewer gives the "over" text. From 1 to 4 gives the "remain" text with {0} set
    /// to the number. With 5 or more the text stays empty. The return value tells the caller
    /// whether a warning was chosen.
    /// </summary>
    bool SetCrewRemain(int d_crew_count)
    {
        string text = string.Empty;
        bool is_raremax = false;

        if (d_crew_count <= 0)
        {
            text = Localization.Get("RESULT_CREW_GET_OVER");
            is_raremax = true;
        }
        else if (d_crew_count < 5)
        {
            text = Localization.Get("RESULT_CREW_GET_REMAIN");
            text = text.Replace("{0}", d_crew_count.ToString());
            is_raremax = true;
        }

        SingletonBase<UIInstantMessage>.Instance.Add(text);

        // 色換えで文字数がオーバーしかねないので色情報を返す.
        return is_raremax;
    }

    // 精鋭勇士獲得リスト作成.
    void SetCrewList()
    {
        // Crew come straight from the battle result's crew_list, and each entry gets one icon, in
        // list order.
        int crew_count = GameWork.s_btl_result_data.result_data.crew_list.Length;

        // ０名だった場合は処理しない.
        if (crew_count <= 0)
        {
            // With no crew, the configured objects are hidden and no icons are made. Null entries
            // in the array are skipped.
            for (int i=0; i < m_get_crew_no_disable.Length; ++i)
            {
                if (m_get_crew_no_disable[i] != null)
                {
                    m_get_crew_no_disable[i].SetActive(false); // 獲得出来なかったら非表示.
                }
            }

            return;
        }

        // m_get_crew_obj_list のメモリ領域を確保.
        m_get_crew_obj_list = new UIResultGetCrew[crew_count];

        for (int i=0; i < crew_count; i++)
        {
            // アイコン作成.
            CrewIcon icon = CrewIcon.Create();

            // クルーアイコンにスクリプトを追加.
            m_get_crew_obj_list[i] = icon.gameObject.AddComponent<UIResultGetCrew>();
            m_get_crew_obj_list[i].m_crew_icon = icon;

            // クルーデーターをもらって、表示変更.
            m_get_crew_obj_list[i].SetCrewData(GameWork.s_btl_result_data.result_data.crew_list[i]);

            // 親を設定.
            m_get_crew_obj_list[i].transform.parent = m_get_crew_grid.transform;
            // Setting the parent this way keeps the world transform, so scale and position are
            // then reset to put the icon at the grid origin at unit scale.
            m_get_crew_obj_list[i].transform.localScale = Vector3.one;
            m_get_crew_obj_list[i].transform.localPosition = Vector3.zero;

            // TouchInfoFrame処理.
            icon.Extend_TouchInfoFrame();

        }

        // スクロール対象リストの上限数未満の場合はスクロールしない
        if (crew_count < SCROLL_LIST_COUNT_CREW) { m_scroll_view_crew.enabled = false; }
    }

    /// <summary>
    /// Works like SetCrewList, but for the filtered item list. Each reward gets an ItemIcon of the
    /// result type, plus a UIResultGetItem that points back to this component through m_owner, and
    /// is placed under the item grid.
    /// </summary>
    void SetItemList()
    {
        // 一覧数が０個かどうか
        if (m_get_item_list.Count <= 0)
        {
            // 獲得できなかった場合の処置 --------------------------------------------------
            for (int i=0; i < m_get_item_no_disable.Length; ++i)
            {
                if (m_get_item_no_disable[i] != null) { m_get_item_no_disable[i].SetActive(false); } // 獲得できなかったら非表示.
            }
            // -----------------------------------------------------------------------------

            return;
        }

        // Entry i of this array is shown by icon i.
        SvItemData[] source = m_get_item_list.ToArray();
        int item_list_count = source.Length;

        // m_get_item_obj_list のメモリ領域を確保.
        m_get_item_obj_list = new UIResultGetItem[item_list_count];

        // リスト最新化
        for (int i=0; i < item_list_count; i++)
        {
            // アイコン作成.
            ItemIcon icon = IconBase.Create<ItemIcon>(IconType.ItemRtsResult);

            // アイテムアイコンにスクリプトを追加.
            m_get_item_obj_list[i] = icon.gameObject.AddComponent<UIResultGetItem>();
            m_get_item_obj_list[i].m_owner     = this;
            m_get_item_obj_list[i].m_item_icon = icon;

            // 親を設定.
            m_get_item_obj_list[i].gameObject.transform.parent        = m_get_item_grid.transform;
            m_get_item_obj_list[i].gameObject.transform.localScale    = Vector3.one;
            m_get_item_obj_list[i].gameObject.transform.localPosition = Vector3.zero;

            // アイテムデーターをもらって、表示変更.
            m_get_item_obj_list[i].SetItemData(source[i]);

            icon.Extend_TouchInfoFrame();
        }

        // スクロール対象リストの上限数未満の場合はスクロールしない
        if (item_list_count < SCROLL_LIST_COUNT_ITEM) { m_scroll_view_item.enabled = false; }

    }

    /// <summary>
    /// Opens at most one correction dialog at a time. The dialog's own text serves as a template:
    /// its {0} is replaced by the name of the item that reached its cap. The dialog is then set up
    /// as a confirm with a localized title, an OK label, no second button and left alignment.
    /// </summary>
    void OpenCorrectDialog()
    {
        if (m_currentOpenDialog == null)
        {
            System.Action<WindowResponse.Reply> onClose =
                (rep => {
                    // Clearing the reference when the dialog closes lets a later call open a new
                    // dialog.
                    m_currentOpenDialog = null;
                });
                
            m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.RESULT_CORRECT, null, onClose);

            SvItemData oldItem = GetCorrectOldItem();
            if (oldItem != null)
            {
                string itemName    = ItemUtil.GetItemName(oldItem.category, oldItem.id);
                string textMain    = m_currentOpenDialog.m_text.text.Replace("{0}", itemName);

                m_currentOpenDialog.SetTexts(
                    DialogBase.Type.Confirm,
                    textMain,
                    Localization.Get("DIALOG_TITLE_RESULT_CORRECT"),
                    Localization.Get("DIALOG_BUTTON_OK"),
                    string.Empty,
                    NGUIText.Alignment.Left);
            }
        }
    }
    
    /// <summary>
    /// 矯正系のダイアログを閉じます
    /// </summary>
    public void CloseDlialog()
    {
        // This only asks the dialog to close. The close callback set in OpenCorrectDialog is what
        // clears the reference.
        if (m_currentOpenDialog != null) {
            m_currentOpenDialog.Close();
        }
    }

    /// <summary>
    /// Returns the first pre-battle item whose held count went from below its cap to at or above
    /// it, or null. Example: with a cap of 99, an old count of 95 and a new count of 99, the old
    /// item is returned. A move from 99 to 99 is skipped because the counts are equal, and an item
    /// with no current data is skipped too.
    /// </summary>
    SvItemData GetCorrectOldItem()
    {
        // Keys are probed as 0 to Count-1, so only entries stored under those integer keys are
        // examined.
        for (int i = 0; i < m_owner.m_old_items.Count; ++i)
        {
            if (m_owner.m_old_items.ContainsKey(i))
            {
                SvItemData oldItem = m_owner.m_old_items[i];
                SvItemData newItem = UserDataManager.GetItemData(oldItem.category, oldItem.id);

                if( newItem != null )
                {
                    int upper_value = ItemUtil.GetItemMax(newItem.category, newItem.id);

                    if (oldItem.num != newItem.num
                    &&  oldItem.num < upper_value
                    &&  newItem.num >= upper_value)
                    {
                        return oldItem;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 各種キャンペーン表示を行う.
    /// </summary>
    void SetCampaign()
    {
        //仲間獲得キャンペーン
        SvCampaignData d_crew_data;
        // When the high-rarity crew drop campaign is running, its banner is shown with param1 put
        // in place of {0}; for example, a param1 of 150 writes 150.
        bool exec_crew = CampaignUtil.IsBattleCampaign(out d_crew_data,CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE);
        if (exec_crew)
        {
            m_campaign_crew_obj.SetActive(true);
            string tmp = d_crew_data.text;

            int rate = d_crew_data.param1;
            tmp = tmp.Replace("{0}",rate.ToString());

            m_campaign_crew_label.text = tmp;
        }

        //アイテム獲得キャンペーン
        int camp_item_index = 0;
        // There is one slot per banner object. Each check writes its out value into the current
        // slot, but only a hit moves the index on. A miss is therefore overwritten by the next
        // check, and hits pack to the front. Example: item drop off, ship drawing on and poster on
        // puts ship drawing in slot 0 and poster in slot 1, and two banners show.
        m_campaign_data_item = new SvCampaignData[m_campaign_item_obj.Length];

        if (CampaignUtil.IsBattleCampaign(out m_campaign_data_item[camp_item_index],CampaignTypeDef.QUEST_ITEM_DROP_RATE))
        {
            camp_item_index++;
        }

        if (CampaignUtil.IsBattleCampaign(out m_campaign_data_item[camp_item_index], CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE))
        {
            camp_item_index++;
        }

        if (CampaignUtil.IsBattleCampaign(out m_campaign_data_item[camp_item_index], CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE))
        {
            camp_item_index++;
        }

        //該当したオブジェクトのみ表示
        for (int i = 0; i < camp_item_index ; i++)
        {
            // Only the first camp_item_index banners are turned on and filled. The rest keep their
            // current active state.
            m_campaign_item_obj[i].SetActive(true);
            string tmp_c = m_campaign_data_item[i].text;

            int rate = m_campaign_data_item[i].param1;
            tmp_c = tmp_c.Replace("{0}",rate.ToString());

            m_campaign_item_label[i].text = tmp_c;
        }
    }

    //
    // 戦闘に参加した英雄が仲間探索の募集スキルに含まれていた場合の処理
    //
    void SetSkillCampaign()
    {
        // Scans the hero rows on the owner's m_contents01 and collects every hero whose recruit
        // skill targets a personal ID. A banner is shown only if a wanted poster for that ID is
        // among the obtained items.
        string hero_name = string.Empty;  // 報酬表示メッセージで使用する英雄名
        string ret       = string.Empty;  // 募集スキルのリターンメッセージ格納
        int    hit_count = 0;             // 募集スキルに該当した英雄数
        int    add_num   = 0;             // 募集する手配書数を加える為の数
        int    param3    = 0;             // 募集スキルの対象パーソナルID
        // Both outputs are reset so that a repeated call does not add onto earlier totals.
        m_campaign_add_poster_count = 0;
        m_campaign_skill_personal_id = 0;

        // 戦闘に参加した英雄を精査する.
        for (int i = 0; i < m_owner.m_contents01.m_hero_obj_list.Length; i++)
        {
            UIResultHero result_hero = m_owner.m_contents01.m_hero_obj_list[i];

            if (result_hero == null) {continue;}

            // 募集スキルのリターン値.
            HeroUtil.HasWantedPosterCampaignSkillPersonalID(
                out param3,
                out add_num,
                result_hero.m_old_user_hero_data.hero_id);

            // 0は募集スキルに該当しないので取り除く.
            if (param3 == 0) {continue;}

            // Each hit overwrites the target ID. With several matching heroes, the last one's ID
            // is used for the poster check and the message.
            m_campaign_skill_personal_id = param3;

            if (hit_count > 0)
            {
                // 複数の該当があった場合はコンマでつなぐ.
                hero_name = hero_name + "," + result_hero.m_hero_name.text;
            } else {
                // 初回は単独の為、そのまま追加する
                hero_name += result_hero.m_hero_name.text;
            }

            // 募集する手配書の数を加える.
            m_campaign_add_poster_count += add_num;
            // Example: heroes A (adds 1) and B (adds 2) both match, which gives the names "A,B"
            // and a poster count of 3.
            hit_count++;
        }
         
        // 募集スキルの該当があったか？
        if (hit_count > 0 && m_campaign_skill_personal_id != 0)
        {
            //募集スキルによる報酬が手配書で発生したかどうか
            bool is_get_campaign_wanted_poster = IsGetSkillCampaignWantedPoster(m_campaign_skill_personal_id);

            if (is_get_campaign_wanted_poster)
            {
                
                // The template takes three values: {hero_names} gets the comma-joined names,
                // {wanted_hero} the name looked up from the personal ID, and {0} the summed poster
                // count.
                ret = Localization.Get("RESULT_WANTED_POSTER_SKILL");
                string wanted_hero_name = HeroUtil.GetNamePersonalID(m_campaign_skill_personal_id);
                ret = ret.Replace("{hero_names}",hero_name);
                ret = ret.Replace("{wanted_hero}",wanted_hero_name);
                ret = ret.Replace("{0}",m_campaign_add_poster_count.ToString());

                m_campaign_skill_obj.SetActive(true);
                m_campaign_skill_label.text = ret;
            }

        }
    }

    /// <summary>
    /// True if any obtained item is in the hero category and its base hero entry, looked up by the
    /// item id, has the given personal ID. It reads m_get_item_list, so SetList must already have
    /// run.
    /// </summary>
    bool IsGetSkillCampaignWantedPoster(int wanted_personal_id)
    {
        for (int i = 0 ; i < m_get_item_list.Count ; i++)
        {
            SvItemData sv_item_data = m_get_item_list[i];

            //獲得したアイテムが英雄手配書だった場合
            if ((int)carddata_category.HERO == sv_item_data.category)
            {
                SvHeroData sv_profile_data = BaseDataManager.GetBaseData().heroList[sv_item_data.id];

                //手配された英雄のパーソナルＩＤと一致した場合
                if (sv_profile_data != null && sv_profile_data.personal_id == wanted_personal_id)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
