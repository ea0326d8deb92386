using UnityEngine;

/// <summary>
/// One hero row of the result's level page: icon, name, level and an exp gauge that animates from
/// the hero's data before the battle to the data after it.
/// </summary>
public class UIResultHero : MonoBehaviour
{
	public UIResultLevel	m_owner;
	public BoxCollider		m_box_collider;		// リストのスクロール用
	public Transform		m_icon_root;
	public UILabel			m_hero_name;
	public UILabel			m_level_label;
	public ExpGauge			m_exp_gauge;
	public GameObject		m_level_up_obj;		// レベルが上がったら表示

	/// <summary>
	/// The hero as it was before the battle.
	/// </summary>
	public SvUserHeroData	m_old_user_hero_data;

	int m_draw_level;

	public void SetResultHero(SvUserHeroData old_data)
	{
		m_old_user_hero_data = old_data;

		HeroIcon icon = HeroIcon.Create();
		icon.SetHero(old_data, HeroUtil.IsAwoken(old_data.hero_id), false);
		icon.transform.parent = m_icon_root;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localScale = Vector3.one;

		m_hero_name.text = HeroUtil.GetName(old_data.hero_id);
		SetLevel(old_data.level);
		m_exp_gauge.SetExp(old_data.hero_id, old_data.level, old_data.rarity, old_data.exp);
		if (m_level_up_obj != null) { m_level_up_obj.SetActive(false); }
	}

	/// <summary>
	/// Runs the gauge to the new data; each level gained raises the label and shows the level-up mark.
	/// </summary>
	public void StartLevelUp(SvUserHeroData new_data)
	{
		m_exp_gauge.LevelUpDirection(
			m_old_user_hero_data.hero_id,
			m_old_user_hero_data.level,
			new_data.level,
			m_old_user_hero_data.rarity,
			m_old_user_hero_data.exp,
			new_data.exp,
			() => {
				SetLevel(m_draw_level + 1);
				if (m_level_up_obj != null) { m_level_up_obj.SetActive(true); }
			},
			() => SetLevel(new_data.level));
	}

	void SetLevel(int level)
	{
		m_draw_level = level;
		m_level_label.text = HeroUtil.GetHeroLvText(level);
	}
}
