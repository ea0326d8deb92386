/*
 * Builds and drives a hero detail screen that has a main art part, a parameter part and an
 * attachment part. Create instantiates the screen, lifts its panel depths above the parent's panel
 * and hides the main part, while Awake instantiates the shared info part under m_info_root and
 * takes the parameter and attachment components from it. The long-id Setup and Reset fill every
 * part from an owned hero in UserDataManager.Heroes, and the int-id Setup fills them from master
 * data alone. Lock toggles change the local hero data at once and are collected in m_lock_changed,
 * which FavoriteHerorequest sends as one request and then empties; the sell button is handed that
 * method as a callback.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

// キャラクター情報全部入り

public class HeroInfoContent : MonoBehaviour {
	[SerializeField]
	private HeroInfoMainPart m_main_part;
	[SerializeField]
	private Transform m_info_root;
	[SerializeField]
	private HeroInfoArrowButton m_arrow_button;

	private HeroInfoParameterPart m_param_part;
	private HeroInfoAttachmentPart m_attach_part;

	/// <summary>
	/// The owned hero currently shown. Only the long-id Setup and Reset set it, and the lock toggle
	/// and the sell button use it as their key.
	/// </summary>
	private long m_selected_user_hero_id;

	public Action<long> mLockButtonDelegate;
	public Action mSellCompleteDelegate;

	/// <summary>
	/// Read by CallbackCanSell. When it is left null, selling is allowed.
	/// </summary>
	public Func<bool> mCanCellDelegate;

	private Action<HeroList.HeroListIcon> mArrowButtonDelegate;
	/// <summary>
	/// Kept across calls. Setup replaces it only when given a non-null callback, and Reset passes
	/// the stored one on unchanged.
	/// </summary>
	private Action<long> mCrewSlotClosedDelegate;

	/// <summary>
	/// Maps a user hero id to its pending lock state (1 locked, 0 unlocked). Toggling the same hero
	/// again overwrites its entry, so only the last state is sent.
	/// </summary>
	private Dictionary<long, int>	m_lock_changed = new Dictionary<long, int>();

	public long SelectedUserHeroID {
		get { return m_selected_user_hero_id; }
	}

	public HeroInfoMainPart Main
	{
		get { return m_main_part; }
	}
	public HeroInfoParameterPart Param
	{
		get { return m_param_part; }
	}
	public HeroInfoAttachmentPart Attachment
	{
		get { return m_attach_part; }
	}
	public HeroInfoArrowButton ArrowButton
	{
		get { return m_arrow_button; }
	}
	private UIToggle LockButton
	{
		// Null when no main part is assigned, so SetLock and Awake check it before use.
		get { return m_main_part != null ? m_main_part.LockButton : null; }
	}
	private HeroSellButton SellButton
	{
		get { return m_param_part != null ? m_param_part.SellButton : null; }
	}
	private HeroPictureBookButton PictureBookButton
	{
		get { return m_param_part != null ? m_param_part.PictureBookButton : null; }
	}

	private void Awake() {
		// The info part is parented without touching its scale; only its local position is reset
		// to zero.
		GameObject obj = CreateHeroInfoPart(m_info_root);
		m_param_part = obj.GetComponent<HeroInfoParameterPart>();
		m_attach_part = obj.GetComponentInChildren<HeroInfoAttachmentPart>();

		if(LockButton != null)
			UIEventListener.Get(LockButton.gameObject).onClick = OnClick_LockToggle;
		
		m_arrow_button.gameObject.SetActive(false);
		// The sell button starts hidden here, and its visibility is left to whatever
		// SellButton.Setup does later.
		SellButton.gameObject.SetActive(false);
	}

	// このスクリプトの配置されてるGoは使い回しているので特殊
	public static GameObject CreateHeroInfoPart(Transform parent) {
		UnityEngine.Object resource = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/hero_info_part.prefab");
		GameObject obj = (GameObject)Instantiate(resource);
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		return obj;
	}

	public static HeroInfoContent Create(Transform parent) {
		GameObject resource = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_info_new.prefab");
		GameObject obj = (GameObject)Instantiate(resource);
		HeroInfoContent content = obj.GetComponent<HeroInfoContent>();
		// Depths are shifted before the object is reparented, using the parent argument rather
		// than the new hierarchy to find the panel to sit above.
		content.SetPanelDepth(parent);
		obj.transform.parent = parent;
		obj.transform.localScale = Vector3.one;

		// Keeps the main part hidden until a Setup overload decides whether to show it.
		content.Init();

		return content;
	}

	/// <summary>
	/// Adds a panel of depth 1 to the main part, then raises every panel under this object, the new
	/// one included, by the parent panel's depth plus 1. For example, with a parent depth of 10,
	/// the main part's panel becomes 12 and a child panel at 0 becomes 11, so the main part draws
	/// above the rest. A UIPanel must exist on the parent or one of its ancestors, because
	/// target_panel is used without a check.
	/// </summary>
	public void SetPanelDepth(Transform parent) {
		UIPanel panel = m_main_part.gameObject.AddComponent<UIPanel>();
		panel.depth = 1;

		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		UIPanel target_panel = NGUITools.FindInParents<UIPanel>(parent);
		foreach(var p in panels) {
			p.depth += target_panel.depth + 1;
		}
	}

	public void SetDepth(GameObject content, UIWidget widget) {
		SetDepth(content, widget.depth);
	}
	/// <summary>
	/// Adds depth + 1 to every widget under content, which keeps their relative order. With a depth
	/// of 5, widgets at 0 and 3 become 6 and 9. Repeated calls add up.
	/// </summary>
	public void SetDepth(GameObject content, int depth) {
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		foreach(var widget in widgets) {
			widget.depth += depth + 1;
		}
	}

	public void Init() {
		m_main_part.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows an owned hero. When left_part_active is true, the main part is shown and the
	/// character-texture button is hidden. When it is false, that button stays visible and toggles
	/// the main part through PlayCharaTexTween.
	/// </summary>
	public void Setup(long user_hero_id, bool button_active = true, bool left_part_active = false, bool right_part_animation = false, Action<long> crew_slot_closed = null) {
		m_selected_user_hero_id = user_hero_id;

		SvUserHeroData user_hero_data = UserDataManager.Heroes[user_hero_id];

		m_param_part.Setup(user_hero_data);

		if(crew_slot_closed != null)
			mCrewSlotClosedDelegate = crew_slot_closed;
		// Passes the stored delegate, so a callback from an earlier call still applies when
		// crew_slot_closed is null.
		m_attach_part.Setup(user_hero_data, mCrewSlotClosedDelegate);

		m_main_part.gameObject.SetActive(left_part_active);
		m_main_part.Setup(user_hero_data.hero_id, user_hero_data.rarity, button_active);

		m_param_part.m_chara_tex_button.gameObject.SetActive(!left_part_active);
		m_param_part.CharaTexButtonDelegate = m_main_part.PlayCharaTexTween;

		SetLock(user_hero_id);

		SellButton.Setup(m_selected_user_hero_id, CallbackSellComp, CallbackCanSell, FavoriteHerorequest);

		PictureBookButton.SetData(user_hero_data.hero_id, user_hero_data.rarity);
	}

	/// <summary>
	/// Shows a hero from master data alone. A negative rarity falls back to the hero's initial
	/// rarity, and the cannon values always come from master data. The main part is always shown,
	/// with its buttons off.
	/// </summary>
	public void Setup(int hero_id, bool is_awaken, int level = 1, int rarity = -1, System.Action closed = null, bool start_voice = true) {
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		if(rarity < 0) {
			rarity = hero_data.init_rarity;
		}
		int cannon_skill = hero_data.init_cannon_skill;
		int cannon_interval = hero_data.init_cannon_interval;

		m_main_part.gameObject.SetActive(true);
		m_main_part.Setup(hero_id, rarity, false);
		m_param_part.Setup(hero_id, is_awaken, level, rarity, cannon_skill, cannon_interval, null, start_voice);
		m_attach_part.Setup(hero_id, level);
		m_param_part.m_chara_tex_button.gameObject.SetActive(false);

		// -1 leaves the lock toggle hidden unless -1 is a key in the user hero table.
		SetLock(-1);

		PictureBookButton.SetData(hero_id, rarity);
	}

	/// <summary>
	/// Unlike Setup, this leaves the main part's visibility and the character-texture button as
	/// they are. It always passes true for the buttons and reuses the stored crew-slot callback.
	/// </summary>
	public void Reset(long user_hero_id, bool start_voice = true) {
		// フェード中は次の表示を受け付けない（仕様）
		if(m_param_part.IsPreviewFading) {
			return;
		}
		m_selected_user_hero_id = user_hero_id;
		SvUserHeroData user_hero_data = UserDataManager.Heroes[user_hero_id];
		m_main_part.Setup(user_hero_data.hero_id, user_hero_data.rarity, true);
		m_param_part.Setup(user_hero_data, start_voice);
		m_attach_part.Setup(user_hero_data, mCrewSlotClosedDelegate);

		SetLock(user_hero_id);

		SellButton.Setup(m_selected_user_hero_id, CallbackSellComp, CallbackCanSell, FavoriteHerorequest);

		PictureBookButton.SetData(user_hero_data.hero_id, user_hero_data.rarity);
	}

	private void SetLock(long user_hero_id) {
		if(LockButton == null)
			return;

		// Hidden first so the previous hero's toggle does not stay visible for an id that has no
		// user data.
		LockButton.gameObject.SetActive(false);

		if(UserDataManager.Heroes.ContainsKey(user_hero_id)) {
			SvUserHeroData userhero = UserDataManager.Heroes[user_hero_id];
			LockButton.gameObject.SetActive(true);
			// The server field is an int, and only the value 1 counts as locked.
			LockButton.value = (userhero.is_locked == 1);
		}
	}

	private void CallbackSellComp() {
		if(mSellCompleteDelegate != null) {
			mSellCompleteDelegate();
		}
	}

	private bool CallbackCanSell() {
		if(mCanCellDelegate != null) {
			return mCanCellDelegate();
		}
		return true;
	}

	/// <summary>
	/// Each arrow step reloads the screen through CallbackArrowButton before the caller hears of
	/// the new hero.
	/// </summary>
	public void SetArrowButton(HeroList hero_list, Action<HeroList.HeroListIcon> changed_hero) {
		mArrowButtonDelegate = changed_hero;
		m_arrow_button.Setup(m_param_part, hero_list, CallbackArrowButton);
	}

	/// <summary>
	/// Without a list, the arrow button gets no change callback, and its presses go only to
	/// on_arrow.
	/// </summary>
	public void SetArrowButton(System.Action<bool> on_arrow) {
		m_arrow_button.Setup(m_param_part, null, null);
		m_arrow_button.mOnArrowDelegate = on_arrow;
	}

	private void CallbackArrowButton(HeroList.HeroListIcon changed_hero) {
		// Reset returns early while the preview fades, but mArrowButtonDelegate is still called
		// afterwards.
		Reset(changed_hero.UserData.user_hero_id);
		if(mArrowButtonDelegate != null) {
			mArrowButtonDelegate(changed_hero);
		}
	}

	/// <summary>
	/// Sends every pending lock change in a single request. comp_favo runs on a successful
	/// response, or right away when nothing is pending. The map is cleared as soon as the request
	/// is issued, before any response arrives.
	/// </summary>
	public void FavoriteHerorequest(Action comp_favo = null)
	{
		if(0 < m_lock_changed.Count)
		{
			long[] id = new long[m_lock_changed.Count];
			int[] isLock = new int[m_lock_changed.Count];
			// A Dictionary enumerates Keys and Values in matching order, so id[i] pairs with
			// isLock[i].
			m_lock_changed.Keys.CopyTo(id, 0);
			m_lock_changed.Values.CopyTo(isLock, 0);
			// クエストリストでキャラを変更していたら変更を送信する
			ConnectBase con = new ConnectBase();
			con.Request(
				GameLockFavoriteHeroRequest.Create(
					id,
					isLock
				),
				(bool success, ServerWebResponse response) => {
					if(success && comp_favo != null)
					{
						comp_favo();
					}
				},
				false
			);
		}
		else if(comp_favo != null)
		{
			comp_favo();
		}

		m_lock_changed.Clear();
	}

	void OnClick_LockToggle(GameObject go)
	{
		if(LockButton.value)
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_INFO_LOCKED"), ColorType.InstMessage_Accept);
		else
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_INFO_UNLOCKED"), ColorType.InstMessage_Accept);


		// The toggle's value already reflects this click. The local hero record is updated before
		// any request, so screens that read it see the change at once.
		int isLock = LockButton.value ? 1 : 0;
		m_lock_changed[m_selected_user_hero_id] = isLock;
		UserDataManager.Heroes[m_selected_user_hero_id].is_locked = isLock;

		if(mLockButtonDelegate != null) {
			mLockButtonDelegate(m_selected_user_hero_id);
		}
	}
}
