/*
 * Builds the item-box list for the drawing items (category key 17), one cell per drawing with a
 * positive count, and handles taps on those cells. For each drawing the cell shows the count held
 * against the fewest drawings any matching ship needs for its next level. A tap on a usable
 * drawing closes the box and opens the upgrade info for the first ship the player can already
 * afford. A tap on an unusable drawing sends the player toward the quest stored for it while the
 * cells were built.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBoxTabDrawing : ItemBoxTab
{
    /// <summary>
    /// Quests that drop each drawing, keyed by item id. CreateCell fills it and
    /// OnClickButtonDelegate reads it, so a click only navigates for items whose cell was built
    /// with a non-null quest.
    /// </summary>
    private Dictionary<int, SvQuestData> m_quests = new Dictionary<int, SvQuestData>();

    public override void LoadItemData()
    {
        // If the player has no category 17 items, m_items is left unchanged and CreateCell returns
        // false when it is null.
        if (UserDataManager.Items.ContainsKey(17))
        {
            m_items = UserDataManager.Items[17];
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
            // Drawings with a count of zero get no cell, but they still count toward the non-empty
            // result returned at the end.
            if (data.num == 0) { continue; }

            ItemBoxCell cell = CreateCellOne(prefab, parent, data);

            // ボタン
            if (ItemUtil.CanUse(data))
            {
                cell.SetCompleteBG();
                cell.SetButtonText(ItemUtil.GetUseButtonText(data));
                cell.SetButtonDelegate(OnClickButtonDelegate);
            }
            else
            {
                // Not usable yet: the button shows how to get the drawing. It only stays clickable
                // when a quest source is known.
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

            // Smallest non-zero req_drawings for the next level across all owned ships whose
            // ship_id equals this item id and whose level is above 0 and below the maximum.
            // Example: copies at levels 2 and 4 needing 10 and 30 drawings give 10.
            int require_drawing = int.MaxValue;
            foreach (SvShipAllData shipData in UserDataManager.Ships.Values)
            {
                // 開発可能艦を検索
                if (shipData.level > 0 && shipData.level < SimDef.SHIP_LEVEL_MAX)
                {
                    if (shipData.ship_id == data.id)
                    {
                        SvShipLevelData shipLevelData = BaseDataManager.GetSvShipLevelData(data.id, shipData.level + 1);
                        if (shipLevelData.req_drawings != 0 &&
                            shipLevelData.req_drawings < require_drawing)
                        {
                            require_drawing = shipLevelData.req_drawings;
                        }
                    }
                }
            }

            // No matching upgradable ship leaves the int.MaxValue sentinel, which is shown as 0.
            if (require_drawing == int.MaxValue) { require_drawing = 0; }

            cell.SetNumFractional(data.num, require_drawing);
        }

        return (m_items.Count > 0);
    }

    public override void OnClickButtonDelegate(GameObject go)
    {
        base.OnClickButtonDelegate(go);

        // The button sits two transforms below the cell object, so the cell is found on the
        // grandparent.
        ItemBoxCell cell = go.transform.parent.parent.GetComponent<ItemBoxCell>();
        SvItemData data = cell.GetItem();

        if (ItemUtil.CanUse(data))
        {
            // Finds the first upgradable ship of this type whose next level needs drawings and is
            // already covered by data.num. 0 means none was found, and the click does nothing.
            long ship_user_id = 0L;
            foreach (SvShipAllData shipData in UserDataManager.Ships.Values)
            {
                // 開発可能艦を検索
                if (shipData.level > 0 && shipData.level < SimDef.SHIP_LEVEL_MAX)
                {
                    if (shipData.ship_id == data.id)
                    {
                        SvShipLevelData shipLevelData = BaseDataManager.GetSvShipLevelData(data.id, shipData.level + 1);
                        if (shipLevelData.req_drawings != 0 && 
                            data.num >= shipLevelData.req_drawings)
                        {
                            ship_user_id = shipData.key;
                            break;
                        }
                    }
                }
            }

            if (ship_user_id == 0L) { return; }

            // The item box is closed first. The upgrade only starts in the callback, after the
            // upgrade info window is dismissed.
            m_close_callback();
            System.Action closed = () =>
            {
                // SimShipを構築する
                SimShip ship = SimMain.GetSimMain().GetFleetSetManager.GetSimShip(ship_user_id);
                SimMain.GetSimMain().GetFleetSetManager.StartUpgradeUserShip(ship, null);
            };

            ShipUpgradeInfoWindow.Open(ship_user_id, closed, null);
        }
        else if (m_quests.ContainsKey(data.id))
        {
            // Quest types 7 and 8 open the event map and 9 opens the expedition map. Any other
            // type jumps to the quest's area map without a dialog.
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
                    QuestUtil.JumpAreaMap(m_quests[data.id].id, false, DIALOG_KIND.NONE);
                    break;
            }
        }
    }
}
