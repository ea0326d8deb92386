/*
 * Fills the hero half of the ship info window for the hero aboard the selected ship and lets the
 * player swap that hero. SetData loads the hero record, or null for an unknown id, and fills
 * parameters, attachments, name and icon. Clicking the icon opens a SelectTabMenu, and choosing a
 * hero runs SetHero, which updates UserDataManager locally, sends GamePutUserHeroRequest and
 * re-runs the window's Setup at once without waiting for the reply. The menu object is kept in
 * m_select_tab_menu and destroyed when the window closes.
 */
using UnityEngine;

public class ShipInfoWindowHeroPart : ShipInfoWindowPartBase
{
    [SerializeField]
    HeroParameter m_hero_param;

    [SerializeField]
    HeroInfoAttachmentPart m_attachment;

    [SerializeField]
    UILabel m_hero_name;

    [SerializeField]
    Transform m_hero_icon_root;

    [SerializeField]
    UISprite m_hero_icon_bg;

    /// <summary>
    /// Null when the ship has no hero; name, icon and awoken checks handle that case.
    /// </summary>
    SvUserHeroData m_user_hero_data;

    HeroIcon m_hero_icon;

    SelectTabMenu m_select_tab_menu = null;

    ConnectBase m_Connector = new ConnectBase();

    public void OnClosed()
    {
        DestroyTabMenu();
    }
    /// <summary>
    /// Also handed to the attachment part in SetData, so it can remove the menu too.
    /// </summary>
    void DestroyTabMenu()
    {
        if (m_select_tab_menu != null)
        {
            UIManager.DestroyUIObject(m_select_tab_menu.gameObject);
        }
    }


    public override void SetData(long id, bool is_button)
    {

        // Scrollの位置が保持されているのでResetする
        m_attachment.SkillList.ScrollView.ResetPosition();


        // An id of -1 from ShipInfoWindow.GetHeroId, or any other unknown id, leaves
        // m_user_hero_data null.
        if (UserDataManager.Heroes.ContainsKey(id))
        {
            m_user_hero_data = UserDataManager.Heroes[id];
        }
        else
        {
            m_user_hero_data = null;
        }

        m_hero_param.Setup(m_user_hero_data);

        m_attachment.Setup(m_user_hero_data, ResetData, DestroyTabMenu);

		// ボタンの有効無効をis_buttonに合わせる
		m_attachment.CrewSlot.SetButtonEnable(is_button);

        SetHeroName();

        SetHeroIcon(is_button);

        CloseSelectTabMenu();
    }

    /// <summary>
    /// Callback from the attachment part, where id is a Soldiers key. Crew slots are rebuilt only
    /// when that soldier's crew count differs from the number of crew icons, while skills and
    /// parameters are refreshed every time.
    /// </summary>
    private void ResetData(long id)
    {
        if (UserDataManager.Soldiers[id].crew_list.Length != m_attachment.CrewSlot.GetCrewIcons().Count)
        {
            m_attachment.SetCrewSlot(m_user_hero_data);
        }

        m_attachment.SetCrewSkill(m_user_hero_data.user_hero_id);

        m_hero_param.Setup(m_user_hero_data);
    }


    void SetHeroName()
    {
        string name = string.Empty;

        if (m_user_hero_data != null)
        {
            name = HeroUtil.GetName(m_user_hero_data.hero_id);
        }
        else
        {
            name = Localization.Get("SHIP_INFO_NOT_SET");
        }

        m_hero_name.text = name;
    }

    void SetHeroIcon(bool btn_active = true)
    {
        // The icon is created once and reused; each call only updates its hero data and reassigns
        // the click handler.
        if (m_hero_icon == null)
        {
            m_hero_icon = HeroIcon.Create();
            m_hero_icon.transform.parent = m_hero_icon_root;
            m_hero_icon.transform.localScale = Vector3.one;
            m_hero_icon.transform.localPosition = Vector3.zero;
            m_hero_icon.SetDepth(m_hero_icon_bg);
        }

        bool is_awoken = m_user_hero_data != null ? HeroUtil.IsAwoken(m_user_hero_data.hero_id) : false;
        m_hero_icon.SetHero(m_user_hero_data, is_awoken, btn_active);
        m_hero_icon.eventClicked = (obj) =>
        {
            SeManager.PlaySelect();
            OpenTabMenu();
        };
    }


    void OpenTabMenu()
    {
        // The menu is created lazily under the window and reused on later clicks.
        if (m_select_tab_menu == null)
        {
            // タブメニュー生成
            m_select_tab_menu = SelectTabMenu.CreateTabMenu(m_window.gameObject, PANEL_TYPE.UI_DIALOG);
        }

        // 人選択時
        System.Action<SelectTabItemPart> SelectItem = (item) =>
        {
            SetHero(item.m_tab_item_data.personal_id);
        };

        // 人情報開き
        System.Action<SelectTabItemPart> SelectInfo = (item) =>
        {
            ChatHeroWindow.CreateAndOpen(item.m_tab_item_data.personal_id);
        };

		// リセット時
        System.Action<GameObject> SelectReset = (obj) =>
        {
            m_attachment.CrewSlot.SetButtonEnable(true);
            m_hero_icon.SetButtonStyle(true);
            CloseSelectTabMenu();
        };

		// The selected ship id is passed so the menu can build its hero list for that ship.
		m_select_tab_menu.SetOnBoardHeroList(m_window.SelectedShipID, SelectItem, SelectInfo, SelectReset, null);   
		m_select_tab_menu.OpenAnim();

		// ブロック
		m_attachment.CrewSlot.SetButtonEnable(false);
        // While the menu is open the crew slot buttons and the hero icon are disabled; SelectReset
        // turns them back on.
        m_hero_icon.SetButtonStyle(false);
    }


    void CloseSelectTabMenu()
    {
        if (m_select_tab_menu != null)
        {
            m_select_tab_menu.CloseAndDestroy(); 
        }
    }

    /// <summary>
    /// A copy of the same character aboard any ship is refused first, then
    /// SimFunc.IsPossibleHeroSetShip decides whether this hero may board this ship. On success the
    /// menu closes, the old hero is removed and the new one inserted locally, the request is sent,
    /// and the window is rebuilt from local data straight away. The sim character reload runs only
    /// on a successful reply.
    /// </summary>
    public void SetHero(long new_user_hero_id)
    {
        // 同じキャラが乗船していたら無理というRule
        // IsSameHeroOnboard で　trueが返ってきたら、既に乗っている事を通知
        if (IsSameHeroOnboard(new_user_hero_id))
        {
            SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_SAME_HERO"));
        }

        // 乗せられない組み合わせの場合はメッセージ出してブロック
        else if (SimFunc.IsPossibleHeroSetShip(new_user_hero_id, m_window.SelectedShipID))
        {
            CloseSelectTabMenu();

            // 0 when the ship was empty; the value is passed to ReloadHero in the reply callback.
            long old_user_hero = ReleaseOldHero();

            SetNewHero(new_user_hero_id);

            // フェイク書き込み（サーバーの返答を待たないで見た目を変更）
            m_Connector.Request(GamePutUserHeroRequest.Create(m_window.SelectedShipID, new_user_hero_id),
                (bool success, ServerWebResponse response) => 
				{
                    if (success)
                    {
                        SvShipAllData shipWork = UserDataManager.Ships[m_window.SelectedShipID];

                        // 人を乗せる事で起こる処理（台詞など）
                        if( SimMain.GetSimMain() != null){
                            SimMain.GetSimMain().GetCharaManager.ReloadHero(old_user_hero, new_user_hero_id);
                        }
                    }
                });

            m_window.Setup(m_window.SelectedShipID);

            string msg = Localization.Get("HERO_SETUP");
            SingletonBase<UIInstantMessage>.Instance.Add(msg, ColorType.InstMessage_Accept);

            HeroUtil.PlayHeroVoice(UserDataManager.Heroes[(new_user_hero_id)].hero_id, HERO_VOICE_ID.BOARDING);
        }

        else
        {
            SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("CANT_SET_HERO"));
        }
    }

    /// <summary>
    /// 同じキャラが乗船しているか(trueで乗船している)
    /// </summary>
    bool IsSameHeroOnboard(long user_hero_id)
    {
        // Example: heroes 3 and 8 share personal_id 20 and hero 8 is aboard ship 5, so SetHero(3)
        // is refused for any ship, ship 5 included.
        int personal_id = UserDataManager.Heroes[user_hero_id].personal_id;

        foreach (SvUserHeroData heroData in UserDataManager.Heroes.Values)
        {
            if (heroData.user_hero_id != user_hero_id
                && heroData.personal_id == personal_id 
                && heroData.user_ship_id != 0)
            {
                return true;
            }
        }
        return false;
    }

    // 乗っていた兵を降ろしてIDを返す
    long ReleaseOldHero()
    {
		// Returns the removed hero's user id, or 0 when the ship had nobody aboard.
		SvUserHeroData oldUserHeroData = SimFunc.GetShipHeroData(m_window.SelectedShipID);

        if (oldUserHeroData != null)
        {
            // 元いた方を削除してやって。
            UserDataManager.RemoveHeroFromShip(m_window.SelectedShipID,oldUserHeroData);

			return oldUserHeroData.user_hero_id;
        }
		return 0;
    }

    void SetNewHero(long new_user_hero_id)
    {
        UserDataManager.InsertHeroToShip(m_window.SelectedShipID, UserDataManager.Heroes[new_user_hero_id], null);
    }

    void PutUserHero(long user_ship_id, long user_hero_id)
    {
        // Sends the same request as SetHero but with no reply handling.
        m_Connector.Request(GamePutUserHeroRequest.Create(user_ship_id, user_hero_id), null);
    }
}
