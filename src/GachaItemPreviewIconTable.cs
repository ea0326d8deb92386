/*
 * Shows semi-pickup heroes as clickable icons in a grid and grows a background sprite to fit the
 * number of rows; clicking an icon opens the hero's detail window.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaItemPreviewIconTable : MonoBehaviour
{
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private UISprite m_bg;

    private List<SvGachaLineup> m_lineup = new List<SvGachaLineup>();
    private int default_bg_height;

    private void Awake()
    {
        // The height taken at Awake is the one-row base height.
        default_bg_height = m_bg.height;
    }

    public void AddItem(SvGachaLineup lineup)
    {
        m_lineup.Add(lineup);

        HeroIcon icon = HeroIcon.Create();
        icon.transform.parent = transform.parent;
        icon.SetHero(lineup.hero_data.hero_id, lineup.hero_data.level, HeroUtil.IsAwoken(lineup.hero_data.hero_id));
        icon.SetActiveCollider(true);
        icon.eventClicked = OnClick_Icon;
        m_grid.AddChild(icon.transform);
        icon.SetDepth(m_bg);
        icon.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 表示個数に合わせてBGのサイズを調整する
    /// </summary>
    public void AdjustBgSize()
    {
        // Ceiling division of the count by maxPerLine; for example 7 items at 5 per line give 1 +
        // 1 = 2 lines, so the background grows by one cellHeight.
        int line = m_lineup.Count / m_grid.maxPerLine;
        line += 0 < (m_lineup.Count % m_grid.maxPerLine) ? 1 : 0;

        if (1 < line)
        {
            //伸ばす
            int add_height = (int)m_grid.cellHeight * (line-1);
            m_bg.height = default_bg_height + add_height;
        }
        else {
            //元に戻す
            m_bg.height = default_bg_height;
        }
    }

    private void OnClick_Icon(IconBase icon)
    {
        // Only HeroIcon instances are expected here.
        HeroIcon hero_icon = icon as HeroIcon;

        bool is_awoken = HeroUtil.IsAwoken(hero_icon.SvData.id);
        ChatHeroWindow.CreateAndOpen(hero_icon.SvData.id, hero_icon.Rarity, hero_icon.Level, 0, is_awoken);
    }
}
