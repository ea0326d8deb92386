/*
 * Marks a crew icon as unselectable when its situation flags include OverFlow: the button is
 * disabled, a localized over-count text is shown and the component stays enabled; otherwise the
 * component turns itself off.
 */
using System;
using UnityEngine;
using BitEnumExtension;

[RequireComponent(typeof(CrewIcon))]
public class CrewIconExtend_UnableSelect : IconExtend_UnableSelect
{
	[Flags]
	public enum Situation
	{
		None = 0,
		OverFlow = (1 << 0),
	}

	public Situation situation;

	public override void Apply()
	{
		if (altenator != null)
		{
			altenator.ResetTweenDefault();
		}

		var enable = false;
		// The loop stops at the first OverFlow entry, so enabled ends true only when that flag is
		// present.
		var situations_array = (Situation[])situation.ToEnumArray();

		foreach (var s in situations_array)
		{
			if (s == Situation.OverFlow)
			{
				DisableButton();
				target.m_state_label.text = Localization.Get("RESULT_CREW_COUNT_OVER");
				enable = true;
				break;
			}
		}

		enabled = enable;
	}
}
