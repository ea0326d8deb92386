/*
 * Marks a hero icon as unselectable for the situations set in its flags. Apply reads the icon's
 * user data and two rarity table entries, resets the tween if one exists, then walks the flags
 * from ToEnumArray in order. The first flag whose condition holds disables the button, sets a
 * state text or alternating text, and ends the loop. The component stays enabled only in that
 * case. The DisableButton override replaces the icon's click handler, so a disabled icon either
 * shows a message on tap or ignores taps.
 */
using System;
using UnityEngine;
using BitEnumExtension;

[RequireComponent(typeof(HeroIcon))]
public class HeroIconExtend_UnableSelect : IconExtend_UnableSelect
{
	[Flags]
	public enum Situation
	{
		None = 0,
		EvolutionBaseSelect = (1 << 0),
		TrainingBaseSelect = (1 << 1),

		EvolutionConsumeSelect = (1 << 2),
		TrainingConsumeSelect = (1 << 3),

		SortieSelect = (1 << 4),
		Locked = (1 << 5),
		ComposeNoMoreMaterial = (1 << 6),
		SortieSelectSameHero = (1 << 7)
	}

	public Situation situation;

	protected override void DisableButton()
	{
		base.DisableButton();

		// This is an equality check, not a flag test, so when SortieSelectSameHero is combined
		// with other flags, clicks are simply cleared.
		if (situation == Situation.SortieSelectSameHero)
		{
			target.eventClicked = (IconBase icon) =>
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_SAME_HERO"));
			};
		}
		else
		{
			target.eventClicked = null;
		}
	}

	public override void Apply()
	{
		var hero_icon = target as HeroIcon;
		var data = hero_icon.UserData;

		var rare_data = BaseDataManager.GetBaseData().heroRarityList[data.rarity];
		// The base rarity is the current rarity minus evolve_count, so rarity 5 with 2 evolutions
		// reads entry 3; its max_slot_num is the slot limit used for TrainingBaseSelect.
		var base_rare_data = BaseDataManager.GetBaseData().heroRarityList[data.rarity - data.evolve_count];
		if (altenator != null)
		{
			altenator.ResetTweenDefault();
		}

		var enable = false;
		var situations_array = (Situation[])situation.ToEnumArray();
		foreach (var s in situations_array)
		{
            if (s == Situation.ComposeNoMoreMaterial)
            {
                // Only icons with no selection on them are blocked, so selected material can still
                // be tapped to deselect it.
                if (((HeroIcon)target).SelectedNum == 0)
                {
                    DisableButton();

                    target.m_state_label.text = Localization.Get("ICON_NOMORE_MATERIAL");

                    enable = true;
                    break;
                }
            }
			else if (s == Situation.EvolutionBaseSelect)
			{
				if (data.rarity == BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_RARITY))
				{
					DisableButton();

					target.m_state_label.text = Localization.Get("HERO_ICON_RARE_MAX");

					enable = true;
					break;
				}

				// Below the cap, the icon alternates two texts; with levelcap 40 and level 35, the
				// remaining-level text receives 5.
				if (data.level < rare_data.levelcap)
				{
					DisableButton();

					SetAlternateTextMode(
						Localization.Get("HERO_ICON_LEVEL_SHORTAGE"),
						string.Format(Localization.Get("HERO_ICON_LEVEL_REMAIN"), rare_data.levelcap - data.level)
					);

					enable = true;
					break;
				}
			}
			else if (s == Situation.TrainingBaseSelect)
			{
				// Training is blocked only when both the level cap and the base rarity's slot
				// limit have been reached.
				if (data.level == rare_data.levelcap && data.slot_num == base_rare_data.max_slot_num)
				{
					DisableButton();

					target.m_state_label.text = Localization.Get("HERO_ICON_LEVEL_MAX");

					enable = true;
					break;
				}
			}
			else if (s == Situation.EvolutionConsumeSelect)
			{
				if (hero_icon.SelectedNum != 0)
				{
					// This break leaves the whole loop, so a selected icon skips every later flag
					// and the component ends disabled.
					break;
				}

				if (data.defense_user_ship_id != 0)
				{
					DisableButton();

					target.m_state_label.text = Localization.Get("HERO_ICON_ON_DEFENCE");

					enable = true;
					break;
				}
			}
			else if (s == Situation.TrainingConsumeSelect)
			{
				if (hero_icon.SelectedNum != 0)
				{
					break;
				}

				//	巡行中の艦隊に登録されているヒーロー
				if (data.user_ship_id != 0)
				{
					DisableButton();

					target.m_state_label.text = Localization.Get("HERO_ICON_ON_SHIP");

					enable = true;
					break;
				}

				//	防衛隊に登録されているヒーロー
				if (data.defense_user_ship_id != 0)
				{
					DisableButton();

					target.m_state_label.text = Localization.Get("HERO_ICON_ON_DEFENCE");

					enable = true;
					break;
				}
			}
			else if (s == Situation.Locked)
			{
				if (data.is_leader == 1)
				{
					DisableButton();

					target.m_state_label.text = Localization.Get("HERO_ICON_LEADER");

					enable = true;
					break;
				}

				if (data.is_locked == 1)
				{
					DisableButton();

					target.m_state_label.text = Localization.Get("HERO_ICON_LOCKED");

					enable = true;
					break;
				}
			}
			else if (s == Situation.SortieSelect)
			{
				// SortieSelect and SortieSelectSameHero block the icon without checking any data.
				DisableButton();

				target.m_state_label.text = Localization.Get("CANT_SET_HERO");

				enable = true;
				break;
			}
			else if (s == Situation.SortieSelectSameHero)
			{
				DisableButton();

				target.m_state_label.text = Localization.Get("CANT_SET_SAME_HERO");

				enable = true;
				break;
			}
		}
		enabled = enable;
	}
}
