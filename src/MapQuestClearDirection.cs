/*
 * Shows the quest-clear result popup and closes it on a click. Open creates the prefab inside the
 * "questclear_direction" UI group, calls SetupInfo, stores the caller's close callback and hooks
 * the backdrop click to Close. SetupInfo writes each non-zero gold, food and cp amount into the
 * next free reward label, recolours the labels when a quest resource campaign is running, and
 * moves the used labels to heights that depend on how many are shown. Close ignores clicks while
 * the legacy animation is playing, then reports Accept and clears the whole group. OnAnimationEnd
 * requests the resource tutorial once the intro is done and a last user quest exists.
 */
using System;
using UnityEngine;

public class MapQuestClearDirection : MonoBehaviour
{
	[SerializeField]
	protected UICustomLabel[] m_rewards;

	[SerializeField]
	protected UIEventListener m_wall;

	[SerializeField]
	protected UILabel m_caption;

	[SerializeField]
	protected GameObject m_item_base;

	[SerializeField]
	protected GameObject m_campaign;

	[SerializeField]
	protected UILabel m_campaign_label;

	[SerializeField]
	protected UISprite m_text_bg;

	/// <summary>
	/// Label heights indexed by [shown count - 1][label index]; each value becomes that label's
	/// local y. For example, two rewards put label 0 at y -6 and label 1 at y -36. There are three
	/// rows, which matches the three possible rewards.
	/// </summary>
	private float[][] m_reward_pos = new float[][]
	{
		new float[] { -18.0f },
		new float[] { -6.0f, -36.0f },
		new float[] { 8.0f, -20.0f, -48.0f }
	};

	private Action<WindowResponse.Reply> m_event_close;

	public static MapQuestClearDirection Open(bool is_quest, bool is_travel, int gold, int food, Action<WindowResponse.Reply> closed, string caption = null, int cp = 0)
	{
		// Create runs between BeginGroup and EndGroup so the popup joins the group that Close
		// later clears by the same name.
		UIManager.BeginGroup("questclear_direction");
		GameObject go = UIManager.Create(
			"Assets/Resources/Prefabs/Interfaces/Map/questclear_animation.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center);

		MapQuestClearDirection win = go.GetComponent<MapQuestClearDirection>();

		UIManager.EndGroup();

		win.SetupInfo(is_quest, is_travel, gold, food, cp, caption);

		win.m_event_close = closed;

		// The wall listener covers the popup, so a click anywhere on it reaches Close.
		win.m_wall.onClick += win.Close;

		return win;
	}

	private void SetupInfo(bool is_quest, bool is_travel, int gold, int food, int cp, string caption)
	{
		if (caption != null)
		{
			m_caption.text = caption;
		}

		if (is_travel)
		{
			m_text_bg.spriteName = "event_clear_frame";
		}

		SvCampaignData campaign_data;
		// Amounts stay plain "{0}" unless a campaign wraps the format in a colour code below.
		string format = "{0}";
		m_campaign.SetActive(false);

		// Campaign styling applies only when is_quest is true and a QUEST_RESOURCE_REWARD_RATE
		// campaign is active; campaign_data is filled by the out parameter.
		if (is_quest && CampaignUtil.IsBattleCampaign(out campaign_data, CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE))
		{
			m_campaign.SetActive(true);
			m_campaign_label.text = campaign_data.text;

			format = ColorCode.GetTextColorCode(format, ColorType.CampaignNo);

			foreach (UICustomLabel obj in m_rewards)
			{
				obj.color = Color.white;
				obj.effectStyle = UILabel.Effect.Outline;
				obj.effectColor = Color.black;
			}
		}

		// last counts the filled labels and is also the next free label index. Zero amounts are
		// skipped, so gold 0, food 50 and cp 3 put food in label 0 and cp in label 1, with last
		// ending at 2.
		int last = 0;
		if (gold != 0)
		{
			m_rewards[last].SetTagText("<icon=font_gold_icon_24>" + string.Format(format, gold));
			last++;
		}
		if (food != 0)
		{
			m_rewards[last].SetTagText("<icon=font_food_icon_24>" + string.Format(format, food));
			last++;
		}
		if (cp != 0)
		{
			m_rewards[last].SetTagText("<icon=font_gem_icon_24>" + string.Format(format, cp));
			last++;
		}

		// With no rewards the labels are not deactivated; instead every widget under m_item_base
		// is disabled.
		if (last == 0)
		{
			var widget = m_item_base.GetComponentsInChildren<UIWidget>();
			foreach (UIWidget obj in widget)
			{
				obj.enabled = false;
			}
		}
		else
		{
			for (int i = 0; i < last; ++i)
			{
				Vector3 localPos;
				localPos = m_rewards[i].transform.localPosition;
				// Only y is replaced, taken from the row for the shown count; x and z keep their
				// prefab values.
				m_rewards[i].transform.localPosition = new Vector3(localPos.x, m_reward_pos[last - 1][i], localPos.z);

				m_rewards[i].gameObject.SetActive(true);
			}
			// Unused labels are hidden so values from the prefab do not show.
			for (int i = last; i < m_rewards.Length; ++i)
			{
				m_rewards[i].gameObject.SetActive(false);
			}
		}
	}

	private void OnAnimationEnd()
	{
		if (TutorialManager.IsIntroDone && QuestUtil.GetLastUserQuest() != null)
		{
			TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] { TutorialIngameDef.MAP_Resource });
		}
	}

	private void Close(GameObject go)
	{
		// Clicks during the animation are ignored, so the popup cannot be dismissed before it
		// finishes playing.
		if (animation.isPlaying)
		{
			return;
		}

		if (m_event_close != null)
		{
			m_event_close(WindowResponse.Reply.Accept);
		}

		UIManager.ClearGroup("questclear_direction");
	}
}
