/*
 * Builds the item-box list for wanted posters (category key 18) and handles taps on them. Each
 * cell shows the posters held against the number the matching hero needs. A usable poster, locked
 * until the scout tutorial step, leads to the scout scene. An unusable one sends the player toward
 * the quest stored for it while the cells were built.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBoxTabWantedPoster : ItemBoxTab
{
    /// <summary>
    /// Drop quest per poster id. It is filled in CreateCell and read on click.
    /// </summary>
    private Dictionary<int, SvQuestData> m_quests = new Dictionary<int, SvQuestData>();

    public override void LoadItemData()
    {
        if (UserDataManager.Items.ContainsKey(18))
        {
            m_items = UserDataManager.Items[18];
        }
        base.LoadItemData();
    }

    // Cell管理

    public override bool CreateCell(Object prefab, Transform parent)
    {
        if (m_items == null) { return false; }

        if (!base.CreateCell(prefab, parent)) { return false; }

        foreach (SvItemData data in m_items.Values)
        {
            if (data.num == 0) { continue; }

            ItemBoxCell cell = CreateCellOne(prefab, parent, data);

            // 種類と所持数

            SvHeroData cl = BaseDataManager.GetBaseData().heroList[data.id];

            // ボタン
            if (ItemUtil.CanUse(data))
            {
                cell.SetLock(TutorialIngameDef.SIM_Scout);
                cell.SetCompleteBG();
                cell.SetButtonText(ItemUtil.GetUseButtonText(data));
                cell.SetButtonDelegate(OnClickButtonDelegate);
            }
            else
            {
                string memo;
                SvQuestData quest = ItemUtil.GetMethodString(data, out memo);

                cell.SetButtonText(Localization.Get("ITEM_BOX_BUTTON_GET_METHOD") + "\n" + memo);
                if (quest != null)
                {
                    m_quests[data.id] = quest;
                    cell.SetButtonDelegate(OnClickButtonDelegate);
                }
                else
                {
                    cell.DisableButton();
                }
            }

            // Shown as held / required, for example 3 of 10 posters.
            cell.SetNumFractional(data.num, cl.wanted_poster);
        }

        return (m_items.Count > 0);
    }

    public override void OnClickButtonDelegate(GameObject go)
    {
        base.OnClickButtonDelegate(go);

        // The cell is the button's grandparent.
        ItemBoxCell cell = go.transform.parent.parent.GetComponent<ItemBoxCell>();
        SvItemData data = cell.GetItem();

        if (ItemUtil.CanUse(data))
        {
            SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.scout));
        }
        else if (m_quests.ContainsKey(data.id))
        {
            MapArea ad;

            // Types 7 and 8 go to the event map and 9 to the expedition map. Any other type asks
            // for confirmation before jumping.
            switch (m_quests[data.id].type)
            {
                case 8:
                case 7:
                    SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.event_map));
                    break;
                case 9:
                    SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.expedition_map));
                    break;
                default:
                    ad = DataTableManager.GetData<MapArea>(m_quests[data.id].area_id);
                    // The area title is set as the dialog's format argument before the jump that
                    // opens the confirmation dialog.
                    DialogBase.SetContextFormatStrings(new string[] { ad.GetTitle() });
                    bool can_play = QuestUtil.CanPlayQuest(m_quests[data.id].id);
                    // If the quest cannot be played yet, the jump goes to its area map. Otherwise
                    // it goes straight to the quest.
                    if (!can_play)
                    {
                        QuestUtil.JumpAreaMap(m_quests[data.id].id, true, DIALOG_KIND.QUEST_JUMP_ITEM_CONFIRM);
                    }
                    else
                    {
                        QuestUtil.JumpQuestMap(m_quests[data.id].id,  true, DIALOG_KIND.QUEST_JUMP_ITEM_CONFIRM);
                    }
                    break;
            }
        }
    }
}
