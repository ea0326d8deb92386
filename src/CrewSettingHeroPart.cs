/*
 * Shows one hero's details and the crew slots that hero uses, and drives the crew info panel that
 * opens when a slot is tapped. Awake builds a fixed pool of crew icons once. Setup and Reset then
 * read the hero and its crews from UserDataManager, sort the crews and place the first slot_num
 * pooled icons into the grid. Selecting a slot stores SelectedUserCrewID, animates the info panel
 * in and fills its name, buttons and skill bonus. The release and reinforce buttons pass that id
 * to the confirm dialog of CrewSettingWindow.Instance. Open and close requests made while the
 * panel's legacy animation plays are deferred through m_proc, which Update runs every frame.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

//-------------------------------------------------------------------------------
//---
//--- 乗員セットの英雄関係の情報.
//---
//-------------------------------------------------------------------------------
public class CrewSettingHeroPart : MonoBehaviour
{
	//-------------------------------------------------------------------------------
	//---
	//--- メンバ変数宣言
	//---
	//-------------------------------------------------------------------------------
	[SerializeField] private UILabel m_hero_name;						//!< 英雄名
	[SerializeField] private UILabel m_hero_level;						//!< 英雄レベル
	[SerializeField] private UISprite m_hero_rarity;					//!< 英雄のRarity
	[SerializeField] private CharacterModelPreviewTexture m_hero_preview;	//!< 英雄プレビュー
	[SerializeField] private UICrewSkillBonusLabel m_hero_skill_bonus;	//!< 合計発動ステータス

	[SerializeField] private UILabel m_have_crew;				//!< 所持乗員「xxxが使用する乗員」のラベル
	[SerializeField] private UIScrollView m_scroll;				//!< スクロール
	[SerializeField] private UIGrid m_grid;						//!< グリッド

	[SerializeField] private GameObject m_crew_info;			//!< 乗員情報本体
	[SerializeField] private TweenAlpha m_tween_alpha;			//!< 情報画面の透明開閉
	[SerializeField] private TweenPosition m_tween_pos;			//!< 情報画面の位置開閉
	[SerializeField] private UISprite m_info_eff;				//!< 排出後の情報エフェクト
	[SerializeField] private UILabel m_crew_name;				//!< 乗員名

	[SerializeField] private UILabel m_release_label;			//!< 乗員を消去するボタンのラベル	
	[SerializeField] private UILabel m_reinforce_label;			//!< 乗員を強化するボタンのラベル
	[SerializeField] private UICrewSkillBonusLabel m_crew_skill_bonus;	//!< 乗員発動ステータス
	[SerializeField] private UIButton m_release_button;			//!< 乗員を消去するボタン
	[SerializeField] private UIButton m_reinforce_button;		//!< 乗員を強化するボタン

	[SerializeField] private UIEventListener m_info_close_button;	//!< 乗員情報のクローズボタン
	[SerializeField] private UIEventListener m_hero_select_button;	//!< 英雄選択ボタン

	/// <summary>
	/// Base width read once in Awake; SetRarity always scales from this value, so repeated calls do
	/// not compound.
	/// </summary>
	private int init_rarity_width;										//!< 英雄レアリティの初期化横サイズ
	/// <summary>
	/// Per-frame step runner that Update executes; PlayAnimCrewInfo puts WaitAnimation into it
	/// while the info panel's legacy animation is playing.
	/// </summary>
	private Procedure m_proc = new Procedure();							//!< 内部処理
	/// <summary>
	/// Pool of icons built once in Awake and reused for every hero shown, instead of being
	/// recreated.
	/// </summary>
	private List<CrewIcon> m_crew_icon_list;							//!< 乗員アイコンリスト
	/// <summary>
	/// Icons currently shown in the grid, the first slot_num entries of the pool, rebuilt by
	/// SetCrewList; selection, frame and tutorial methods only look at this list.
	/// </summary>
	private List<CrewIcon> m_using_crew_icon_list;						//!< 使用中の乗員アイコンリスト

	private SelectTabMenu m_select_tab_menu;							//!< 選択タブメニュー

	/// <summary>
	/// 0 means no crew is selected; CloseCrewInfo writes 0, and empty slots also report UserCrewId
	/// 0.
	/// </summary>
	private long m_select_user_crew_id;									//!< 選択されている乗員
	/// <summary>
	/// Direction to replay once the deferred wait ends: true plays the open tweens forward, false
	/// plays them back to close.
	/// </summary>
	private bool m_wait_forward;										//!< 乗員情報再生待ちの進む戻る判定

	//-------------------------------------------------------------------------------
	//---
	//--- プロパティ
	//---
	//-------------------------------------------------------------------------------
	public long SelectedUserCrewID { get { return this.m_select_user_crew_id; } set { this.m_select_user_crew_id = value; } }	//!< 選択されている乗員

	/// <summary>
	/// True while the legacy animation on the info panel plays or the position tween component is
	/// still enabled; the button handlers ignore taps during this time.
	/// </summary>
	private bool IsPlayingAnimation {																									//!< アニメーション再生中かどうか
		get {
			return m_crew_info.animation.isPlaying || m_tween_pos.enabled;
		}
	}

	//-------------------------------------------------------------------------------
	//---
	//--- Unity標準： MonoBehaviour
	//---
	//-------------------------------------------------------------------------------
	// Use this for initialization
	void Awake()
	{
		// Must run before any SetRarity call so the stored width is the unscaled one from the
		// prefab.
		init_rarity_width = m_hero_rarity.width;
		UIEventListener.Get(m_release_button.gameObject).onClick = OnReleaseButton;
		UIEventListener.Get(m_reinforce_button.gameObject).onClick = OnReinforceButton;
		m_info_close_button.onClick = OnInfoCloseButton;
		m_hero_select_button.onClick = OnHeroButton;
		// The pool is made here so it exists before Setup or Reset index into it.
		CreateCrewIcons();
	}

	/** 作成. */
	private void CreateCrewIcons()
	{
		m_crew_icon_list = new List<CrewIcon>();
		m_using_crew_icon_list = new List<CrewIcon>();
		// The pool size is max_slot_num of heroRarityList entry 6; SetCrewList indexes the pool up
		// to a hero's slot_num, so that count has to fit within this size.
		int rarity = 6;
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		int slot_num = rarity_data.max_slot_num;
		for(int i = 0; i < slot_num; i++) {
			CrewIcon icon = CrewIcon.Create();
			// Each icon starts empty, hidden and parented under the scroll view until SetCrewList
			// moves the used ones into the grid.
			icon.SetCrew(null, true);
			icon.eventClicked = OnSelectCrew;
			icon.SelectMode = CrewIcon.Marker.Single;
			m_crew_icon_list.Add(icon);
			icon.transform.parent = this.m_scroll.transform;
			icon.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
		m_proc.Execute();
	}

	//-------------------------------------------------------------------------------
	//---
	//--- セットアップ
	//---
	//-------------------------------------------------------------------------------
	public void Setup(long user_hero_id)
	{
		// Full refresh for a hero: header texts, rarity width, preview model, slots and skill
		// bonus. It also closes the info panel, so no selection carries over to a different hero.
		SvUserHeroData hero_data = UserDataManager.Heroes[user_hero_id];
		this.SetName(user_hero_id);
		this.SetLevel(hero_data);
		this.SetRarity(hero_data);
		this.SetPreview(hero_data);
		this.SetCrewList(hero_data);
		this.CloseCrewInfo();
		m_hero_skill_bonus.SetHeroBonus(user_hero_id);
	}

	/// <summary>
	/// Lighter refresh after crew edits for the same hero: name, level and rarity are left as they
	/// are, and the info panel stays open if the selected crew still sits in a slot.
	/// </summary>
	public void Reset(long user_hero_id)
	{
		SvUserHeroData hero_data = UserDataManager.Heroes[user_hero_id];
		this.SetCrewList(hero_data);
		this.SetPreview(hero_data);
		m_hero_skill_bonus.SetHeroBonus(user_hero_id);
		this.CheckCrewInfo();
	}

	private void CheckCrewInfo()
	{
		// Re-marks the selected icon and refreshes the panel when SelectedUserCrewID is still held
		// by a shown slot; an id of 0 never matches, so with no selection or a removed crew the
		// panel closes.
		foreach(CrewIcon icon in m_using_crew_icon_list) {
			if (icon.UserCrewId != 0 && icon.UserCrewId == this.SelectedUserCrewID) {
				icon.SelectedNum = 1;
				this.SetCrewInfo(this.SelectedUserCrewID);
				return;
			}
		}
		CloseCrewInfo();
	}

	private void SetName(long user_hero_id)
	{
		m_hero_name.text = HeroUtil.GetName(user_hero_id);
	}

	private void SetLevel(SvUserHeroData hero_data)
	{
		string format = Localization.Get("CREW_SET_HERO_LEVEL");
		m_hero_level.text = string.Format(format, hero_data.level);
	}

	private void SetRarity(SvUserHeroData hero_data)
	{
		// Width grows linearly with rarity; for example a base width of 20 and rarity 3 give 60.
		m_hero_rarity.width = init_rarity_width * hero_data.rarity;
	}

	private void SetPreview(SvUserHeroData hero_data)
	{
		// The crew array comes from Soldiers keyed by the hero's user_hero_id, the same source
		// SortCrewList reads.
		SvUserCrewData[] crew_list = UserDataManager.Soldiers[hero_data.user_hero_id].crew_list;
		m_hero_preview.CreateHero(hero_data.hero_id, crew_list, hero_data.rarity, false);
	}

	/// <summary>
	/// Called by the window when it closes; releases the preview model and the hero selection menu
	/// if one was created.
	/// </summary>
	public void OnClosed()
	{
		m_hero_preview.Destroy();
		if (m_select_tab_menu != null) {
			UIManager.DestroyUIObject(m_select_tab_menu.gameObject);
		}
	}

	//-------------------------------------------------------------------------------
	//---
	//--- 乗員関係
	//---
	//-------------------------------------------------------------------------------
	private void SetCrewList(SvUserHeroData hero_data)
	{
		string format = Localization.Get("CREW_SET_HEROES_CREW");
		m_have_crew.text = string.Format(format, HeroUtil.GetName(hero_data.user_hero_id));

		// 初期化する
		InitializeCrewIconList();
		// ソートする
		List<SvUserCrewData> crew_list = SortCrewList(hero_data.user_hero_id);
		// 上書きする
		m_using_crew_icon_list = new List<CrewIcon>();
		// Slot i gets the i-th sorted crew, or null, which shows an empty slot, when the hero has
		// fewer crews than slots. Setting parent keeps the world scale, so localScale is reset to
		// one afterwards.
		for(int i = 0; i < hero_data.slot_num; i++) {
			SvUserCrewData data = crew_list.Count > i ? crew_list[i] : null;
			m_crew_icon_list[i].gameObject.SetActive(true);
			m_crew_icon_list[i].transform.parent = this.m_grid.transform;
			m_crew_icon_list[i].transform.localScale = Vector3.one;
			m_crew_icon_list[i].SetCrew(data, true);
			m_using_crew_icon_list.Add(m_crew_icon_list[i]);
		}
		// The grid repositions on its next update, and the callback then returns the scroll view
		// to its start position.
		m_grid.repositionNow = true;
		m_grid.onReposition = delegate() {
			m_scroll.ResetPosition();
		};
	}

	private void InitializeCrewIconList()
	{
		// Every pooled icon goes back to hidden, unselected and under the scroll view, so slots
		// left from a previous hero with more slots do not stay in the grid.
		foreach(CrewIcon icon in m_crew_icon_list) {
			icon.SelectedNum = 0;
			icon.transform.parent = this.m_scroll.transform;
			icon.gameObject.SetActive(false);
		}
	}

	private List<SvUserCrewData> SortCrewList(long user_hero_id)
	{
		// The crews are copied into a new list so that sorting leaves the user data array in its
		// original order.
		List<SvUserCrewData> list = new List<SvUserCrewData>();
		foreach(SvUserCrewData data in UserDataManager.Soldiers[user_hero_id].crew_list) {
			list.Add(data);
		}
		list.Sort(Sort);
		return list;
	}

	/// <summary>
	/// Orders by higher level first, then higher rarity, then lower user_crew_id; the tie term is
	/// always ±1, so the result is never 0. Example: a at level 5, rarity 3, id 10 and b at level
	/// 3, rarity 4, id 20 give -20000 + 100 - 1 = -19901, so a sorts first.
	/// </summary>
	private int Sort(SvUserCrewData a, SvUserCrewData b)
	{
		int r = 0;
		r += (b.level - a.level) * 10000;
		r += (b.rarity - a.rarity) * 100;
		r += a.user_crew_id >= b.user_crew_id ? 1 : -1;
		return r;
	}

	private void OnSelectCrew(IconBase icon_base)
	{
		// Toggles the tapped icon and clears every other one, so at most one slot is marked;
		// tapping the marked icon again unmarks it and closes the panel. Any open confirm dialog
		// is closed in either case.
		CrewIcon icon = (CrewIcon)icon_base;
		bool is_selected = false;
		foreach(CrewIcon i in m_using_crew_icon_list) {
			if(i == icon){
				if(i.SelectedNum == 0) {
					i.SelectedNum = 1;
					is_selected = true;
				}
				else {
					i.SelectedNum = 0;
					is_selected = false;
				}
			}
			else {
				i.SelectedNum = 0;
			}
		}
		if(is_selected) {
			this.OpenCrewInfo(icon.UserCrewId);
		}
		else {
			this.CloseCrewInfo();
		}
		CrewSettingWindow.Instance.Dialog.Close();
	}

	//-------------------------------------------------------------------------------
	//---
	//--- 乗員情報関係
	//---
	//-------------------------------------------------------------------------------
	public void OpenCrewInfo(long user_crew_id)
	{
		// Stored first because the release and reinforce handlers act on this id.
		this.SelectedUserCrewID = user_crew_id;
		this.PlayAnimCrewInfo(true);
		this.SetCrewInfo(user_crew_id);
		// Hides the after-effect sprite; SetEff(true) shows it again and starts the panel's legacy
		// animation.
		SetEff(false);
		CrewSettingWindow.Instance.CrewPart.SetButton(-1);
	}

	public void CloseCrewInfo()
	{
		// Clearing to 0 makes the release and reinforce handlers find no crew and do nothing.
		this.SelectedUserCrewID = 0;
		this.PlayAnimCrewInfo(false);
		foreach(CrewIcon icon in m_using_crew_icon_list) {
			icon.SelectedNum = 0;
		}
		CrewSettingWindow.Instance.CrewPart.SetButton(-1);
	}

	private void SetCrewInfo(long user_crew_id)
	{
		this.SetCrewName(user_crew_id);
		this.SetReleaseButton(user_crew_id);
		this.SetReinforceButton(user_crew_id);
		m_crew_skill_bonus.SetCrewBonus(user_crew_id);
	}

	private void SetCrewName(long user_crew_id)
	{
		// An empty slot's id of 0, or any id not among the owned crews, shows the not-set text.
		if (UserDataManager.Crews.ContainsKey(user_crew_id)) {
			m_crew_name.text = UserDataManager.Crews[user_crew_id].name;
		}
		else {
			m_crew_name.text = Localization.Get("CREW_SET_NOT_SET");
		}
	}

	private void SetReinforceButton(long user_crew_id)
	{
		m_reinforce_label.text = Localization.Get("CREW_SET_REINFORCE");
		bool is_Enabled = false;
		if (UserDataManager.Crews.ContainsKey(user_crew_id)) {
			// Reinforce is enabled only for an owned crew whose level is below the value
			// CrewUtil.GetCrewMaxLevel(1) returns.
			int max_level = CrewUtil.GetCrewMaxLevel(1);
			if( UserDataManager.Crews[user_crew_id].level < max_level) {
				is_Enabled = true;
			}
		}
		m_reinforce_button.isEnabled = is_Enabled;
	}

	private void SetReleaseButton(long user_crew_id)
	{
		m_release_label.text = Localization.Get("CREW_SET_REMOVE");
		bool is_Enabled = false;
		// Release is enabled whenever the id belongs to an owned crew.
		if (UserDataManager.Crews.ContainsKey(user_crew_id)) {
			is_Enabled = true;
		}
		m_release_button.isEnabled = is_Enabled;
	}

	private void PlayAnimCrewInfo(bool forward)
	{
		// While the legacy animation runs, the tweens are not started and one wait is queued
		// instead. If a wait is already queued, this request's direction is not stored, and the
		// queued direction is the one that plays.
		if(m_crew_info.animation.isPlaying) {
			if(m_proc.Func == null) {
				m_wait_forward = forward;
				m_proc.Func = WaitAnimation;
			}
		}
		else {
			// Both tweens run in the same direction: forward opens the panel, reverse closes it.
			m_tween_alpha.Play(forward);
			m_tween_pos.Play(forward);
		}
	}

	private void WaitAnimation()
	{
		// Polled every frame; it clears itself before replaying, so the replay takes the tween
		// branch, or queues again if the animation has restarted.
		if(m_crew_info.animation.isPlaying) {
			return;
		}
		m_proc.Func = null;
		PlayAnimCrewInfo(m_wait_forward);
	}

	public void SetEff(bool active)
	{
		m_info_eff.gameObject.SetActive(active);
		// Only showing the effect starts the animation; hiding it leaves any running animation
		// alone.
		if(active) {
			m_crew_info.animation.Play();
		}
	}

	public void SetSelectFrameCrew(bool active)
	{
		CrewIcon icon = null;
		// The selected icon wins through the break; with no selection, the first empty slot is
		// taken.
		foreach(CrewIcon i in m_using_crew_icon_list) {
			if(i.SelectedNum == 1) {
				icon = i;
				break;
			}
			else if (i.UserCrewId == 0 && icon == null) {
				icon = i;
			}
		}

		// Example: slots [A, empty, empty] with none selected frame the second slot; if A is
		// selected, A gets the frame. The active flag only reaches the chosen icon, and all others
		// are set to false.
		foreach(CrewIcon i in m_using_crew_icon_list) {
			if(icon == null) {
				i.SetSelectFrame(false);
			}
			else if(i == icon) {
				i.SetSelectFrame(active);
			}
			else {
				i.SetSelectFrame(false);
			}
		}
	}

	//-------------------------------------------------------------------------------
	//---
	//--- コールバック
	//---
	//-------------------------------------------------------------------------------
	private void OnInfoCloseButton(GameObject go)
	{
		// Taps are ignored while the panel animates; otherwise the handler plays the cancel sound,
		// closes the panel and closes the dialog.
		if(this.IsPlayingAnimation) {
			return;
		}
		SeManager.PlayCancel();
		this.CloseCrewInfo();
		CrewSettingWindow.Instance.Dialog.Close();
	}

	private void OnReleaseButton(GameObject go)
	{
		if(this.IsPlayingAnimation) {
			return;
		}
		if(UserDataManager.Crews.ContainsKey(this.SelectedUserCrewID)) {
			// Release is allowed only while CrewUtil.GetUnsetCrewCount is below
			// UserDataManager.Param.crew_max; at or above it, a cancel sound and an OK-only notice
			// are shown instead.
			if(CrewUtil.GetUnsetCrewCount() < UserDataManager.Param.crew_max) {
				SeManager.PlaySelect();
				CrewSettingWindow.Instance.Dialog.OpenReleaseCrew(this.SelectedUserCrewID);
			}
			else {
				SeManager.PlayCancel();
				CantRelease();
			}
		}
	}

	private void CantRelease()
	{
		// A confirm-type dialog whose two button labels are both the OK text.
		UIDialogData dialog_data = new UIDialogData(Localization.Get("CREW_SET_CANT_REMOVE_CONFIRM"), Localization.Get("CREW_SET_CANT_REMOVE_CONFIRM_TEXT"),
											DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
		DialogMessage.Open(dialog_data, null, null, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	private void OnReinforceButton(GameObject go)
	{
		if(this.IsPlayingAnimation) {
			return;
		}
		if(UserDataManager.Crews.ContainsKey(this.SelectedUserCrewID)) {
			SeManager.PlaySelect();
			// Shows the bonus for one more level while the dialog is open; the closed action, set
			// as CloseEvent after opening, puts the current bonus back.
			m_crew_skill_bonus.SetCrewBonusNextPlus(this.SelectedUserCrewID);
			Action closed = delegate() {
				m_crew_skill_bonus.SetCrewBonus(this.SelectedUserCrewID);
			};
			CrewSettingWindow.Instance.Dialog.OpenReinforceHeroesCrew(this.SelectedUserCrewID);
			CrewSettingWindow.Instance.Dialog.CloseEvent = closed;
		}
	}

	private void OnHeroButton(GameObject go)
	{
		if(m_hero_preview.IsFading) {
			return;
		}
		// The menu is created once and reused, while its callbacks are rebuilt on every open:
		// select switches hero and closes the menu, chat opens a chat window without closing, and
		// touch closes it.
		if(m_select_tab_menu == null) {
			m_select_tab_menu = SelectTabMenu.CreateTabMenu(gameObject, PANEL_TYPE.UI_DIALOG);
		}
		Action<SelectTabItemPart> select = (item) => {
			this.ChangeHero(item.m_tab_item_data.personal_id);
			if(m_select_tab_menu != null) {
				m_select_tab_menu.CloseAndDestroy();
			}
		};
		Action<SelectTabItemPart> chat = (item) => {
			ChatHeroWindow.CreateAndOpen(item.m_tab_item_data.personal_id);
		};
		Action<GameObject> touch = (obj) => {
			if(m_select_tab_menu != null) {
				m_select_tab_menu.CloseAndDestroy();
			}
		};
		m_select_tab_menu.SetCrewSettingHeroList(CrewSettingWindow.Instance.SelectedUserHeroID, select, chat, touch, null);
		m_select_tab_menu.OpenAnim();
	}

	private void ChangeHero(long user_hero_id)
	{
		// Goes through the window so that its SelectedUserHeroID changes together with this part's
		// Setup.
		CrewSettingWindow.Instance.ResetWindow(user_hero_id);
	}

	//-------------------------------------------------------------------------------
	//---
	//--- チュートリアルメソッド
	//---
	//-------------------------------------------------------------------------------
	public CrewIcon GetTutorialEmptyCrewIcon()
	{
		// Returns the first slot without a crew, or null when every shown slot is filled.
		foreach(CrewIcon icon in m_using_crew_icon_list) {
			if(icon.UserCrewId == 0) {
				return icon;
			}
		}
		return null;
	}

	public CrewIcon GetTutorialUpgradableCrewIcon()
	{
		// Returns the first slot holding an owned crew below CREW_MAX_LEVEL from the define data,
		// or null.
		foreach(CrewIcon icon in m_using_crew_icon_list) {
			if(UserDataManager.Crews.ContainsKey(icon.UserCrewId) &&
				UserDataManager.Crews[icon.UserCrewId].level < BaseDataManager.GetDefineData(DefineDataType.CREW_MAX_LEVEL)) {
				return icon;
			}
		}
		return null;
	}

	public GameObject GetTutorialReinforceButton()
	{
		// Replaces the normal reinforce handler; the tutorial handler puts the normal one back
		// after one press with an owned crew selected.
		UIEventListener.Get(m_reinforce_button.gameObject).onClick = OnTutorialReinforceButton;
		return m_reinforce_button.gameObject;
	}

	private void OnTutorialReinforceButton(GameObject go)
	{
		if(this.IsPlayingAnimation) {
			return;
		}
		if(UserDataManager.Crews.ContainsKey(this.SelectedUserCrewID)) {
			SeManager.PlaySelect();
			m_crew_skill_bonus.SetCrewBonusNextPlus(this.SelectedUserCrewID);
			Action closed = delegate() {
				m_crew_skill_bonus.SetCrewBonus(this.SelectedUserCrewID);
			};
			CrewSettingWindow.Instance.Dialog.OpenReinforceTutorial(this.SelectedUserCrewID);
			CrewSettingWindow.Instance.Dialog.CloseEvent = closed;
			// Only reached with an owned crew selected, so after a press with no crew the tutorial
			// handler stays in place.
			UIEventListener.Get(m_reinforce_button.gameObject).onClick = OnReinforceButton;
		}
	}

	public void TutorialSealedButtons()
	{
		// Disabling colliders blocks taps on the hero button and the shown slots;
		// TutorialReleaseButtons re-enables the same set, and pooled icons outside the grid are
		// untouched.
		m_hero_select_button.gameObject.collider.enabled = false;
		foreach(CrewIcon icon in m_using_crew_icon_list) {
			icon.gameObject.collider.enabled = false;
		}
	}

	public void TutorialReleaseButtons()
	{
		m_hero_select_button.gameObject.collider.enabled = true;
		foreach(CrewIcon icon in m_using_crew_icon_list) {
			icon.gameObject.collider.enabled = true;
		}	
	}
}
