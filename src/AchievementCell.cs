/*
 * Shows one achievement entry in a list: name, description, progress gauge, reward icon, completed
 * or new state, and a reward button. The owning AchievementWindow first calls SetWindow to attach
 * the achievement record, then calls the Set* methods to fill the cell. SetReward must run before
 * SetComplete, because SetComplete moves the icon that SetReward created under the root for the
 * current state. Clicking the reward button hands the stored record back to the window.
 * CompareFunc orders cells by that stored record, so every cell being sorted needs SetWindow
 * first.
 */
using UnityEngine;

/// <summary>
/// 実績
/// </summary>
public class AchievementCell : MonoBehaviour
{
	//===============================================================
	// template
	//===============================================================
	[SerializeField] UILabel m_name;						// 名前
	[SerializeField] UILabel m_description;					// 詳細
	[SerializeField] UILabel m_progress;					// 進捗
    [SerializeField] Transform m_reward_icon_button_root;
    [SerializeField] Transform m_reward_icon_normal_root;
    [SerializeField] UICustomLabel m_reward;
	[SerializeField] UILabel m_reward_label;
    [SerializeField] UICustomLabel m_reward_imcomplete;
	[SerializeField] UILabel m_reward_imcomplete_label;
	[SerializeField] GameObject m_complete_button;
	[SerializeField] GameObject m_imcomplete_button;
	[SerializeField] GameObject m_complete;
	[SerializeField] UISprite m_complete_bg;
	[SerializeField] UILabel m_complete_text;
	[SerializeField] UISprite m_progress_gauge;
	[SerializeField] UILabel m_type_progress;
	[SerializeField] UIEventListener m_reward_button;
	[SerializeField] UILabel m_reward_button_text;
	[SerializeField] GameObject m_disable_object;
	[SerializeField] UILabel m_disable_text;
	[SerializeField] UISprite m_bg;

	/// <summary>
	/// Window and record given by SetWindow; both are read on a button click and by CompareFunc.
	/// </summary>
	AchievementWindow m_window;
	SvAchievement m_achievement;
	/// <summary>
	/// Created by SetReward only when the reward kind is non-zero, so it stays null for cells
	/// without a reward and SetComplete then skips placing it.
	/// </summary>
	ItemIcon m_item_icon;

	//===============================================================
	// method
	//===============================================================
	public static int CompareFunc(Transform a, Transform b)
	{
		// Sort comparer for cell transforms. Receivable entries come first. Among entries with
		// equal is_receivable, those not receivable whose progress has reached progress_max go
		// last. Missing transforms or cells compare as equal.
		if (a == null || b == null)
		{
			return 0;
		}

		AchievementCell cell_a = a.GetComponent<AchievementCell>();
		AchievementCell cell_b = b.GetComponent<AchievementCell>();
		if (cell_a == null || cell_b == null)
		{
			return 0;
		}

		SvAchievement a_param = cell_a.m_achievement;
		SvAchievement b_param = cell_b.m_achievement;

		// Example: a.is_receivable = 1 and b.is_receivable = 0 skip this block and return 0 - 1 =
		// -1, so a sorts before b.
		if( a_param.is_receivable == b_param.is_receivable )
		{
			// Drop order is 1 only when not receivable and progress >= progress_max. For example,
			// progress 10 of 10 with is_receivable 0 gives 1 and sorts after an entry at 3 of 10,
			// which gives 0.
			int a_drop_order = (a_param.is_receivable == 0 && a_param.progress >= a_param.progress_max) ? 1 : 0;
			int b_drop_order = (b_param.is_receivable == 0 && b_param.progress >= b_param.progress_max) ? 1 : 0;
			return a_drop_order - b_drop_order;
		}
		return b_param.is_receivable - a_param.is_receivable;
	}

	/// <summary>
	/// オープン
	/// </summary>
	public void Open()
	{
	}

	/// <summary>
	/// クローズ
	/// </summary>
	public void Close()
	{
	}

	void Start()
	{
		// Subscribed in Start, so a click before Start is not handled; OnClickButton relies on
		// SetWindow having stored the window and record.
		m_reward_button.onClick += OnClickButton;
	}

	void OnClickButton(GameObject obj)
	{
		SeManager.PlayJingle("ME_03", false);
		// Passes the clicked button object along with the record, so the window gets both when
		// handling the reward.
		m_window.GetAchievementReward(m_achievement, obj);
	}

	public void SetWindow(AchievementWindow window, SvAchievement achievement)
	{
		m_window = window;
		m_achievement = achievement;
		m_reward_button_text.text = Localization.Get("ACHIVEMENT_REWARD_BUTTON");
	}

	public void SetName(string name)
	{
		m_name.text = name;
	}

	public void SetDescription(string description)
	{
		m_description.text = description;
	}

	public void SetProgress(long val, long max)
	{
		m_progress.text = val.ToString() + "/" + max.ToString();
		// Fill ratio as a float, e.g. 3 of 10 gives 0.3; the cast keeps the long division from
		// truncating to 0.
		m_progress_gauge.fillAmount = (float)val / max;
	}

	public void SetTypeProgress(int val, int max)
	{
		m_type_progress.text = val.ToString() + "/" + max.ToString();
	}

	public void SetReward(int kind, int id, int val)
	{
        string text = string.Empty;
		// Kind 0 sets nothing: the reward labels keep their text and no icon is created.
		if (kind != 0)
		{
            text += "×" + val;
            m_reward.SetTagText(text);
            m_reward_imcomplete.SetTagText(text);
            m_reward.alignment = NGUIText.Alignment.Left;
            m_reward_imcomplete.SetTagText(text);
            m_reward_imcomplete.alignment = NGUIText.Alignment.Left;
			// The icon is created here without being placed; SetComplete later reparents it under
			// the complete or incomplete root.
			m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
            m_item_icon.SetItem(kind, id, val);
            m_item_icon.SetNoneNumFlag(false);
			m_item_icon.SetButtonStyle(false);
			m_item_icon.SetDepth(5);
        }
    }

	public void SetComplete(bool is_complete, bool is_new)
	{
		Transform item_icon_trs;
		// The complete state puts the icon under the button root and always shows the badge.
		// Otherwise the badge appears only for new entries, with the new ornament sprite.
		if( is_complete )
		{
			m_bg.spriteName = "item_box_bg"; 
			m_reward_label.text = Localization.Get("DAILY_EVENT_COMPLETE_REWARD");
			m_complete_text.text = Localization.Get("DAILY_EVENT_COMPLETE");
			item_icon_trs = m_reward_icon_button_root;
			m_complete.SetActive(true);
		}
		else
		{
			m_bg.spriteName = "log_mail_bg_02"; 
			if( is_new )
			{
				m_complete_text.text = Localization.Get("DAILY_EVENT_NEW");
				m_complete.SetActive(true);
				m_complete_bg.spriteName = "log_ornament_04";
			}
			else
			{
				m_complete.SetActive( false );
			}
			m_reward_imcomplete_label.text = Localization.Get("DAILY_EVENT_NOTCOMPLETE_REWARD");
            item_icon_trs = m_reward_icon_normal_root;
        }
		// Reparents the reward icon under the chosen root and resets position and scale, so it
		// sits at the root's origin at unit size.
		if (m_item_icon != null)
		{
		    Transform item_icon = m_item_icon.transform;

            item_icon.parent = item_icon_trs;
            item_icon.localPosition = Vector3.zero;
            item_icon.localScale = Vector3.one;
        }

		m_complete_button.SetActive(is_complete);
		m_imcomplete_button.SetActive(!is_complete);

		// The reward button is clickable only in the complete state.
		m_reward_button.gameObject.GetComponent<UIButton>().isEnabled = is_complete;
	}

	public void SetFullComplete(bool full_complete)
	{
        m_disable_text.text = Localization.Get("ACHIVEMENT_FULL_COMPLETE");
		// Full completion hides both reward buttons and shows the disable overlay. False only
		// turns the overlay off and leaves the buttons as SetComplete set them.
		if( full_complete )
		{
			m_complete_button.SetActive(false);
            m_imcomplete_button.SetActive(false);
		}
        m_disable_object.SetActive(full_complete);
	}
}
