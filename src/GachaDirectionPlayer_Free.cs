/*
 * Plays the free gacha box animation for a pull result and reports when it has finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaDirectionPlayer_Free : MonoBehaviour, IGachaDirectionPlayer
{
	System.Action eventDirectionEnd;
	bool is_playing = false;
	public bool IsPlaying
	{
		get { return is_playing; }
	}

	#region Create
	public void Play(GameGachaExecResponse resp)
	{
		// Heroes are converted to item data and placed before the other items, so they fill the
		// first box slots.
		SvItemData[] heros = ItemUtil.ConvertUserHeroData2ItemData(resp.heroes);
		List<SvItemData> all_items = new List<SvItemData>(heros.Length + resp.items.Length);
		all_items.AddRange(heros);
		all_items.AddRange(resp.items);
		Play(all_items.ToArray());
	}

	public void Play(SvItemData[] items)
	{
		// 演出生成.
		var dir = GachaDirection_Free.Create();
		dir.Begin(items);
		// OnEnd clears the playing flag and calls the single callback set by SetEndEvent, which
		// replaces any earlier one.
		dir.eventDirectionEnd += OnEnd;
		is_playing = true;
	}
	#endregion

	public void SetEndEvent(System.Action callback)
	{
		this.eventDirectionEnd = callback;
	}

	void OnEnd()
	{
		is_playing = false;

		if (eventDirectionEnd != null)
		{
			eventDirectionEnd();
		}
	}
}
