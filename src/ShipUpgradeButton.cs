/*
 * Shows an upgrade button for a ship's next level, with the blueprint and gold costs, and forwards
 * clicks to UpgradeDelegate. Setup either looks the ship up by user ship id or takes a ship id and
 * level directly; at the last level the whole button is hidden. Each cost label is hidden when no
 * next-level cost applies, and it is recolored through SimFunc when the player lacks enough.
 */
using UnityEngine;
using System;

/// <summary>
/// 艤装情報からの改造ボタンテンプ
/// </summary>
public class ShipUpgradeButton : MonoBehaviour
{
    [SerializeField]
    private UILabel m_upgrade_label;
    [SerializeField]
    private GameObject m_drawing_obj;
    [SerializeField]
    private UILabel m_upgrade_drawing_cost;
    [SerializeField]
    private UICustomLabel m_upgrade_gold_cost;
    [SerializeField]
    private UIEventListener m_upgrade_button;

    public Action UpgradeDelegate;

    /// <summary>
    /// The handler is attached once; OnUpgrade calls whatever UpgradeDelegate holds at click time.
    /// </summary>
    void Awake()
    {
        // ボタンイベント
        m_upgrade_button.onClick = OnUpgrade;
    }

    /// <summary>
    /// user_ship_idから艦を検索してセットアップ
    /// </summary>
    public void Setup(long user_ship_id, Action upgrade = null)
    {
        // An unknown user ship id leaves the button unchanged.
        if (UserDataManager.Ships.ContainsKey(user_ship_id))
        {
            SvShipAllData ship_data = UserDataManager.Ships[user_ship_id];

            Setup(ship_data.ship_id, ship_data.level, upgrade);
        }
    }

    /// <summary>
    /// 艦IDとレベルからセットアップ
    /// </summary>
    public void Setup(int ship_id, int level, Action upgrade = null)
    {
        SvShipData ship_data = BaseDataManager.GetSvShipData(ship_id);

        //最大値だった場合
        if (level >= ship_data.level.Length)
        {
            // A level at or past the number of level entries counts as maxed: with 5 entries,
            // level 5 hides the button.
            gameObject.SetActive(false);
            return;
        }

        //ラベル
        string maxParam = Localization.Get("SHIP_SET_UI_UPGRADE");
        m_upgrade_label.text = maxParam;

        //改装設計図ラベル生成
        SetDrawingCost(ship_id, level);

        //改装費用生成
        SetGoldCost(ship_id, level);

        // A null upgrade keeps the previous delegate instead of clearing it.
        if (upgrade != null)
        {
            UpgradeDelegate = upgrade;
        }
    }

    /// <summary>
    /// 改装設計図費用のラベル
    /// </summary>
    private void SetDrawingCost(int ship_id, int now_level)
    {
        SvShipData basic = BaseDataManager.GetSvShipData(ship_id);
        // Level 0 or a maxed level hides the blueprint row.
        if (now_level == 0 || now_level >= basic.level.Length)
        {
            m_drawing_obj.SetActive(false);
            return;
        }

        SvShipLevelData now_data =
            BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
        // The cost is read from the next level's data; zero or fewer required blueprints hides the
        // row.
        if (now_data.req_drawings <= 0)
        {
            m_drawing_obj.SetActive(false);
            return;
        }
        else
        {
            m_drawing_obj.SetActive(true);
        }

        string cost_text = SimFunc.ShipUpgradeDrawingCostText(ship_id, now_level);

        if (!SimFunc.IsHaveEnoughDrawing(ship_id, now_level))
        {
            // The text is recolored when the player does not hold enough blueprints.
            SimFunc.ColloringResourceText(ref cost_text);
        }

        m_upgrade_drawing_cost.text = cost_text;
    }

    /// <summary>
    /// 改装費用のラベル
    /// </summary>
    private void SetGoldCost(int ship_id, int now_level)
    {
        SvShipData basic = BaseDataManager.GetSvShipData(ship_id);
        // Same level guard as SetDrawingCost, but gold has no zero-cost check.
        if (now_level == 0 || now_level >= basic.level.Length)
        {
            m_upgrade_gold_cost.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_upgrade_gold_cost.gameObject.SetActive(true);
        }

        string cost_text = SimFunc.ShipUpgradeCostTagText(ship_id, now_level);

        if (!SimFunc.IsHaveEnoughGold(ship_id, now_level))
        {
            // The gold text is recolored when the player does not hold enough gold.
            SimFunc.ColloringResourceText(ref cost_text);
        }

        m_upgrade_gold_cost.SetTagText(cost_text);
    }

    /// <summary>
    /// 改装起動
    /// </summary>
    private void OnUpgrade(GameObject go)
    {
        if (UpgradeDelegate != null)
        {
            UpgradeDelegate();
        }
    }
}
