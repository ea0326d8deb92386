/*
 * Shows a hero's experience progress on a gauge. SetExp fills the gauge with the share of the
 * current level's span already earned and prints how much exp is still needed. LevelUpDirection
 * starts an animation driven by Update: the gauge fills to full once for each level gained, fires
 * the level-up callback and restarts at empty each time, then rises to the final share and fires
 * the finish callback once. LevelUpSkip jumps straight to that final share.
 */
using System;
using UnityEngine;

public class ExpGauge : MonoBehaviour {

	[SerializeField] UILabel m_exp_remain_label;
	[SerializeField] UILabel m_exp_value;
	[SerializeField] UISprite m_exp_gauge;

	Action m_levelup_callback;
	Action m_finish_callback;
	int m_levelup_count;
	float m_remain_rate;
	bool m_levelup_direction;
	float m_levelup_timer;

	void Awake()
	{
		if (m_exp_remain_label != null) {
			m_exp_remain_label.text = string.Empty;
		}
		if (m_exp_value != null) {
			m_exp_value.text = string.Empty;
		}
	}

	public void DisableExp()
	{
		m_exp_remain_label.gameObject.SetActive(false);
		m_exp_value.gameObject.SetActive(false);
		m_exp_gauge.gameObject.SetActive(false);
	}

	public void SetExp(int hero_id, int level, int rariry, int now_exp)
	{
		m_exp_remain_label.gameObject.SetActive(true);
		m_exp_value.gameObject.SetActive(true);
		m_exp_gauge.gameObject.SetActive(true);

		if (m_exp_remain_label != null) {
			m_exp_remain_label.text = Localization.Get("HERO_INFO_REMAIN_NEXT_LEVEL");
		}

		var rarity = BaseDataManager.GetBaseData().heroRarityList[rariry];
		var require_exp = 0;
		// At or above the rarity's level cap, require_exp stays 0, so any positive remain_exp
		// gives a full gauge.
		if (level < rarity.levelcap)
		{
			require_exp = HeroUtil.GetNextLevelRequierExp(hero_id, level, rariry, now_exp);
		}

		var before_exp = BeforeExp(hero_id, level);
		var remain_exp = now_exp - before_exp;
		// remain_exp is exp earned past the total needed for this level; with a level total of
		// 100, now_exp 130 and 70 still required, the rate is 30 / (30 + 70) = 0.3.
		var remain_rate = (float)remain_exp / (float)(remain_exp + require_exp);
		m_exp_gauge.fillAmount = remain_rate;

		var exp_string = Localization.Get("HERO_INFO_EXP");
		if (m_exp_value != null) {
			m_exp_value.text = string.Format(exp_string, require_exp);
		}
	}

	private int BeforeExp(int hero_id, int level)
	{
		return HeroUtil.GetLevelRequireTotalExp(hero_id, level);
	}

	public void LevelUpDirection(
		int hero_id
		, int before_level
		, int after_level
		, int rariry
		, int before_exp
		, int after_exp
		, Action levelup_callback
		, Action finish_callback
		)
	{
		m_exp_remain_label.gameObject.SetActive(false);
		m_exp_value.gameObject.SetActive(false);
		m_exp_gauge.gameObject.SetActive(true);

		var rarity = BaseDataManager.GetBaseData().heroRarityList[rariry];
		var require_exp = 0;
		if (after_level < rarity.levelcap)
		{
			require_exp = HeroUtil.GetNextLevelRequierExp(hero_id, after_level, rariry, after_exp);
			var remain_exp = after_exp - BeforeExp(hero_id, after_level);
			m_remain_rate = (float)remain_exp / (float)(remain_exp + require_exp);
		}
		else
		{
			// A hero that ends at the level cap finishes the animation with an empty gauge.
			m_remain_rate = 0f;
		}

		require_exp = HeroUtil.GetNextLevelRequierExp(hero_id, before_level, rariry, before_exp);
		var before_remain_exp = before_exp - BeforeExp(hero_id, before_level);
		// The timer starts at the pre-level share, so the first fill continues from where the
		// gauge already stood.
		m_levelup_timer = (float)before_remain_exp / (float)(before_remain_exp + require_exp);
		m_exp_gauge.fillAmount = m_levelup_timer;
		m_levelup_count = after_level - before_level;

		m_levelup_callback = levelup_callback;
		m_finish_callback = finish_callback;

		m_levelup_direction = true;
	}

	public void LevelUpSkip()
	{
		// Skipping fires only the finish callback; level-up callbacks for levels not yet animated
		// are not called.
		m_exp_gauge.fillAmount = m_remain_rate;
		m_levelup_direction  = false;

		if (m_finish_callback != null) {
			m_finish_callback();
			m_finish_callback = null;
		}
	}

	void Update()
	{
		if (m_levelup_direction) {
			// The timer advances 3 units per second, so each full bar takes about a third of a
			// second.
			m_levelup_timer += Time.deltaTime * 3f;

			if (m_levelup_count > 0) {
				if (m_levelup_timer >= 1f) {
					m_exp_gauge.fillAmount = 1f;
					// After each level the timer restarts at 0; once the count reaches 0 it climbs
					// only to m_remain_rate.
					m_levelup_timer = 0f;
					m_levelup_count--;

					if (m_levelup_callback != null) {
						m_levelup_callback();
					}
				}
				else {
					m_exp_gauge.fillAmount = m_levelup_timer;
				}
			}
			else {
				if (m_levelup_timer >= m_remain_rate) {
					m_exp_gauge.fillAmount = m_remain_rate;
					m_levelup_direction = false;

					if (m_finish_callback != null) {
						m_finish_callback();
						m_finish_callback = null;
					}
				}
				else {
					m_exp_gauge.fillAmount = m_levelup_timer;
				}
			}
		}
	}
}
