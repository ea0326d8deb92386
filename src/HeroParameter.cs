/*
 * Shows a hero's HP, attack, experience and two cannon lines in a stat panel. Setup takes either a
 * user hero record, adding crew bonuses from HeroUtil, or a hero id with base values; both paths
 * go through SetHp, SetAtk, SetExp and SetSkill, and each of those turns its section root on. The
 * HP and attack gauges share one fixed scale, m_gauge_max_value. The max-gauge sprite's width is
 * scaled from the width cached in Awake, and the two fill gauges are value divided by the scale.
 * SetHide turns all four sections off.
 */
using UnityEngine;

public class HeroParameter : MonoBehaviour {
	#region Serialize
	[SerializeField] GameObject m_hp_root;
	[SerializeField] UILabel m_hp_value;
	[SerializeField] UISprite m_hp_gauge_max;
	[SerializeField] UISprite m_hp_gauge;
	[SerializeField] UISprite m_hp_gauge_up;
	[SerializeField] GameObject m_atk_root;
	[SerializeField] UILabel m_atk_value;
	[SerializeField] UISprite m_atk_gauge_max;
	[SerializeField] UISprite m_atk_gauge;
	[SerializeField] UISprite m_atk_gauge_up;
	[SerializeField] GameObject m_exp_root;
	[SerializeField] ExpGauge m_exp_gauge;
	[SerializeField] GameObject m_skill_root;
	[SerializeField] UILabel	m_skill1;
	[SerializeField] UILabel	m_skill2;
	/// <summary>
	/// Widths cached once in Awake. SetHp and SetAtk always scale from these rather than from the
	/// current width, so repeated calls don't shrink the bar again and again.
	/// </summary>
	int m_init_atk_gauge_width;
	int m_init_hp_gauge_width;
	/// <summary>
	/// Common scale for both the HP and attack gauges. For example, a max HP of 15000 gives a
	/// max-gauge width of half the cached width, and an HP of 6000 gives a fill of 0.2.
	/// </summary>
	float m_gauge_max_value = 30000f;
	#endregion
	#region 初期化 //////////////////////////////////////////////////////////////
	void Awake()
	{
		// Read before any Set call resizes the sprites, so this holds the width set in the editor.
		m_init_atk_gauge_width = m_atk_gauge_max.width;
		m_init_hp_gauge_width = m_hp_gauge_max.width;
		// Labels start empty so nothing shows until a Setup or Set call fills them.
		if (m_hp_value != null) {
			m_hp_value.text = string.Empty;
		}
		if (m_atk_value != null) {
			m_atk_value.text = string.Empty;
		}
		if (m_skill1 != null) {
			m_skill1.text = string.Empty;
		}
		if (m_skill2 != null) {
			m_skill2.text = string.Empty;
		}
	}
	#endregion
	#region 操作 ////////////////////////////////////////////////////////////////
	public void Setup(SvUserHeroData user_hero_data)
	{
		// A null record hides every section instead of leaving old values on screen.
		if (user_hero_data != null) {
			// Crew bonuses are looked up by the user hero id and passed as the increment, which
			// drives both the bonus text and the raised gauge.
			SetHp(user_hero_data.hero_id, user_hero_data.rarity, user_hero_data.hp, HeroUtil.GetIncrementHpCalculatedCrew(user_hero_data.user_hero_id));
			SetAtk(user_hero_data.hero_id, user_hero_data.rarity, user_hero_data.atk, HeroUtil.GetIncrementATKCalculatedCrew(user_hero_data.user_hero_id));
			SetExp(user_hero_data.hero_id, user_hero_data.level, user_hero_data.rarity, user_hero_data.exp);
			int increment_skill = HeroUtil.GetIncrementCannonSkillCalculatedCrew(user_hero_data.user_hero_id);
			int increment_interval = HeroUtil.GetIncrementCanonIntervalCalculatedCrew(user_hero_data.user_hero_id);
			SetSkill(user_hero_data.cannon_skill, increment_skill, user_hero_data.cannon_interval, increment_interval);
		} else {
			SetHide();
		}
	}
	/// <summary>
	/// A value of -1 for rarity, skill or interval means it is worked out from base data.
	/// </summary>
	public void Setup(int hero_id, int level = 1, int rarity = -1,
		int cannon_skill = -1, int cannon_interval = -1)
	{
		// rarityを指定しなかった場合は初回レアリティを使用
		if(rarity < 0 ) {
			// Base hero data is indexed by hero_id to get the hero's initial rarity.
			SvHeroData baseOfHeroData = BaseDataManager.GetBaseData().heroList[hero_id];
			rarity = baseOfHeroData.init_rarity;
		}
		// Uses the minimum HP for the rarity with no crew bonus. The bonus text is then empty and
		// the raised gauge matches the current one.
		int hp = HeroUtil.GetMinHP(hero_id, rarity);
		SetHp(hero_id, rarity, hp, 0);
		int atk = HeroUtil.GetMinATK(hero_id, rarity);
		SetAtk(hero_id, rarity, atk, 0);
		SetExp(hero_id, level, rarity, 0);
		// Only exactly -1 triggers the lookup, with an evolution count of 0. Any other value is
		// shown as given.
		if(cannon_skill == -1) {
			cannon_skill = HeroUtil.GetHeroCannonSkillValue(hero_id, level, rarity, 0);
		}
		if(cannon_interval == -1) {
			cannon_interval = HeroUtil.GetHeroCannonIntervalValue(hero_id, level, rarity, 0);
		}
		SetSkill(cannon_skill, 0, cannon_interval, 0);
	}
	public void SetHide()
	{
		// Unassigned roots are skipped.
		if (m_hp_root) {
			m_hp_root.SetActive(false);
		}
		if (m_atk_root) {
			m_atk_root.SetActive(false);
		}
		if (m_exp_root) {
			m_exp_root.SetActive(false);
		}
		if (m_skill_root) {
			m_skill_root.SetActive(false);
		}
	}
	/// <summary>
	/// aditional_string is put in front of the localized format before formatting, so any braces in
	/// it are read as format items.
	/// </summary>
	public void SetHp(int hero_id, int rariry, int hp, int crew_hp, string aditional_string = "")
	{
		m_hp_root.SetActive(true);
		//
		// 数値
		string hp_str = aditional_string + Localization.Get("HERO_INFO_HP");
		string bonus_str = Localization.Get("HERO_INFO_BONUS_VALUE");
		// The bonus suffix is added only for a positive crew bonus; zero or a negative value adds
		// nothing.
		string add_crew_hp_str = crew_hp > 0 ? string.Format(bonus_str, crew_hp) : string.Empty;
		m_hp_value.text = string.Format(hp_str, hp) + add_crew_hp_str;
		//
		// ゲージ最大数
		int mac_hp = HeroUtil.GetMaxHP(hero_id, rariry);
		// An int divided by a float field gives float division. For example, 15000 / 30000 = 0.5.
		float max_gauge_rate = mac_hp / m_gauge_max_value;
		m_hp_gauge_max.width = (int)((float)m_init_hp_gauge_width * max_gauge_rate);
		//
		// 現状ゲージ
		float value_rate = (float)hp / (float)m_gauge_max_value;
		m_hp_gauge.fillAmount = value_rate;
		//
		// 増加時ゲージ
		float increase_rate = ((float)hp + (float)crew_hp) / (float)m_gauge_max_value;
		m_hp_gauge_up.fillAmount = increase_rate;
	}
	public void SetAtk(int hero_id, int rarity, int atk, int crew_atk, string aditional_string = "")
	{
		m_atk_root.SetActive(true);
		//
		// 数値
		string atk_str = aditional_string + Localization.Get("HERO_INFO_ATK");
		string bonus_str = Localization.Get("HERO_INFO_BONUS_VALUE");
		string add_crew_atk_str = crew_atk > 0 ? string.Format(bonus_str, crew_atk) : string.Empty;
		m_atk_value.text = string.Format(atk_str, atk) + add_crew_atk_str;
		//
		// ゲージ最大数
		int max_atk = HeroUtil.GetMaxATK(hero_id, rarity);
		// Same scaling as the HP max gauge. The max attack for the rarity sets the bar's width
		// against the cached width.
		float max_gauge_rate = max_atk / m_gauge_max_value;
		m_atk_gauge_max.width = (int)((float)m_init_atk_gauge_width * max_gauge_rate);
		//
		// 現状ゲージ
		float value_rate = atk / m_gauge_max_value;
		m_atk_gauge.fillAmount = value_rate;
		//
		// 増加ゲージ
		float increase_rate = (atk + crew_atk) / m_gauge_max_value;
		m_atk_gauge_up.fillAmount = increase_rate;
	}
	public void SetExp(int hero_id, int level, int rariry, int now_exp)
	{
		m_exp_root.SetActive(true);
		// ExpGauge computes and draws the gauge itself from id, level, rarity and current
		// experience.
		m_exp_gauge.SetExp(hero_id, level, rariry, now_exp);
	}
	public void SetSkill(int cannon_skill, int crew_skill, int cannon_interval, int crew_interval)
	{
		m_skill_root.SetActive(true);
		// The crew increments go to HeroUtil, which puts them into the displayed text.
		m_skill1.text = HeroUtil.GetHeroCannonSkillText(cannon_skill, crew_skill);
		m_skill2.text = HeroUtil.GetHeroCannonIntervalText(cannon_interval, crew_interval);
	}
	#endregion
	#region private /////////////////////////////////////////////////////////////
	public static void SetHeroStatusGauge(ref UISprite gauge_max, ref UISprite guage, int max_value, int value)
	{
	}
	#endregion
}
