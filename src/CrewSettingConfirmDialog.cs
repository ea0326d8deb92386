/*
 * Drives a slide-in confirmation panel for crew actions on a hero: releasing, reinforcing,
 * dismissing and assigning crews. Each public Open method calls Open to show and animate the
 * panel, fills in the title, text and button label, stores the action to run in OKButtonEvent, and
 * highlights the affected crew through the CrewSettingWindow singleton. OK closes the panel and
 * then runs that action, which sends a server request directly or through
 * ResourceConsumeManager.Consume, updates UserDataManager and rebuilds the crew lists. Close plays
 * the enter animation backwards, and Update polls m_Proc until it ends before hiding the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrewSettingConfirmDialog : MonoBehaviour {
	[SerializeField] private GameObject m_window_obj;
	[SerializeField] private UISprite m_window_bg;
	[SerializeField] private UILabel m_title_label;
	[SerializeField] private UICustomLabel m_text_label;
	[SerializeField] private UICustomLabel m_ok_label;
	[SerializeField] private UIPanel m_content_panel;
	[SerializeField] private UIEventListener m_close_button;
	[SerializeField] private UIEventListener m_back_button;
	[SerializeField] private UIEventListener m_ok_button;
	[SerializeField] private AnimationClip m_right_enter;
	[SerializeField] private AnimationClip m_left_enter;
	[SerializeField] private AnimationClip m_center_enter;
	[SerializeField] private CampaignPartsPercent m_campaign_parts;
	/// <summary>
	/// Starts as CLOSE, the enum's first value, so Close does nothing before the first Open.
	/// </summary>
	private OpenType m_now_open_type;
	/// <summary>
	/// The action for the next OK press; each handler clears it after running, so a later OK
	/// without a new Open does nothing.
	/// </summary>
	private System.Action OKButtonEvent;
	public System.Action CloseEvent;

	/// <summary>
	/// Step run every frame from Update; Close sets it to WaitCloseAnimEnd, and that method clears
	/// it.
	/// </summary>
	private Procedure m_Proc = new Procedure();

	enum OpenType {
		CLOSE,
		RIGHT,
		LEFT
	}

	/// <summary>
	/// When true, the side-specific enter clips are used; when false, the centre clip is used for
	/// both sides.
	/// </summary>
	public static bool debug_mode = true;
	private void Awake() {
		m_back_button.gameObject.SetActive (false);

		m_close_button.onClick = OnClose;
		m_ok_button.onClick = OnOK;
	}

	private void Update() {
		m_Proc.Execute ();
	}

	public void Initialize() {
		gameObject.SetActive (false);
	}

	public void OpenReleaseCrew(long user_crew_id) {
		Open (OpenType.LEFT);
		ReleaseContent (user_crew_id);
		OKButtonEvent = OnReleaseCrew;
		// Highlighting comes after Open, because Open clears every selection frame and effect
		// through DisableLeadingEffect.
		CrewSettingWindow.Instance.CrewPart.SetSelectFrame (true);
	}
	public void OpenReinforceFreeCrew(long user_crew_id) {
		Open (OpenType.LEFT);
		ReinforceContent (user_crew_id);
		OKButtonEvent = OnReinforceFreeCrew;
		CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew (user_crew_id);
	}
	public void OpenFireCrew(long user_crew_id) {
		Open (OpenType.LEFT);
		FireContent (user_crew_id);
		OKButtonEvent = OnFireCrew;
		CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew (user_crew_id);
	}

	public void OpenReinforceHeroesCrew(long user_crew_id) {
		Open (OpenType.RIGHT);
		ReinforceContent (user_crew_id);
		OKButtonEvent = OnReinforceHeroesCrew;
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew (true);
	}
	public void OpenSetCrew(long user_crew_id) {
		Open (OpenType.RIGHT);
		// If the hero's selected slot already holds a crew found in UserDataManager.Crews, the new
		// crew replaces it through the overwrite flow; otherwise it is added.
		if(UserDataManager.Crews.ContainsKey(CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID)) {
			OverWriteCrewContent (user_crew_id);
			OKButtonEvent = OnOverWrite;
		} else {
			AddCrewContent (user_crew_id);
			OKButtonEvent = OnPutCrew;
		}
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew (true);
	}
	/// <summary>
	/// Text and button label are set only when the crew exists locally. The button shows the
	/// release cost formatted by SimFunc.GetResourcesStr, which is the same amount ReleaseUserCrew
	/// later consumes.
	/// </summary>
	private void ReleaseContent(long user_crew_id) {
		SetTitle (Localization.Get ("CREW_SET_REMOVE_CONFIRM"));
		string text = Localization.Get ("CREW_SET_REMOVE_CONFIRM_TEXT");
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			string crew = UserDataManager.Crews [user_crew_id].name;
			string hero = HeroUtil.GetName (CrewSettingWindow.Instance.SelectedUserHeroID);
			string message = string.Format (text, crew, hero);
			SetText (message);

			string str = Localization.Get ("CREW_SET_REINFORCE_COST");
			int cost = CrewUtil.GetReleaseCost (user_crew_id);
			string cost_str = SimFunc.GetResourcesStr (cost);
			string parts_text = string.Format (str, cost_str);
			m_campaign_parts.gameObject.SetActive (false);
			SetButtonTitle (parts_text);
		}
	}

	/// <summary>
	/// Unlike the other contents, the cost goes to the campaign parts widget, which receives the
	/// format and the undiscounted upgrade cost; Reinforce applies the campaign discount when it
	/// consumes.
	/// </summary>
	private void ReinforceContent(long user_crew_id) {
		CrewWork crew = new CrewWork (user_crew_id);
		SetTitle (Localization.Get ("CREW_SET_REINFORCE_CONFIRM"));
		string text = Localization.Get ("CREW_SET_REINFORCE_TEXT");
		string message = string.Format (text, crew.Name);
		SetText (message);

		string str = Localization.Get ("CREW_SET_REINFORCE_COST");
		int cost = CrewUtil.GetUpgradeCost (user_crew_id);
		m_campaign_parts.gameObject.SetActive (true);
		m_campaign_parts.SetNumber (str, cost);
	}
	private void FireContent(long user_crew_id) {
		SetTitle (Localization.Get ("CREW_SET_FIRE_CONFIRM"));
		string text = Localization.Get ("CREW_SET_FIRE_CONFIRM_TEXT");
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			string crew = UserDataManager.Crews [user_crew_id].name;
			string message = string.Format (text, crew);
			SetText (message);
		}

		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle (Localization.Get ("DIALOG_BUTTON_OK"));
	}
	private void OverWriteCrewContent(long user_crew_id) {
		SetTitle (Localization.Get ("CREW_SET_CONFIRM"));
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			string text = Localization.Get ("CREW_SET_CONFIRM_TEXT");
			string add_crew = UserDataManager.Crews [user_crew_id].name;
			string remove_crew = UserDataManager.Crews [CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID].name;
			string hero = HeroUtil.GetName (CrewSettingWindow.Instance.SelectedUserHeroID);
			string message = string.Format (text, add_crew, remove_crew, hero);
			SetText (message);
		}
		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle (Localization.Get ("DIALOG_BUTTON_OK"));
	}

	private void AddCrewContent(long user_crew_id) {
		SetTitle (Localization.Get ("CREW_SET_CONFIRM"));
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			string text = Localization.Get ("CREW_SET_ADD");
			string crew = UserDataManager.Crews [user_crew_id].name;
			string hero = HeroUtil.GetName (CrewSettingWindow.Instance.SelectedUserHeroID);
			string message = string.Format (text, crew, hero);
			SetText (message);
		}

		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle (Localization.Get ("DIALOG_BUTTON_OK"));
	}

	private void SetTitle(string title) {
		m_title_label.text = title;
	}

	private void SetText(string tag_text) {
		m_text_label.SetTagText(tag_text);
	}

	private void SetButtonTitle(string tag_text) {
		m_ok_label.SetTagText (tag_text);
	}

	/// <summary>
	/// Resets the window and background positions to zero, then plays the enter clip from time 0 at
	/// normal speed. m_now_open_type must be set before GetAnimName, because that method switches
	/// on the field and not on its argument. Multi-select and auto-select on the sell part stay
	/// disabled until Close.
	/// </summary>
	private void Open(OpenType type) {
		gameObject.SetActive (true);
		DisableLeadingEffect ();
		SetEnabledSellButton (false);

		m_now_open_type = type;
		m_window_obj.transform.localPosition = Vector3.zero;
		m_window_bg.transform.localPosition = Vector3.zero;
		string anim_name = GetAnimName(type);
		animation [anim_name].time = 0.0f;
		animation [anim_name].speed = 1.0f;
		animation.Play (anim_name);
	}

	/// <summary>
	/// Acts once per opening: the guard and the reset to CLOSE make a second call do nothing.
	/// CloseEvent fires at most once and is then cleared. The enter clip plays from its end at
	/// speed -1, so the panel leaves the way it came in.
	/// </summary>
	public void Close() {
		if (m_now_open_type != OpenType.CLOSE) {

			if (CloseEvent != null) {
				CloseEvent ();
				CloseEvent = null;
			}

			DisableLeadingEffect ();
			SetEnabledSellButton (true);

			string anim_name = GetAnimName(m_now_open_type);
			if (anim_name != string.Empty) {
				animation [anim_name].time = m_window_obj.animation [anim_name].length;
				animation [anim_name].speed = -1.0f;
				animation.Play (anim_name);
			}

			m_now_open_type = OpenType.CLOSE;
			m_Proc.Func = WaitCloseAnimEnd;
		}
	}

	/// <summary>
	/// Polled every frame through m_Proc; the object is hidden only after the reverse animation
	/// stops, since deactivating it earlier would cut the animation off.
	/// </summary>
	private void WaitCloseAnimEnd() {
		if (animation.isPlaying) {
			return;
		}

		m_Proc.Func = null;
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Clears selection frames and effects on both the crew part and the hero part of
	/// CrewSettingWindow, passing -1 as the framed crew id.
	/// </summary>
	private void DisableLeadingEffect() {
		CrewSettingWindow.Instance.CrewPart.SetSelectFrame (false);
		CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew (-1L);
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew (false);
		CrewSettingWindow.Instance.CrewPart.SetEff (false);
		CrewSettingWindow.Instance.HeroPart.SetEff (false);
	}

	private void SetEnabledSellButton(bool is_enabled) {
		UIButton m_ui_button = CrewSettingWindow.Instance.CrewPart.SellPart.MultiSelectButton.GetComponent<UIButton>();
		m_ui_button.isEnabled = is_enabled;

		UIButton a_ui_button = CrewSettingWindow.Instance.CrewPart.SellPart.AutoSelectButton.GetComponent<UIButton>();
		a_ui_button.isEnabled = is_enabled;
	}

	/// <summary>
	/// Returns an empty string for CLOSE, and Close uses that to skip the animation.
	/// </summary>
	private string GetAnimName(OpenType type) {
		string anim_name = string.Empty;
		switch (m_now_open_type) {
			case OpenType.RIGHT:
				if (debug_mode) {
					anim_name = m_right_enter.name;
				} else {
					anim_name = m_center_enter.name;
				}
				break;
			case OpenType.LEFT:
				if (debug_mode) {
					anim_name = m_left_enter.name;
				} else {
					anim_name = m_center_enter.name;
				}
				break;
		}

		return anim_name;
	}

	private void OnClose(GameObject go) {
		SeManager.PlayCancel ();
		Close ();
	}

	/// <summary>
	/// Close runs before the action, so its DisableLeadingEffect does not wipe out the effects that
	/// PutUserCrew and the reinforce callback turn on.
	/// </summary>
	private void OnOK(GameObject go) {
		SeManager.PlaySelect ();
		Close ();
		if (OKButtonEvent != null) {
			OKButtonEvent ();
		}
	}

	/// <summary>
	/// Handlers read the crew id from the window's current selection when OK is pressed, not from
	/// the id passed to the Open method.
	/// </summary>
	private void OnReleaseCrew() {
		SeManager.PlaySelect ();
		ReleaseUserCrew (CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
		OKButtonEvent = null;
	}
	private void OnReinforceFreeCrew() {
		SeManager.PlaySelect ();
		Reinforce (CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID);
		OKButtonEvent = null;
	}
	private void OnFireCrew() {
		SeManager.PlaySelect ();
		FireUserCrews (CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID);
		OKButtonEvent = null;
	}

	private void OnReinforceHeroesCrew() {
		SeManager.PlaySelect ();
		Reinforce (CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
		OKButtonEvent = null;
	}
	private void OnPutCrew() {
		SeManager.PlaySelect ();
		PutUserCrew (CrewSettingWindow.Instance.SelectedUserHeroID, CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID, CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
		OKButtonEvent = null;
	}
	/// <summary>
	/// Asks a second time before replacing, and only Yes calls PutUserCrew. OKButtonEvent is
	/// cleared right away, while that dialog is still open.
	/// </summary>
	private void OnOverWrite() {
		SeManager.PlaySelect ();
		string title = Localization.Get ("CREW_SET_OVERWRITE_CONFIRM");
		string text = Localization.Get ("CREW_SET_OVERWRITE_TEXT");
		UIDialogData dialog_data = new UIDialogData (title, text, DialogBase.Type.Confirm, Localization.Get ("DIALOG_BUTTON_OK"), Localization.Get ("DIALOG_BUTTON_OK"));
		System.Action<WindowResponse.Reply> action = delegate(WindowResponse.Reply rep) {
			if (rep == WindowResponse.Reply.Yes) {
				PutUserCrew (CrewSettingWindow.Instance.SelectedUserHeroID, CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID, CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
			}
		};
		DialogMessage.Open (dialog_data, null, action);
		OKButtonEvent = null;
	}

	/// <summary>
	/// Consumes the release cost in Food together with the release request. On success it detaches
	/// the crew by setting user_hero_id to 0, updates it under the selected hero id and rebuilds
	/// the lists; on failure local data is unchanged.
	/// </summary>
	private void ReleaseUserCrew(long user_crew_id) {
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			int cost = CrewUtil.GetReleaseCost (user_crew_id);
			ResourceConsumeManager.Consume (ConsumeType.Food, cost, delegate(bool resource_result) {
				if(resource_result) {
					SvUserCrewData crew_data = UserDataManager.Crews[user_crew_id];
					crew_data.user_hero_id = 0L;
					UserDataManager.UpdateCrew(crew_data, CrewSettingWindow.Instance.SelectedUserHeroID);
					CrewSettingWindow.Instance.ResetCrews();
				}
			}, false, GameReleaseUserCrewsRequest.Create(user_crew_id));			
		}
	}


	/// <summary>
	/// The Food charged is the upgrade cost after CampaignUtil.GetCost applies the crew level-up
	/// discount rate. On success the first delegate shows effects and a message. CallbackReinforce
	/// then stores the upgraded crew from the response, and it rebuilds the lists even on failure.
	/// </summary>
	private void Reinforce(long user_crew_id) {
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			int upgrade_cost = CrewUtil.GetUpgradeCost (user_crew_id);
			int campaign_cost = CampaignUtil.GetCost(upgrade_cost,CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE,0);
			ResourceConsumeManager.Consume (ConsumeType.Food, campaign_cost, delegate(bool resource_result) {
				if(resource_result) {
					CrewSettingWindow.Instance.HeroPart.SetEff (true);
					CrewSettingWindow.Instance.CrewPart.SetEff (true);
					string message = Localization.Get ("CREW_SET_REINFORCE_COMPLETE");
					SingletonBase<UIInstantMessage>.Instance.Add (string.Format(message,  UserDataManager.Crews [user_crew_id].name));
				}
			},true, GameUpgradeUserCrewRequest.Create(user_crew_id), CallbackReinforce);
		}


	}

	private void CallbackReinforce(bool success, ServerWebResponse response) {
		if (success) {
			GameUpgradeUserCrewResponse res = response as GameUpgradeUserCrewResponse;
			UserDataManager.UpdateCrew (res.crew, res.crew.user_hero_id);
		}
		CrewSettingWindow.Instance.ResetCrews ();
	}

	/// <summary>
	/// Sends the dismissal with no response callback and deletes the crew locally at once, without
	/// waiting for the server.
	/// </summary>
	private void FireUserCrews(long user_crew_id) {
		ConnectBase connector = new ConnectBase ();
		connector.Request (GameFireUserCrewsRequest.Create (new long[] { user_crew_id } ), null, false, false);

		UserDataManager.DeleteCrew (UserDataManager.Crews[user_crew_id]);
		CrewSettingWindow.Instance.ResetCrews ();
	}

	/// <summary>
	/// Sends the hero's full crew list instead of a single change: the current ids minus
	/// remove_crew_id, plus add_crew_id. For example, crews 11 and 12 with remove 12 and add 20
	/// send 11 and 20. With the default 0, nothing is removed unless a crew id is 0. Effects start
	/// at once, before the reply arrives.
	/// </summary>
	private void PutUserCrew(long user_hero_id, long add_crew_id, long remove_crew_id = 0) {
		ConnectBase connector = new ConnectBase ();
		List<long> id_list = new List<long> ();
		foreach (SvUserCrewData crew_data in UserDataManager.Soldiers[user_hero_id].crew_list) {
			if (crew_data.user_crew_id != remove_crew_id) {
				id_list.Add (crew_data.user_crew_id);
			}
		}
		id_list.Add (add_crew_id);

		connector.Request (
			GamePutUserCrewsRequest.Create (user_hero_id, id_list.ToArray())
			, delegate(bool success, ServerWebResponse response) {
				// The lists are rebuilt either way, but local data changes only on success.
				if (success) {
					UpdateCrewData(user_hero_id, add_crew_id, remove_crew_id);
				}
				CrewSettingWindow.Instance.ResetCrews();
				if (success) {
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("CREW_SET_CONPLETE"), ColorType.InstMessage_Accept);
				}
			});
		CrewSettingWindow.Instance.HeroPart.SetEff(true);
		CrewSettingWindow.Instance.CrewPart.SetEff(true);
	}

	/// <summary>
	/// Deletes the replaced crew from local data and assigns the added crew to the hero. Each step
	/// is skipped when its id is not in UserDataManager.Crews, as in the add case where the
	/// selected slot is empty.
	/// </summary>
	private void UpdateCrewData(long hero_id, long add_crew_id, long remove_crew_id) {
		if (UserDataManager.Crews.ContainsKey (remove_crew_id)) {
			SvUserCrewData remove_crew_data = UserDataManager.Crews [remove_crew_id];
			UserDataManager.DeleteCrew (remove_crew_data);
		}
		if (UserDataManager.Crews.ContainsKey (add_crew_id)) {
			SvUserCrewData add_crew_data = UserDataManager.Crews [add_crew_id];
			add_crew_data.user_hero_id = hero_id;
			UserDataManager.UpdateCrew (add_crew_data, 0L);
		}
	}

	#region Tutorial
	public GameObject GetTutorialSetOkBtn() { // 戦士の兵士配備のOKボタン
		return m_ok_button.gameObject;
	}

	/// <summary>
	/// Also replaces the pending OK action with TutorialCrewUpgrade. OpenReinforceTutorial sets
	/// OnReinforceHeroesCrew, so whichever of the two runs later decides what OK does.
	/// </summary>
	public GameObject GetTutorialReinforceOkBtn() { // 兵士強化のOKボタン
		OKButtonEvent = TutorialCrewUpgrade;
		return m_ok_button.gameObject;
	}

	/// <summary>
	/// Follows the same flow as Reinforce but consumes a Food cost of 0 with no campaign discount;
	/// CallbackReinforce handles the response as usual.
	/// </summary>
	private void TutorialCrewUpgrade() {
		long user_crew_id = CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID;
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			int upgrade_cost = 0;
			ResourceConsumeManager.Consume (ConsumeType.Food, upgrade_cost, delegate(bool resource_result) {
				if(resource_result) {  // 兵士強化
					CrewSettingWindow.Instance.HeroPart.SetEff (true);
					CrewSettingWindow.Instance.CrewPart.SetEff (true);
					string message = Localization.Get ("CREW_SET_REINFORCE_COMPLETE");
					SingletonBase<UIInstantMessage>.Instance.Add (string.Format(message,  UserDataManager.Crews [user_crew_id].name));
				}
			},true, GameUpgradeUserCrewRequest.Create(user_crew_id), CallbackReinforce);
		}
		OKButtonEvent = null;
	}

	/// <summary>
	/// Content is filled before Open here. This order works because Open changes only positions,
	/// animation, buttons and highlights, not labels.
	/// </summary>
	public void OpenReinforceTutorial(long user_crew_id) {
		ReinforceContentTutorial (user_crew_id);
		Open (OpenType.RIGHT);
		OKButtonEvent = OnReinforceHeroesCrew;
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew (true);
	}

	/// <summary>
	/// Shows a cost of 0 in the button label and hides the campaign parts, which matches the zero
	/// charge in TutorialCrewUpgrade.
	/// </summary>
	private void ReinforceContentTutorial(long user_crew_id) {
		CrewWork crew = new CrewWork (user_crew_id);
		SetTitle (Localization.Get ("CREW_SET_REINFORCE_CONFIRM"));
		string text = Localization.Get ("CREW_SET_REINFORCE_TEXT");
		string message = string.Format (text, crew.Name);
		SetText (message);

		string str = Localization.Get ("CREW_SET_REINFORCE_COST");
		int cost = 0;
		string cost_str = string.Format (str, cost);
		m_campaign_parts.gameObject.SetActive (false);
		SetButtonTitle (cost_str);
	}
	#endregion
}
