/*
 * Drives the crew panel: the crew list, the sort button, the count label, a slide-in info panel
 * with reinforce, fire and set buttons, and the sell part. Setup builds everything once. Reset
 * rebuilds the list after a data change and reopens the info panel if the selected crew is still
 * listed. List clicks reach SelectCrew, which in Set mode opens or closes the info panel for that
 * crew and in Sell mode passes the icon to the sell part. SelectedUserCrewID is the shared state:
 * 0 means no crew is open, and the buttons act on its value. Info-panel tweens are deferred
 * through m_proc, which Update polls, until a playing Animation finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrewSettingCrewPart : MonoBehaviour
{
	[SerializeField]
	private UILabel m_crew_title;
	[SerializeField]
	private SortButton m_sort_button;
	[SerializeField]
	private UISprite m_select_frame;

	// Crew Info Part
	[SerializeField]
	private GameObject m_crew_info;
	[SerializeField]
	private TweenAlpha m_tween_alpha;
	[SerializeField]
	private TweenPosition m_tween_pos;
	[SerializeField]
	private UISprite m_info_eff;
	[SerializeField]
	private UILabel m_crew_name;
	[SerializeField]
	private UILabel m_reinforce_label;
	[SerializeField]
	private UILabel m_fire_label;
	[SerializeField]
	private UILabel m_set_label;

	[SerializeField]
	private UICrewSkillBonusLabel m_crew_skill_bonus;

	[SerializeField]
	private UIButton m_reinforce_button;
	[SerializeField]
	private UIButton m_fire_button;
	[SerializeField]
	private UIButton m_set_button;
	[SerializeField]
	private UIEventListener m_info_close_button;

	[SerializeField]
	private CrewSettingCrewList m_crew_list;

	[SerializeField]
	private UILabel m_crew_count;

	[SerializeField]
	CrewSellPart m_sell_part;

	private Procedure m_proc = new Procedure();

	private List<SvUserCrewData> m_crew_pool = null;

	private int m_sort_value;

	private long m_select_user_crew_id;

	public long SelectedUserCrewID
	{
		get { return m_select_user_crew_id; }
		set { m_select_user_crew_id = value; }
	}

	private bool m_wait_forward = false;

	private bool IsPlayingAnimation
	{
		// The panel counts as busy while its Animation plays or the position tween is still
		// enabled. Every button handler returns early while it is busy.
		get { return m_crew_info.animation.isPlaying || m_tween_pos.enabled; }
	}

	public CrewSettingCrewList CrewList
	{
		get { return m_crew_list; }
	}

	public CrewSellPart SellPart
	{
		get { return m_sell_part; }
	}

	private void Awake()
	{
		UIEventListener.Get(m_reinforce_button.gameObject).onClick = OnReinforceButton;
		UIEventListener.Get(m_fire_button.gameObject).onClick = OnFireButton;
		UIEventListener.Get(m_set_button.gameObject).onClick = OnSettingButton;
		m_info_close_button.onClick = OnInfoCloseButton;
	}

	void Update()
	{
		// Runs whatever function m_proc.Func holds; PlayAnimCrewInfo installs WaitAnimation there.
		m_proc.Execute();
	}

	public void Setup()
	{
		SetTitle ();
		SetCrewList ();
		SetSelectFrame (false);
		// CloseCrewInfo clears the select option's selection, so it runs after SetCrewList has
		// filled the list.
		CloseCrewInfo ();
		CreateSortList ();
		SetCrewCount();

		m_sell_part.Setup (this);
	}

	public void Reset()
	{
		m_crew_list.ResetCrewList();
		SetSelectFrame(false);
		SetCrewCount ();

		CheckCrewInfo ();
	}

	private void CheckCrewInfo()
	{
		foreach (CrewSettingCrewList.CrewListIcon l in m_crew_list.Crews) {
			// If the previously selected crew is still listed, it is marked again and its info
			// refreshed. Otherwise the panel closes and the id returns to 0.
			if (l.UserData.user_crew_id == SelectedUserCrewID) {
				m_crew_list.SelectOpt.OnIconClicked(l);
				SetCrewInfo(SelectedUserCrewID);
				return;
			}
		}
		CloseCrewInfo ();
	}

	private void SetTitle(string sort_condition = "")
	{
		m_crew_title.text = Localization.Get("CREW_SET_HAVE_CREW");
	}

	private void SetCrewList()
	{
		m_crew_list.Setup(SelectCrew);
		onSortChange(m_sort_value);
	}

	private void SelectCrew(CrewSettingCrewList.CrewListIcon crew_icon)
	{
		if (m_sell_part.m_select_mode == CrewSellPart.SelectMode.Set) {

			// Clicking a different crew opens its info. Clicking the crew already shown closes the
			// panel. The dialog closes in both cases.
			if (crew_icon.UserData.user_crew_id != SelectedUserCrewID) {
				OpenCrewInfo(crew_icon.UserData.user_crew_id);
				CrewSettingWindow.Instance.Dialog.Close();
			} else {
				CloseCrewInfo ();
				CrewSettingWindow.Instance.Dialog.Close();
			}
		}
		else if(m_sell_part.m_select_mode == CrewSellPart.SelectMode.Sell) {
			m_sell_part.SelectCrewIcon(crew_icon.icon);
		}
	}

	public void OpenCrewInfo(long user_crew_id)
	{
		SelectedUserCrewID = user_crew_id;
		PlayAnimCrewInfo(true);
		SetCrewInfo(user_crew_id);
		// SetEff(false) hides the effect sprite without starting the panel animation.
		SetEff(false);
	}

	public void CloseCrewInfo()
	{
		// 0 marks "no crew open"; the buttons and CheckCrewInfo test against it.
		SelectedUserCrewID = 0;
		PlayAnimCrewInfo(false);
		m_crew_list.SelectOpt.OnClearClicked(null);
	}

	private void SetCrewInfo(long user_crew_id)
	{
		SetCrewName(user_crew_id);
		SetButton(user_crew_id);

		m_crew_skill_bonus.SetCrewBonus (user_crew_id);
	}

	private void SetCrewName(long user_crew_id)
	{
		// Any id not in UserDataManager.Crews, including 0, shows the localized not-set text.
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			m_crew_name.text = UserDataManager.Crews [user_crew_id].name;
		} else {
			m_crew_name.text = Localization.Get("CREW_SET_NOT_SET");
		}
	}

	public void SetButton(long user_crew_id = -1)
	{
		// The default of -1 means "use the current selection". Example: SetButton() with crew 42
		// selected uses 42.
		if (user_crew_id < 0)
			user_crew_id = SelectedUserCrewID;
		SetReinforceButton(user_crew_id);
		SetFireButton(user_crew_id);
		SetSettingButton(user_crew_id);
	}

	private void SetReinforceButton(long user_crew_id)
	{
		m_reinforce_label.text = Localization.Get("CREW_SET_REINFORCE");

		bool button_enabled = false;
		// Reinforce is enabled only when the crew exists and its level is below
		// CrewUtil.GetCrewMaxLevel(1).
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			int max_level = CrewUtil.GetCrewMaxLevel(1);
			if(UserDataManager.Crews[user_crew_id].level < max_level){
				button_enabled = true;
			}
		}

		m_reinforce_button.isEnabled = button_enabled;
	}

	private void SetFireButton(long user_crew_id)
	{
		m_fire_label.text = Localization.Get("CREW_SET_FIRE");

		bool button_enabled = true;
		m_fire_button.isEnabled = button_enabled;
	}

	private void SetSettingButton(long user_crew_id)
	{
		m_set_label.text = Localization.Get("CREW_SET_SETTING_BUTTON");

		bool button_enabled = true;
		// When the hero part has no crew selected, setting is allowed only if the hero's team has
		// a free slot. Example: 2 crew and slot_num 3 enables it; 3 and 3 disables it. Otherwise
		// the button stays enabled.
		if (CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID == 0) {
			SvUserHeroData h = UserDataManager.Heroes [CrewSettingWindow.Instance.SelectedUserHeroID];
			SvSoldierTeamObj s = UserDataManager.Soldiers [CrewSettingWindow.Instance.SelectedUserHeroID];
			button_enabled = s.crew_list.Length < h.slot_num;
		}

		m_set_button.isEnabled = button_enabled;
	}

	private void CreateSortList()
	{
		// The sort options are the member names of CrewSortCondition, and the chosen index reaches
		// onSortChange.
		m_sort_button.CreateSortList(onSortChange, System.Enum.GetNames(typeof(SortListCrew.CrewSortCondition)));
	}

	private void SetCrewCount()
	{
		string format = Localization.Get("CREW_SET_CREW_COUNT");
		int count = CrewUtil.GetUnsetCrewCount();
		int max_count = UserDataManager.Param.crew_max;
		// The format gets the unset crew count as {0} and crew_max as {1}.
		m_crew_count.text = string.Format(format, count, max_count);
	}

	private void PlayAnimCrewInfo(bool forward)
	{
		// While the Animation plays, the request is deferred and WaitAnimation is installed only
		// once. A second request during the wait is dropped, so the first direction wins.
		if (m_crew_info.animation.isPlaying) {
			if (m_proc.Func == null) {
				m_wait_forward = forward;
				m_proc.Func = WaitAnimation;
			}
			return;
		}
		// OpenCrewInfo passes true and CloseCrewInfo passes false; both tweens run in the same
		// direction.
		m_tween_alpha.Play(forward);
		m_tween_pos.Play(forward);
	}

	private void WaitAnimation()
	{
		// Polled each frame. Func is cleared before the retry so PlayAnimCrewInfo can defer again
		// if needed.
		if (m_crew_info.animation.isPlaying) return;
		m_proc.Func = null;
		PlayAnimCrewInfo(m_wait_forward);
	}

	public void SetEff(bool active)
	{
		m_info_eff.gameObject.SetActive(active);
		// Deactivating only hides the sprite; it does not stop an animation already playing.
		if (active)
			m_crew_info.animation.Play ();
	}

	public void SetSelectFrame(bool active)
	{
		m_select_frame.gameObject.SetActive(active);
	}

	/// <summary>
	/// 選択した乗組員の選択フレームを設定.
	/// user_crew_id が設定されていなければ,すべて非選択扱い
	/// </summary>
	public void SetSelectFrameCrew(long user_crew_id = -1)
	{
		// Every entry is written, so the old frame is cleared in the same pass that sets the new
		// one.
		foreach (var w in m_crew_list.Crews) {
			if (w.UserData.user_crew_id == user_crew_id) {
				w.SelectedFrame = true;
			} else {
				w.SelectedFrame = false;
			}
		}
	}

	private void onSortChange(int i)
	{
		// The list is re-sorted only when the chosen condition changes.
		if (i != m_sort_value) {
			m_sort_value = i;
			m_crew_list.Sort (m_sort_value);
		}
	}

	#region BUTTON
	private void OnInfoCloseButton(GameObject go)
	{
		if (IsPlayingAnimation)
			return;
		SeManager.PlayCancel();
		CloseCrewInfo ();
		CrewSettingWindow.Instance.Dialog.Close();
	}

	private void OnReinforceButton(GameObject go)
	{
		if (IsPlayingAnimation)
			return;
		if (UserDataManager.Crews.ContainsKey (SelectedUserCrewID)) {
			SeManager.PlaySelect();

			//現在表示中のボーナススキル強化度合いを、強化した後の度合いにする表示に切り替える
			m_crew_skill_bonus.SetCrewBonusNextPlus(m_select_user_crew_id);

			// Dialog を開く
			System.Action OnCloseEvent = delegate()
			{
				// 表示を戻す処理を追加する
				m_crew_skill_bonus.SetCrewBonus(m_select_user_crew_id);
			};
			CrewSettingWindow.Instance.Dialog.OpenReinforceFreeCrew (SelectedUserCrewID); 
			CrewSettingWindow.Instance.Dialog.CloseEvent = OnCloseEvent;
		}
	}

	private void OnFireButton(GameObject go)
	{
		if (IsPlayingAnimation)
			return;
		if (UserDataManager.Crews.ContainsKey (SelectedUserCrewID)) {
			SeManager.PlaySelect();
			// A single crew is fired through the same confirm step the sell part uses for its
			// selections.
			long[] crews = new long[]{ SelectedUserCrewID };
			m_sell_part.SellConfirm (crews);
		}
	}

	private void OnSettingButton(GameObject go)
	{
		if (IsPlayingAnimation)
			return;
		SeManager.PlaySelect();
		CrewSettingWindow.Instance.Dialog.OpenSetCrew (SelectedUserCrewID);
	}
	#endregion

	#region TUTORIAL
	public CrewIcon GetTutorialCrewIcon()
	{
		foreach(var w in m_crew_list.Crews){
			// Returns the first entry that currently has a visible, bound icon. Entries scrolled
			// out of view are skipped, and null is returned if none are bound.
			if(w.UserData.user_crew_id != 0 && w.icon != null){
				return w.icon;
			}
		}
		return null;
	}

	public UIButton GetSetButton()
	{
		return m_set_button;
	}

	public void TutorialSealedButtons()
	{
		m_sort_button.gameObject.collider.enabled = false;
		m_sell_part.MultiSelectButton.collider.enabled = false;
		m_sell_part.AutoSelectButton.collider.enabled = false;

		// Only icons bound at the time of the call are changed; icons bound later by scrolling
		// keep their own collider state.
		foreach(var w in m_crew_list.Crews){
			if(w.icon != null){
				w.icon.gameObject.collider.enabled = false;
			}
		}
	}

	public void TutorialReleaseButtons()
	{
		m_sort_button.gameObject.collider.enabled = true;
		m_sell_part.MultiSelectButton.collider.enabled = true;
		m_sell_part.AutoSelectButton.collider.enabled = true;
		
		// Like sealing, this reaches only the icons bound right now.
		foreach(var w in m_crew_list.Crews){
			if(w.icon != null){
				w.icon.gameObject.collider.enabled = true;
			}
		}
	}

	#endregion
}
