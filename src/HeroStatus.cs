/*
 * Fills a hero status card: icon, name, HP and attack with gauges, crew count and two cannon text
 * lines. One SetHero overload computes every value from hero id, rarity, level and evolution count
 * through HeroUtil. The other takes the slot count, cannon skill and interval stored in a user
 * hero record. Each gauge is the current stat divided by the rarity's max stat, with 0 as the
 * minimum. Awake creates the icon under m_icon_node and keeps it hidden until the first SetHero.
 */
using UnityEngine;

public class HeroStatus : MonoBehaviour {
	#region Serialize ////////////////////
	[SerializeField] Transform m_icon_node;
	[SerializeField] UILabel m_name;
	[SerializeField] UILabel m_hp;
	[SerializeField] UISprite m_hp_gauge;
	[SerializeField] UILabel m_atk;
	[SerializeField] UISprite m_atk_gauge;
	[SerializeField] UILabel m_ship_skill_1;
	[SerializeField] UILabel m_ship_skill_2;
	[SerializeField] UILabel m_crew_num;
	#endregion
	#region member ///////////////////////
	private HeroIcon m_icon;
	/// <summary>
	/// Passed to the icon on each SetHero, so changes take effect on the next call.
	/// </summary>
	public int icon_base_depth = 1;
	#endregion
	#region 初期化 //////////////////////////////////////////////////////////////
	void Awake()
	{
		//
		// アイコン生成
		if (m_icon_node != null) {
			// The icon exists only when m_icon_node is assigned; otherwise m_icon stays null.
			m_icon = HeroIcon.Create();
			m_icon.transform.parent = m_icon_node;
			m_icon.transform.localPosition = UnityEngine.Vector3.zero;
			m_icon.transform.localScale = UnityEngine.Vector3.one;
			m_icon.gameObject.SetActive(false);
		}
	}
	#endregion
	#region 操作 ////////////////////////////////////////////////////////////////
	public void SetHero(int hero_id, int rarity, int level, int evo_num, bool awoken, int crew = 0, int crew_slot = 0)
	{
		// アイコン
		SetHeroIcon(hero_id, level, awoken);
		
		// 名前
		SetName(hero_id);
		
		// HP
		SetHP(hero_id, rarity, level, evo_num);
		
		// 攻撃力
		SetAtk(hero_id, rarity, level, evo_num);

		// クルー枠
		if(crew_slot == 0)
		{
			// A crew_slot of 0 means the rarity's initial slot count from base data, indexed by
			// rarity.
			crew_slot = BaseDataManager.GetBaseData().heroRarityList[rarity].init_slot_num;
		}
		SetCrew(crew_slot, crew);
		
		// 砲台スキル
		SetCannonSkill(hero_id, level, rarity, evo_num);

		// 砲台使用間隔
		SetCannonInterval(hero_id, level, rarity, evo_num);
	}
	/// <summary>
	/// Skill and interval use the stored values, not recalculated ones.
	/// </summary>
	public void SetHero(SvUserHeroData user_hero_data, bool awoken, int crew)
	{
		// アイコン
		SetHeroIcon(user_hero_data, awoken);
		
		// 名前
		SetName(user_hero_data.hero_id);
		
		// HP
		SetHP(user_hero_data.hero_id, user_hero_data.rarity, user_hero_data.level, user_hero_data.evolve_count);
		
		// 攻撃力
		SetAtk(user_hero_data.hero_id, user_hero_data.rarity, user_hero_data.level, user_hero_data.evolve_count);
		
		// クルー
		SetCrew(user_hero_data.slot_num, crew);
		
		// 砲台スキル
		SetCannonSkill(user_hero_data.cannon_skill);
		
		// 砲台使用間隔
		SetCannonInterval(user_hero_data.cannon_interval);
	}
	#endregion
	#region private /////////////////////////////////////////////////////////////
	// アイコン
	private void SetHeroIcon(int hero_id, int level, bool awoken)
	{
		// アイコン
		if (m_icon != null) {
			m_icon.SetHero(hero_id, level, awoken, false);
			m_icon.SetDepth(icon_base_depth);
			if (!m_icon.gameObject.activeSelf) {
				m_icon.gameObject.SetActive(true);
			}
		}
	}
	private void SetHeroIcon(SvUserHeroData user_hero_data, bool awoken)
	{
		// アイコン
		m_icon.SetHero(user_hero_data, awoken, false);
		m_icon.SetDepth(icon_base_depth);
		if (!m_icon.gameObject.activeSelf) {
			m_icon.gameObject.SetActive(true);
		}
	}
	// 名前
	private void SetName(int hero_id)
	{
		if (m_name != null) {
			m_name.text = HeroUtil.GetName(hero_id);
		}
	}
	// HP
	private void SetHP(int hero_id, int rarity, int level, int evo_num)
	{
		// Both the label and the gauge must be assigned, or neither is updated.
		if (m_hp != null && m_hp_gauge != null) {
			int hp = HeroUtil.GetHP(hero_id, rarity, level, evo_num);
			int max_hp = HeroUtil.GetMaxHP(hero_id, rarity);
			int min_hp = 0;
			m_hp.text = string.Format(Localization.Get("HERO_STATUS_HP"), hp);
			// With min 0 this is hp / max_hp. For example, 4500 / 9000 = 0.5.
			float gauge = (float)(hp - min_hp) / (float)(max_hp - min_hp);
			m_hp_gauge.fillAmount = gauge;
		}
	}
	// 攻撃力
	private void SetAtk(int hero_id, int rarity, int level, int evo_num)
	{
		if (m_atk != null && m_atk_gauge != null) {
			int atk = HeroUtil.GetATK(hero_id, rarity, level, evo_num);
			int max_atk = HeroUtil.GetMaxATK(hero_id, rarity);
			int min_atk = 0;
			m_atk.text = string.Format(Localization.Get("HERO_STATUS_ATK"), atk);
			float gauge = (float)(atk - min_atk) / (float)(max_atk - min_atk);
			m_atk_gauge.fillAmount = gauge;
		}
	}
	// クルー
	private void SetCrew(int crnt_slot_capacity, int crnt_slot_num)
	{
		if (m_crew_num != null) {
			int crnt_max = crnt_slot_capacity;
			int crnt_num = crnt_slot_num;
			// The format receives the current count first, then capacity, e.g. 2 and 4.
			m_crew_num.text = string.Format(Localization.Get("HERO_STATUS_CREW"), crnt_num, crnt_max);
		}
	}
	private void SetCannonSkill(int hero_id, int level, int rarity, int evo_num)
	{
		int value = HeroUtil.GetHeroCannonSkillValue(hero_id, level, rarity, evo_num);
		SetCannonSkill(value);
	}
	private void SetCannonSkill(int value)
	{
		if (m_ship_skill_1 != null) {
			// The card passes no crew increment.
			m_ship_skill_1.text = HeroUtil.GetHeroCannonSkillText(value, 0);
		}
	}
	private void SetCannonInterval(int hero_id, int level, int rarity, int evo_num)
	{
		int turm = HeroUtil.GetHeroCannonIntervalValue(hero_id, level, rarity, evo_num);
		SetCannonInterval(turm);
	}
	private void SetCannonInterval(int value)
	{
		if (m_ship_skill_2 != null) {
			m_ship_skill_2.text = HeroUtil.GetHeroCannonIntervalText(value, 0);
		}
	}
	#endregion
}
