/*
 * One row in an AchievementWindow's daily mission list: it shows the mission's name, description,
 * progress and reward, switches between complete, new and incomplete looks, and forwards
 * reward-button taps to the window. SetWindow and SetReward have to run before SetComplete, since
 * SetComplete moves the item icon that SetReward creates and sorting reads the stored mission.
 */
using UnityEngine;

public class DailyEventCell : MonoBehaviour
{
	[SerializeField] private UILabel m_name;
	[SerializeField] private UILabel m_description;
	[SerializeField] private UILabel m_progress;
	[SerializeField] private Transform m_reward_icon_button_root;
	[SerializeField] private Transform m_reward_icon_normal_root;
	[SerializeField] private UICustomLabel m_reward;
	[SerializeField] private UILabel m_reward_label;
	[SerializeField] private UICustomLabel m_reward_imcomplete;
	[SerializeField] private UILabel m_reward_imcomplete_label;
	[SerializeField] private GameObject m_complete_button;
	[SerializeField] private GameObject m_imcomplete_button;
	[SerializeField] private GameObject m_complete;
	[SerializeField] private UISprite m_complete_bg;
	[SerializeField] private UILabel m_complete_text;
	[SerializeField] private UIEventListener m_reward_button;
	[SerializeField] private UILabel m_reward_button_text;
	[SerializeField] private UISprite m_bg;
	private AchievementWindow m_window;
	private SvDailyMission m_mission;
	private ItemIcon m_item_icon;

	//! 対象のアイコンリストソート
	public static int CompareFunc( Transform a, Transform b )
	{
		// Null transforms or cells without this component compare as equal.
		if(a == null || b == null) {
			return 0;
		}
		DailyEventCell cell_a = a.GetComponent<DailyEventCell>();
		DailyEventCell cell_b = b.GetComponent<DailyEventCell>();
		if(cell_a == null || cell_b == null) {
			return 0;
		}
		// Subtracting the is_completed values puts completed missions first; a incomplete (0) and
		// b complete (1) give 1, so a sorts after b.
		SvDailyMission md = cell_a.m_mission;
		SvDailyMission dd = cell_b.m_mission;

		// 完了状態で降順
		return dd.is_completed - md.is_completed;
	}

	public void Open()
	{
	}

	public void Close()
	{
	}

	void Start()
	{
		// Added with += so any handlers already on the listener are kept.
		m_reward_button.onClick	+= new UIEventListener.VoidDelegate(OnClickButton);
	}

	void OnClickButton( GameObject obj )
	{
		SeManager.PlayJingle("ME_03", false);
		// Sends the stored mission and this row's game object to the window.
		m_window.GetDailyMissionReward(m_mission, gameObject);
	}

	public void SetWindow( AchievementWindow window, SvDailyMission mission )
	{
		m_window = window;
		m_mission = mission;
		m_reward_button_text.text = Localization.Get("DAILY_EVENT_REWARD_BUTTON");
	}

	public void SetName( string name )
	{
		m_name.text = name;
	}

	public void SetDescription( string description )
	{
		m_description.text = description;
	}

	public void SetProgress( int val, int max )
	{
		// For example 3 and 5 show "3/5".
		m_progress.text = val.ToString() + "/" + max.ToString();
	}

	public void SetReward( SvItemData[] items, bool is_campaign )
	{
		string str = string.Empty;
		// Each item adds "×" and its count, in campaign colour when asked, with no separator, so
		// counts 2 and 5 give "×2×5"; the icon shows only the first item, so items must be
		// non-empty.
		foreach(var v in items) {
			string num = v.num.ToString();
			if(is_campaign) {
				ColorCode.ApplyColor_String(ref num, ColorType.CampaignNo);
			}
			str += "×" + num;
		}
		m_reward.SetTagText(str);
		m_reward.alignment = NGUIText.Alignment.Left;
		m_reward_imcomplete.SetTagText(str);
		m_reward_imcomplete.alignment = NGUIText.Alignment.Left;

		// A new icon is created on every call.
		m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
		m_item_icon.SetItem(items[0]);
		m_item_icon.SetNoneNumFlag(false);
		m_item_icon.SetButtonStyle(false);
		m_item_icon.SetDepth(5);
	}

	public void SetComplete( bool is_complete, bool is_new )
	{
		Transform parent_tra;
		// Complete rows get the item box background, the complete badge and the icon under the
		// button root.
		if(is_complete) {
			m_bg.spriteName = "item_box_bg";			// 完了背景
			m_reward_label.text = Localization.Get("DAILY_EVENT_COMPLETE_REWARD");			// 報酬テキスト
			m_complete_text.text = Localization.Get("DAILY_EVENT_COMPLETE");				// 完了
			parent_tra = m_reward_icon_button_root;

			m_complete.SetActive(true);
		}
		else {
			m_bg.spriteName = "log_mail_bg_02";			// 未完了背景
			// The NEW badge sets its ornament sprite; the complete branch leaves m_complete_bg as
			// it is.
			if(is_new) {
				m_complete_text.text = Localization.Get("DAILY_EVENT_NEW");					// NEW

				m_complete.SetActive(true);
				m_complete_bg.spriteName = "log_ornament_04";
			}
			else {
				m_complete.SetActive(false);
			}
			m_reward_imcomplete_label.text = Localization.Get("DAILY_EVENT_NOTCOMPLETE_REWARD");	// 報酬テキスト
			parent_tra = m_reward_icon_normal_root;
		}

		Transform icon_tra = m_item_icon.transform;
		icon_tra.parent = parent_tra;
		icon_tra.localPosition = Vector3.zero;
		icon_tra.localScale = Vector3.one;
		m_complete_button.SetActive(is_complete);
		m_imcomplete_button.SetActive(!is_complete);

		// ボタン
		m_reward_button.gameObject.GetComponent<UIButton>().isEnabled = is_complete;
	}
}
