/*
 * Button that lets the player pick a leader hero. A click opens a hero list marked with the
 * current leader. Choosing a hero sends a set-leader request and closes the list at once. Only a
 * successful response updates the local is_leader flags, shows a confirmation and calls
 * mCompSetLeaderDelegate.
 */
using System;
using UnityEngine;

/// <summary>
/// 隊長設定ボタン
/// </summary>
public class LeaderSetButton : MonoBehaviour
{
    [SerializeField] private UIEventListener m_leader_button;

    // 隊長設定完了後に呼び出す処理
    public Action mCompSetLeaderDelegate = null;

    private SelectTabMenu m_select_tab_menu;

    private ConnectBase m_Connector = new ConnectBase();    

    void Awake()
    {
        m_leader_button.onClick = OnLeader;
    }

    /// <summary>
    /// 隊長ボタンクリック
    /// </summary>
    void OnLeader(GameObject go)
    {
        // Clicks are ignored while a tutorial runs.
        if (TutorialManager.IsTutorial)
        {
			return;
		}

        SeManager.PlayOpenWindow();

        // The list menu is created on the first click and kept in the field for later clicks.
        if (m_select_tab_menu == null)
        {
            m_select_tab_menu = SelectTabMenu.CreateTabMenu(gameObject, PANEL_TYPE.UI_MAIN);
        }

        // -1 is passed when no hero has is_leader set to 1; otherwise the first such hero found is
        // the current leader.
        long now_leader_id = -1;
        foreach (var hero in UserDataManager.Heroes.Values)
        {
            if (hero.is_leader == 1)
            {
                now_leader_id = hero.user_hero_id;
                break;
            }
        }

        m_select_tab_menu.SetCrewSettingHeroList(now_leader_id, OnSelectItem, OnInfoButton, OnClose, null);
        m_select_tab_menu.OpenAnim();
    }
    
    /// <summary>
    /// 隊長にしたいキャラをタップクリック
    /// </summary>
    void OnSelectItem(SelectTabItemPart item)
    {    
        SetLeader(item.m_tab_item_data.personal_id);
        m_select_tab_menu.CloseAndDestroy();
    }

    /// <summary>
    /// 情報ボタンタップ
    /// </summary>
    void OnInfoButton(SelectTabItemPart item)
    {
        ChatHeroWindow.CreateAndOpen( item.m_tab_item_data.personal_id );
    }
    

    /// <summary>
    /// 閉じるボタンをタップ
    /// </summary>
    void OnClose(GameObject go)
    {
        SeManager.PlayCancel();
        m_select_tab_menu.CloseAndDestroy();
    }

    private void SetLeader(long new_leader_id)
    {        
        m_Connector.Request
            (
                GameSetLeaderRequest.Create(new_leader_id),
                (success, response) =>
                {
                    // On failure nothing changes locally, so the stored flags stay as they were.
                    if (success == true)
                    {
                        ChangeLeader(new_leader_id);
                    }                   
                }
            );
    }

    private void ChangeLeader(long new_leader_id)
    {
        // Every hero is rewritten, so afterwards only the hero whose id matches has is_leader 1;
        // an id matching no hero leaves none marked.
        foreach (var hero in UserDataManager.Heroes.Values)
        {
            if (hero.user_hero_id == new_leader_id)
            {
                hero.is_leader = 1;
            }
            else
            {
                hero.is_leader = 0;
            }
        }

        SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LEADER_SET_COMPLETE"), ColorType.InstMessage_Accept);

        if (mCompSetLeaderDelegate != null)
        {
            mCompSetLeaderDelegate();
        }
    }
}
