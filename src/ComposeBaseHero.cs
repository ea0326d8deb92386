/*
 * Drives the panel showing the base hero picked for a compose action, previewing how its stats
 * change under training (extra exp) or evolution (one rarity up). SetMode must run first: it
 * stores m_type, which SetHero uses to choose between SetAdditiveExp and SetEvolve, and the click
 * callback that the hero icon calls. SetHero marks the chosen list icon and rebuilds m_icon under
 * the root. Most other methods read the shared m_sv_user_hero, which Reset clears. LevelUp and
 * LevelUpSkip then animate or jump the exp gauge after a training result.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComposeBaseHero : MonoBehaviour
{
	[SerializeField]
	private UILabel m_title;

	[SerializeField]
	private UILabel m_no_hero;

	[SerializeField]
	private Transform m_hero_icon_root;

	[SerializeField]
	private UILabel m_hero_name;

	[SerializeField]
	private GameObject m_cursor;

	[SerializeField]
	private HeroParameter m_parameter;

	[SerializeField]
	private UILabel m_canon_skill;

	[SerializeField]
	private UILabel m_canon_skill_add;

	[SerializeField]
	private UILabel m_canon_interval;

	[SerializeField]
	private UILabel m_canon_interval_add;

	[SerializeField]
	private HeroCrewSlot m_crew_slot;

	[SerializeField]
	private GameObject m_training_root;

	[SerializeField]
	private UILabel m_level_now;

	[SerializeField]
	private UILabel m_level_next;

	[SerializeField]
	private GameObject m_next_cursor;

	[SerializeField]
	private GameObject m_evolve_root;

	[SerializeField]
	private UILabel m_level_max_now;

	[SerializeField]
	private UILabel m_level_max_next;

	[SerializeField]
	private GameObject m_level_max_cursor;

	[SerializeField]
	private ExpGauge m_exp_gauge;

	[SerializeField]
	private ComposeLevelUp m_level_up;

	private ComposeSelectType m_type;

	private HeroIcon m_icon;

	private Compose.ComposeHeroIcon m_list_icon;

	private SvUserHeroData m_sv_user_hero;

	private SvHeroLevelData m_sv_level_next;

	private System.Action m_callback;

	private System.Action<IconBase> m_hero_list_callback;

	private void Start()
	{
		// The level-up banner stays hidden until LevelUp's per-level callback turns it on.
		m_level_up.gameObject.SetActive(false);
	}

	private void OnClickedHeroIcon(IconBase icon)
	{
		// Clicking detaches the long-push handler before running the SetMode callback; SetHero or
		// SetButtonEnable(true) attach it again.
		m_icon.eventLongPush = null;
		if (m_callback != null)
		{
			m_callback();
		}
	}

	public void SetHero(Compose.ComposeHeroIcon hero_icon, System.Action<Compose.ComposeIconBase> hero_list_callback, bool immediate = false)
	{
		if (hero_icon != null)
		{
			if (m_list_icon != null)
			{
				// Clears the marker on the previously chosen list icon, so only the newly chosen
				// one shows as selected.
				m_list_icon.SelectedNum = 0;
			}
			hero_icon.SelectMode = HeroIcon.Marker.Single;
			hero_icon.SelectedNum = 1;
			m_list_icon = hero_icon;
			m_sv_user_hero = hero_icon.UserData;
		}
		else
		{
			m_list_icon = null;
			// With no list icon, the current hero is reloaded by its id from UserDataManager to
			// pick up updated values. This needs a hero from an earlier call.
			m_sv_user_hero = UserDataManager.Heroes[m_sv_user_hero.user_hero_id];
		}
		if (m_icon != null)
		{
			// Each call replaces the display icon instead of reusing it.
			Object.Destroy(m_icon.gameObject);
		}
		m_icon = HeroIcon.Create();
		m_icon.SetHero(m_sv_user_hero, HeroUtil.IsAwoken(m_sv_user_hero.hero_id), true);
		Transform iconTransform = m_icon.transform;
		iconTransform.parent = m_hero_icon_root;
		iconTransform.localScale = Vector3.one;
		if (immediate)
		{
			iconTransform.localPosition = Vector3.zero;
		}
		else
		{
			// Without immediate, the new icon starts at the list icon's world position and is
			// animated to the root.
			iconTransform.position = m_list_icon.icon.transform.position;
			ComposeSelect.AutoMoveIcon(m_icon, m_hero_icon_root.transform.position, false, null);
		}
		m_icon.eventClicked = OnClickedHeroIcon;
		// The closure reads m_sv_user_hero when the push happens, so it wraps whichever hero is
		// current at that time.
		m_icon.eventLongPush = delegate
		{
			Compose.ComposeHeroIcon composeHeroIcon = new Compose.ComposeHeroIcon();
			composeHeroIcon.UserData = m_sv_user_hero;
			if (hero_list_callback != null)
			{
				hero_list_callback(composeHeroIcon);
			}
		};
		m_icon.SetDepth(5);
		m_hero_name.text = HeroUtil.GetName(m_sv_user_hero.hero_id);
		// Exp 0 or ready false previews the current stats with no additions.
		if (m_type == ComposeSelectType.Training)
		{
			SetAdditiveExp(0);
		}
		else
		{
			SetEvolve(ready: false);
		}
	}

	/// <summary>
	/// True restores the same click and long-push handlers that SetHero installs; false removes
	/// both.
	/// </summary>
	public void SetButtonEnable(bool b, System.Action<Compose.ComposeIconBase> hero_list_callback)
	{
		m_icon.SetButtonStyle(b);
		if (b)
		{
			m_icon.eventClicked = OnClickedHeroIcon;
			m_icon.eventLongPush = delegate
			{
				Compose.ComposeHeroIcon composeHeroIcon = new Compose.ComposeHeroIcon();
				composeHeroIcon.UserData = m_sv_user_hero;
				if (hero_list_callback != null)
				{
					hero_list_callback(composeHeroIcon);
				}
			};
		}
		else
		{
			m_icon.eventClicked = null;
			m_icon.eventLongPush = null;
		}
	}

	public void Reset()
	{
		if (m_icon != null)
		{
			m_icon.eventClicked = null;
			m_icon.eventLongPush = null;
			// Kept in a local because m_icon is set to null before the move finishes and the
			// destroy callback runs.
			GameObject hero_icon = m_icon.gameObject;
			if (m_list_icon != null)
			{
				// If the list icon's icon no longer exists, the display icon flies to the world
				// origin before it is destroyed.
				Vector3 end_pos = Vector3.zero;
				if ((bool)m_list_icon.icon)
				{
					end_pos = m_list_icon.icon.transform.position;
				}
				ComposeSelect.AutoMoveIcon(m_icon, end_pos, false, delegate
				{
					Object.Destroy(hero_icon);
				});
			}
			else
			{
				Object.Destroy(hero_icon);
			}
			m_icon = null;
		}
		if (m_list_icon != null)
		{
			m_list_icon.SelectedNum = 0;
			m_list_icon = null;
		}
		m_sv_user_hero = null;
		m_parameter.SetHide();
		m_hero_name.text = string.Empty;
		m_canon_skill.text = string.Empty;
		m_canon_skill_add.text = string.Empty;
		m_canon_interval.text = string.Empty;
		m_canon_interval_add.text = string.Empty;
		m_crew_slot.Init();
		m_crew_slot.SetButtonEnable(false);
		m_level_now.text = string.Empty;
		m_next_cursor.SetActive(value: false);
		m_level_next.gameObject.SetActive(value: false);
		m_level_max_now.text = string.Empty;
		m_level_max_next.text = string.Empty;
		m_level_max_cursor.SetActive(value: false);
		m_exp_gauge.DisableExp();
	}

	public void SetEvolve(bool ready, int add_crew_slot = 0)
	{
		if (m_sv_user_hero == null)
		{
			return;
		}
		int hp = m_sv_user_hero.hp;
		// Ready previews the next rarity. For example, rarity 3 gives target 4, and the HP
		// addition is GetMaxHP(id, 4) minus the current hp.
		int target_rarity = (!ready) ? m_sv_user_hero.rarity : (m_sv_user_hero.rarity + 1);
		// A target outside 1 to 6 leaves every label unchanged.
		if (target_rarity >= 1 && target_rarity < 7)
		{
			m_parameter.SetHp(m_sv_user_hero.hero_id, target_rarity, hp, ready ? (HeroUtil.GetMaxHP(m_sv_user_hero.hero_id, target_rarity) - hp) : 0, Localization.Get("EVOLUTION_MAX"));
			int atk = m_sv_user_hero.atk;
			m_parameter.SetAtk(m_sv_user_hero.hero_id, target_rarity, atk, ready ? (HeroUtil.GetMaxATK(m_sv_user_hero.hero_id, target_rarity) - atk) : 0, Localization.Get("EVOLUTION_MAX"));
			SvHeroRarityData svHeroRarityData = BaseDataManager.GetBaseData().heroRarityList[m_sv_user_hero.rarity];
			SvHeroRarityData targetRarityData = BaseDataManager.GetBaseData().heroRarityList[target_rarity];
			int cannon_skill = m_sv_user_hero.cannon_skill;
			// The skill preview is computed at the target rarity's level cap while passing the
			// current rarity and evolve count.
			int skill_add = ready ? (HeroUtil.GetHeroCannonSkillValue(m_sv_user_hero.hero_id, targetRarityData.levelcap, m_sv_user_hero.rarity, m_sv_user_hero.evolve_count) - cannon_skill) : 0;
			m_canon_skill.text = Localization.Get("EVOLUTION_MAX") + HeroUtil.GetHeroCannonSkillText(cannon_skill, 0);
			// A zero or negative difference shows no "+" label.
			m_canon_skill_add.text = ((skill_add <= 0) ? string.Empty : ("+" + skill_add));
			int cannon_interval = m_sv_user_hero.cannon_interval;
			int interval_add = ready ? (HeroUtil.GetHeroCannonIntervalValue(m_sv_user_hero.hero_id, targetRarityData.levelcap, m_sv_user_hero.rarity, m_sv_user_hero.evolve_count) - cannon_interval) : 0;
			m_canon_interval.text = Localization.Get("EVOLUTION_MAX") + HeroUtil.GetHeroCannonIntervalText(m_sv_user_hero.cannon_interval, 0);
			m_canon_interval_add.text = ((interval_add <= 0) ? string.Empty : ("+" + interval_add));
			m_level_max_now.text = "Lv." + svHeroRarityData.levelcap;
			m_level_max_next.text = (ready ? ("Lv." + targetRarityData.levelcap) : string.Empty);
			m_level_max_cursor.SetActive(ready);
			m_crew_slot.SetHero(m_sv_user_hero, true);
			AddCrewSlot(add_crew_slot);
		}
	}

	public void SetAdditiveExp(int exp, int add_crew_slot = 0)
	{
		if (m_sv_user_hero != null)
		{
			// total_exp is the hero's exp plus the offered exp, compared against each level's
			// req_exp.
			int total_exp = m_sv_user_hero.exp + exp;
			SvHeroRarityData svHeroRarityData = BaseDataManager.GetBaseData().heroRarityList[m_sv_user_hero.rarity];
			SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[m_sv_user_hero.hero_id];
			int next_level = m_sv_user_hero.level;
			// The per-level thresholds come from the hero's growth type, not from its rarity.
			Dictionary<int, SvHeroLevelData> heroLevelDataList = BaseDataManager.GetHeroLevelDataList(svHeroData.growth_type);
			// Walks up from the next level to the rarity's cap. For example, at level 5 with cap
			// 10, if total_exp reaches the req_exp of 6 and 7 but not 8, the loop stops at i = 8
			// and next_level = 7. If the hero is already at the cap, the loop does not run and
			// next_level stays at the current level.
			for (int i = m_sv_user_hero.level + 1; i <= svHeroRarityData.levelcap; i++)
			{
				if (total_exp < heroLevelDataList[i].req_exp)
				{
					next_level = i - 1;
					break;
				}
				if (i == svHeroRarityData.levelcap)
				{
					next_level = svHeroRarityData.levelcap;
					break;
				}
			}
			m_exp_gauge.gameObject.SetActive(value: true);
			m_level_now.text = "Lv." + m_sv_user_hero.level;
			// The next-level label and cursor appear only when the added exp gains at least one
			// level.
			if (next_level > m_sv_user_hero.level)
			{
				m_next_cursor.SetActive(value: true);
				m_level_next.gameObject.SetActive(value: true);
				m_level_next.text = "Lv." + next_level;
			}
			else
			{
				m_next_cursor.SetActive(value: false);
				m_level_next.gameObject.SetActive(value: false);
			}
			m_exp_gauge.SetExp(m_sv_user_hero.hero_id, next_level, m_sv_user_hero.rarity, total_exp);
			int hp = m_sv_user_hero.hp;
			// The HP and ATK additions are computed at next_level and shown as differences from
			// the current values.
			m_parameter.SetHp(m_sv_user_hero.hero_id, m_sv_user_hero.rarity, hp, HeroUtil.GetHP(m_sv_user_hero.user_hero_id, next_level) - hp, string.Empty);
			int atk = m_sv_user_hero.atk;
			m_parameter.SetAtk(m_sv_user_hero.hero_id, m_sv_user_hero.rarity, atk, HeroUtil.GetATK(m_sv_user_hero.user_hero_id, next_level) - atk, string.Empty);
			int cannon_skill = m_sv_user_hero.cannon_skill;
			int skill_add = HeroUtil.GetHeroCannonSkillValue(m_sv_user_hero.hero_id, next_level, m_sv_user_hero.rarity, m_sv_user_hero.evolve_count) - cannon_skill;
			m_canon_skill.text = HeroUtil.GetHeroCannonSkillText(cannon_skill, 0);
			m_canon_skill_add.text = ((skill_add <= 0) ? string.Empty : ("+" + skill_add));
			int cannon_interval = m_sv_user_hero.cannon_interval;
			int interval_add = HeroUtil.GetHeroCannonIntervalValue(m_sv_user_hero.hero_id, next_level, m_sv_user_hero.rarity, m_sv_user_hero.evolve_count) - cannon_interval;
			m_canon_interval.text = HeroUtil.GetHeroCannonIntervalText(m_sv_user_hero.cannon_interval, 0);
			m_canon_interval_add.text = ((interval_add <= 0) ? string.Empty : ("+" + interval_add));
			AddCrewSlot(add_crew_slot);
		}
	}

	private void AddCrewSlot(int add_crew_slot)
	{
		// The first crew icon's color is saved before the redraw and later restored on slots that
		// are not new. This needs at least one crew icon.
		List<UISprite> crewIcons = m_crew_slot.GetCrewIcons();
		Color color = crewIcons[0].color;
		// slot_num is raised only while the crew slot redraws and is then restored, so the hero
		// data is left as it was.
		m_sv_user_hero.slot_num += add_crew_slot;
		m_crew_slot.SetHero(m_sv_user_hero, true);
		m_sv_user_hero.slot_num -= add_crew_slot;
		// Slots are capped using the rarity before evolution. For example, rarity 4 with
		// evolve_count 1 uses the rarity-3 entry's max_slot_num.
		int base_rarity = m_sv_user_hero.rarity - m_sv_user_hero.evolve_count;
		SvHeroRarityData svHeroRarityData = BaseDataManager.GetBaseData().heroRarityList[base_rarity];
		for (int i = 0; i < svHeroRarityData.max_slot_num; i++)
		{
			if (i >= crewIcons.Count)
			{
				break;
			}
			// Only the slots being added blink. With slot_num 2 and add_crew_slot 1, index 2 fades
			// alpha 0 to 1 in a 0.2 s ping-pong and every other index is reset.
			if (i >= m_sv_user_hero.slot_num && i < m_sv_user_hero.slot_num + add_crew_slot)
			{
				TweenAlpha tweenAlpha = TweenAlpha.Begin(crewIcons[i].gameObject, 0.2f, 1f);
				tweenAlpha.from = 0f;
				tweenAlpha.style = UITweener.Style.PingPong;
				crewIcons[i].color = Color.white;
				continue;
			}
			// Stops any blink left over from an earlier preview.
			foreach (UITweener tweener in crewIcons[i].GetComponents<UITweener>())
			{
				tweener.enabled = false;
			}
			crewIcons[i].color = color;
		}
	}

	public void LevelUp(int before_level, int after_level, int exp, System.Action finish_callback)
	{
		// The gauge calls the first delegate once per level gained. It advances the captured
		// before_level, so the label counts up one level at a time. finish_callback is passed on
		// to the gauge.
		m_exp_gauge.LevelUpDirection(m_sv_user_hero.hero_id, before_level, after_level, m_sv_user_hero.rarity, m_sv_user_hero.exp, exp, delegate
		{
			before_level++;
			m_level_now.text = "Lv." + before_level;
			m_next_cursor.SetActive(value: false);
			m_level_next.gameObject.SetActive(value: false);
			m_level_up.gameObject.SetActive(value: true);
		}, finish_callback);
	}

	public void LevelUpSkip(int after_level)
	{
		// Jumps the gauge to its end and shows the final level directly.
		m_exp_gauge.LevelUpSkip();
		m_level_now.text = "Lv." + after_level;
	}

	public void SetMode(ComposeSelectType type, ComposeSelectMode mode, System.Action callback)
	{
		m_type = type;
		m_callback = callback;
		switch (mode)
		{
		case ComposeSelectMode.Base:
			// The training and evolve sections are toggled only in Base mode; the other modes just
			// hide the cursor.
			m_cursor.gameObject.SetActive(value: true);
			m_training_root.SetActive(type == ComposeSelectType.Training);
			m_evolve_root.SetActive(type == ComposeSelectType.Evolve);
			break;
		case ComposeSelectMode.Material:
			m_cursor.gameObject.SetActive(value: false);
			break;
		case ComposeSelectMode.HeroInfo:
			m_cursor.gameObject.SetActive(value: false);
			break;
		}
	}

	public void SetTitle(ComposeSelectType type)
	{
		// Evolve uses the evolution texts; every other type uses the compose texts.
		m_title.text = ((type == ComposeSelectType.Evolve) ? Localization.Get("EVOLUTION_BASE") : Localization.Get("COMPOSE_BASE"));
		m_no_hero.text = ((type == ComposeSelectType.Evolve) ? Localization.Get("EVOLUTION_NO_HERO_BASE") : Localization.Get("COMPOSE_NO_HERO_BASE"));
	}

	public Vector3 GetIconPos()
	{
		return m_hero_icon_root.position;
	}
}
