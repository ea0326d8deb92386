/*
 * Builds the item-box list for consumable items and runs what each one does when used.
 * LoadItemData picks whole category dictionaries whose first item has one of a fixed set of
 * item_def_ids and merges them into one map under composite keys. CreateCell makes one cell per
 * item with a positive count. OnClickButtonDelegate dispatches on item_def_id: some items are
 * spent through a server request (UseItem), some after checking resource caps, and others change
 * scene. After a successful use, UseItem lowers the local count and either updates the cell or
 * asks the window to rebuild the list once the count reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBoxTabItem : ItemBoxTab
{
    /// <summary>
    /// Declared but not read or written in this class.
    /// </summary>
    private List<SvQuestData> m_quests;

    private void MargeDictionary(Dictionary<int, SvItemData> src, Dictionary<int, SvItemData> dst)
    {
        foreach (int key in src.Keys)
        {
            // Keys are category * 1000 + item id, so items from different categories do not
            // overwrite each other. Example: category 2, id 5 is stored under 2005.
            dst[src[key].category * 1000 + key] = src[key];
        }
    }

    // アイテムデータ読み込み
    public override void LoadItemData()
    {
        // The item_def_ids accepted in this tab. They match the cases in OnClickButtonDelegate.
        int[] item_ids = new int[] { 8, 9, 10, 1000, 2000, 26, 100, 300, 200 };

        // Rebuilt on every load, so items used up since the last load fall out.
        m_items = new Dictionary<int, SvItemData>();
        // 使えるアイテムだけ選ぶ
        foreach (Dictionary<int, SvItemData> items in UserDataManager.Items.Values)
        {
            foreach (SvItemData item in items.Values)
            {
                // Only the first item of each category dictionary is checked, because of the break
                // below. The whole dictionary is then merged or skipped.
                ClItemData itemData = DataTableManager.GetData<ClItemData>(item.category);
                foreach (int id in item_ids)
                {
                    if (itemData.item_def_id == id)
                    {
                        // マージ
                        MargeDictionary(items, m_items);
                        break;
                    }
                }
                break;
            }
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
            // Items with a count of zero get no cell, but they still count toward the returned
            // non-empty result.
            if (data.num == 0) { continue; }

            ItemBoxCell cell = CreateCellOne(prefab, parent, data);

            // ボタン
            if (ItemUtil.CanUse(data))
            {
                // Items in these three categories stay locked until the training tutorial step is
                // reached.
                if (data.category == 100 || 
                    data.category == 200 || 
                    data.category == 300)
                {
                    cell.SetLock(TutorialIngameDef.SIM_Training);
                }

                cell.SetButtonText(ItemUtil.GetUseButtonText(data));
                cell.SetButtonDelegate(OnClickButtonDelegate);
            }
            else
            {
                // Any item in this tab is expected to be usable. Otherwise it is only logged and
                // gets no button text or handler.
                Debug.LogError("使えないアイテムを持っている");
            }

            cell.SetNumMultiply(data.num);
        }

        return (m_items.Count > 0);
    }

    public override void OnClickButtonDelegate(GameObject go)
    {
        ItemBoxCell cell = go.transform.parent.parent.GetComponent<ItemBoxCell>();
        SvItemData item = cell.GetItem();

        ClItemData itemData = DataTableManager.GetData<ClItemData>(item.category);

        // Dispatches on the item's definition id taken from the data table, not on its category.
        switch (itemData.item_def_id)
        {
            // HP回復ポーション
            case 8:
                UseItem(go, cell, item);
                break;
            // PvP回復ポーション
            case 9:
                // When PvP cost is already at its maximum, a warning is shown and nothing is
                // consumed.
                if (UserDataManager.Param.pvp_cost >= UserDataManager.Param.pvp_cost_max)
                {
                    SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_PvP_POTION"));
                }
                else
                {
                    UseItem(go, cell, item);
                }
                break;
            // 資金チケット
            case 1000:
                // At or above the gold cap only a warning is shown. If gold plus item.id would
                // pass the cap, the player confirms first. Otherwise the sound plays and the item
                // is used right away.
                if (UserDataManager.Param.gold >= UserDataManager.Param.gold_max)
                {
                    SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_FULL"));
                }
                else if (UserDataManager.Param.gold + item.id > UserDataManager.Param.gold_max)
                {
                    UIDialogData data = new UIDialogData(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND_CAPTION"),
                                                         Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND"),
                                                         DialogBase.Type.YesNo,
                                                         Localization.Get("DIALOG_BUTTON_YES"),
                                                         Localization.Get("DIALOG_BUTTON_NO"));
                    // Only a positive reply uses the item. Any other reply leaves everything
                    // unchanged.
                    DialogMessage.Open(data, null, (rep) =>
                    {
                        if (rep == WindowResponse.Reply.POSITIVE)
                        {
                            // SE再生
                            SeManager.PlaySE("SIM_01");
                            UseItem(go, cell, item);
                        }
                    });
                }
                else
                {
                    // SE再生
                    SeManager.PlaySE("SIM_01");
                    UseItem(go, cell, item);
                }
                break;
            // 食料チケット
            case 2000:
                // Same flow as the gold ticket, but checked against food and food_max with a
                // different sound.
                if (UserDataManager.Param.food >= UserDataManager.Param.food_max)
                {
                    SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_FULL"));
                }
                else if (UserDataManager.Param.food + item.id > UserDataManager.Param.food_max)
                {
                    UIDialogData data = new UIDialogData(Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND_CAPTION"),
                                                         Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND"),
                                                         DialogBase.Type.YesNo,
                                                         Localization.Get("DIALOG_BUTTON_YES"),
                                                         Localization.Get("DIALOG_BUTTON_NO"));
                    DialogMessage.Open(data, null, (rep) =>
                    {
                        if (rep == WindowResponse.Reply.POSITIVE)
                        {
                            // SE再生
                            SeManager.PlaySE("SIM_02");
                            UseItem(go, cell, item);
                        }
                    });
                }
                else
                {
                    // SE再生
                    SeManager.PlaySE("SIM_02");
                    UseItem(go, cell, item);
                }
                break;
            case 10:
            case 26:
                // Closes the item box and releases the sim ground objects before switching to the
                // gacha scene.
                m_close_callback();
                SimGround.UnmanageObject();
                SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.gacha));
                break;
            // 改装チケット
            case 100:
            case 200:
            case 300:
                // These ids only open the compose scene. Nothing is consumed here.
                SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.compose));
                break;
        }
    }

    private void UseItem(GameObject go, ItemBoxCell cell, SvItemData item)
    {
        // アイテムを使う
        ConnectBase connector = new ConnectBase();
        // The button's collider stays off until the response arrives, which blocks repeated taps
        // from sending duplicate requests.
        go.collider.enabled = false;
        connector.Request(GameUseItemRequest.Create(item.category, item.id),
                          (bool success, ServerWebResponse response) =>
                          {
                              // The callback can run after this object is gone, so it stops early
                              // in that case.
                              if (this == null) { return; }

                              // 成功したら
                              if (success)
                              {
                                  // The local count is lowered by one only on success. The server
                                  // is not asked for the new value.
                                  item.num -= 1;
                                  if (item.num == 0)
                                  {
                                      // Reaching zero rebuilds the whole list through the window,
                                      // which drops the cell because CreateCell skips zero counts.
                                      m_refesh_callback();
                                  }
                                  else
                                  {
                                      cell.SetNumMultiply(item.num);
                                  }
                              }
                              // The collider is turned back on whether or not the request
                              // succeeded.
                              go.collider.enabled = true;
                          });
    }
}
