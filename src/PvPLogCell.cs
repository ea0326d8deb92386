/*
 * Displays one PvP battle log, either a defence log or an attack log, as a row in a scrolling
 * list. PvPLogWindow first calls SetLogData and then SetText on each cell. Open later builds hero
 * icons from the stored log's party, and Close destroys them. m_log_type decides which of the two
 * stored logs every method reads. The buttons start a revenge battle, send a friend request
 * through the owning window, or visit the opponent.
 */
using System.Collections.Generic;
using UnityEngine;

// リベンジ画面
public class PvPLogCell : OpenAjustCell
{
	[SerializeField] UIButton m_button_replay;
	[SerializeField] UIButton m_button_revenge;
	[SerializeField] UIButton m_button_visit;
	[SerializeField] UIButton m_button_friend;
	[SerializeField] UILabel m_rank_point;
	[SerializeField] UILabel m_name;
	[SerializeField] UILabel m_time;
	[SerializeField] UICustomLabel m_resource_gold;
	[SerializeField] UICustomLabel m_resource_food;
	[SerializeField] UICustomLabel m_resource_rank;
	[SerializeField] UISprite       	m_achievement_sprite;
	[SerializeField] UILabel        	m_achievement_text;
	[SerializeField] GameObject[]		m_achievement_stars;
	[SerializeField] UIGrid	m_hero_grid;
	/// <summary>
	/// m_win_color and m_lose_color are applied as the bottom gradient of the result text in
	/// SetAchievement.
	/// </summary>
	[SerializeField] Color  	m_win_color;
	[SerializeField] Color  	m_lose_color;
	[SerializeField] UIPanel m_panel;
	[SerializeField] UIScrollBar m_scroll_bar;
	[SerializeField] UIScrollView   m_scroll_view;
	[SerializeField] UILabel m_visit_label;
	[SerializeField] UILabel m_friend_label;
	[SerializeField] UISprite m_back_ground;
	[SerializeField] UISprite m_fore_ground;

	/// <summary>
	/// SetLogData fills only the log that matches m_log_type, and the other field keeps its
	/// previous value. Every reader therefore branches on m_log_type before it touches either
	/// field.
	/// </summary>
	SvPvPBattleAttackLog m_log_attack;
	SvPvPBattleDefenceLog m_log_defence;
	PVP_LOG_TYPE m_log_type;

	// ヒーローアイコン
	const int LIST_SCROLL_COUNT = 7;
	/// <summary>
	/// The list is created in Awake, filled by CreateHeroIcon and emptied by DestroyHeroIcon.
	/// OnDestroy sets it to null, so neither method may run after that.
	/// </summary>
	List<HeroIcon> m_hero_icon_list;
	PvPLogWindow m_window;

	const string SPRITE_NAME_WIN = "log_win_tex";
	const string SPRITE_NAME_LOSE = "log_lose_tex";

	// 開け時に呼び出し
	public override void Open()
	{
		// The icons come from the party of the stored log, so SetLogData must already have run.
		// Otherwise the chosen log field is null and reading its party fails.
		base.Open();
		if (m_log_type == PVP_LOG_TYPE.DEFENCE) {
			CreateHeroIcon(m_log_defence.party);
		}
		else {
			CreateHeroIcon(m_log_attack.party);
		}
		// Turning the panel off and then on makes Unity run its disable and enable handling again,
		// after the icons have been added.
		m_panel.gameObject.SetActive(false);
		m_panel.gameObject.SetActive(true);
		m_scroll_bar.gameObject.SetActive(true);

		m_button_visit.defaultColor = Color.white;
		m_button_friend.defaultColor = Color.white;
		m_back_ground.color = Color.gray;
		m_fore_ground.color = Color.white;
	}

	// 閉じたときに呼び出し
	public override void Close()
	{
		// The scroll bar is hidden before the base close runs, and the icons are destroyed after
		// it, so the next Open starts with an empty list.
		m_scroll_bar.gameObject.SetActive(false);
		base.Close();
		DestroyHeroIcon();
	}

	public override void Awake()
	{
		base.Awake();
		m_hero_icon_list = new List<HeroIcon>();

		// Only the revenge, friend and visit buttons get click handlers here.
		UIEventListener.Get (m_button_revenge.gameObject).onClick += OnClickRevengeButton;
		UIEventListener.Get (m_button_friend.gameObject).onClick  += OnClickFriendButton;
		UIEventListener.Get (m_button_visit.gameObject).onClick   += OnClickVisitButton;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_hero_icon_list = null;
	}

	public void SetText()
	{
		if (m_log_type == PVP_LOG_TYPE.DEFENCE) {
			// 防衛ログ
			if (m_log_defence != null) {
				m_rank_point.text = m_log_defence.rank_point.ToString ();
				m_name.text       = m_log_defence.name;
				m_time.text       = TimeUtil.Date2String(TimeUtil.GetDateTime(m_log_defence.battle_date, true), TimeUtil.DATE_TYPE.DATETIME);
				m_resource_gold.SetTagText ("<icon=font_gold_icon_20> " + m_log_defence.gold.ToString ());
				m_resource_food.SetTagText ("<icon=font_food_icon_20> " + m_log_defence.food.ToString ());
				string rankLogText = Localization.Get("LOG_POINT");
				// The {0} marker in the localized LOG_POINT text is replaced by the rank-point
				// change. For example, a change of 15 puts "15" where "{0}" stood.
				rankLogText = rankLogText.Replace("{0}", m_log_defence.rank_point_changed.ToString());
				m_resource_rank.SetTagText ("<icon=font_rank_icon_20> " + rankLogText);
				m_button_revenge.gameObject.SetActive(true);
				// Any nonzero revenge_type disables the button. A value of zero leaves the
				// button's enabled state as it already is.
				if (m_log_defence.revenge_type != 0)
				{
					m_button_revenge.isEnabled = false;
				}
				SetAchievement(m_log_defence.is_succeed, m_log_defence.star);
			}
		}
		else 
		{
			// 攻撃ログ
			if (m_log_attack != null) {
				m_rank_point.text = m_log_attack.rank_point.ToString ();
				m_name.text       = m_log_attack.name;
				m_time.text       = TimeUtil.Date2String(TimeUtil.GetDateTime(m_log_attack.battle_date, true), TimeUtil.DATE_TYPE.DATETIME);
				m_resource_gold.SetTagText ("<icon=font_gold_icon_20> " + m_log_attack.gold.ToString ());
				m_resource_food.SetTagText ("<icon=font_food_icon_20> " + m_log_attack.food.ToString ());
				string rankLogText = Localization.Get("LOG_POINT");
				rankLogText = rankLogText.Replace("{0}", m_log_attack.rank_point_changed.ToString());
				m_resource_rank.SetTagText ("<icon=font_rank_icon_20> " + rankLogText);

				// Attack logs hide the revenge button entirely, so OnClickRevengeButton can only
				// fire for a defence log.
				m_button_revenge.gameObject.SetActive(false);
				SetAchievement(m_log_attack.is_succeed, m_log_attack.star);
			}
		}
	}

	/// <summary>
	/// A result of exactly 1 counts as a win, and any other value shows the lose text, colour and
	/// sprite. The first `star` star objects are shown and the rest hidden. With 3 star objects,
	/// star = 2 shows stars 0 and 1 and hides star 2. A value of 0 or less hides every star, and a
	/// value of 3 or more shows all of them.
	/// </summary>
	void SetAchievement(int result, int star)
	{
		if (result == 1) {
			m_achievement_text.text = Localization.Get("LOG_CELL_WIN");
			m_achievement_text.gradientBottom = m_win_color;
			m_achievement_sprite.spriteName = SPRITE_NAME_WIN;
		}
		else {
			m_achievement_text.text = Localization.Get("LOG_CELL_LOSE");
			m_achievement_text.gradientBottom = m_lose_color;
			m_achievement_sprite.spriteName = SPRITE_NAME_LOSE;
		}
		for (int j = 0; j < m_achievement_stars.Length; j++)
		{
			if (j < star)
			{
				m_achievement_stars[j].SetActive(true);
			}
			else
			{
				m_achievement_stars[j].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The window reference is kept so the button handlers can reach it. If the log for the chosen
	/// type is null, BtlFunc.DEBUG_BREAK is called and the stored log field is left unchanged.
	/// </summary>
	public void SetLogData( PVP_LOG_TYPE log_type, SvPvPBattleDefenceLog log_defence, SvPvPBattleAttackLog log_attack, PvPLogWindow window )
	{
		m_window = window;
		m_log_type = log_type;
		if (log_type == PVP_LOG_TYPE.DEFENCE) 
		{
			if (log_defence != null) 
			{
				m_log_defence = log_defence;
			} 
			else 
			{
				BtlFunc.DEBUG_BREAK();
			}
		} 
		else 
		{
			if (log_attack != null) 
			{
				m_log_attack = log_attack;
			} 
			else 
			{
				BtlFunc.DEBUG_BREAK();
			}
		}
	}

	public void CreateHeroIcon( SvShipAllData[] party )
	{
		// One icon is created for every soldier on every ship. For example, 2 ships with 3
		// soldiers each give 6 icons.
		for (int i = 0; i < party.Length; i++) {
			SvShipAllData ship_data = party [i];
			for (int idx = 0; idx < ship_data.soldiers.Length; idx++) {
				SvUserHeroData hero = ship_data.soldiers [idx].hero;
				HeroIcon hero_icon = HeroIcon.Create();
				// The raw awakening_type number is cast to HeroAwakeningTypeDef before it is
				// checked.
				hero_icon.SetHero(hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)hero.awakening_type), false);
				hero_icon.SetActiveCollider(true);
				// Each icon is parented to the grid with its local position and scale reset, and
				// the grid then lays the icons out. Each icon's button component is disabled.
				hero_icon.gameObject.transform.parent = m_hero_grid.gameObject.transform;
				hero_icon.gameObject.transform.localScale = Vector3.one;
				hero_icon.gameObject.transform.localPosition = Vector3.zero;
				hero_icon.GetButton().enabled = false;
				hero_icon.SetDepth(5);
				m_hero_icon_list.Add(hero_icon);
			}
		}
		// With fewer than 7 icons, every collider is switched off again. In the 6-icon example all
		// colliders end up off, while 7 or more icons keep the colliders turned on in the loop.
		if (m_hero_icon_list.Count < LIST_SCROLL_COUNT) {
			foreach (HeroIcon hero_icon in m_hero_icon_list) {
				hero_icon.SetActiveCollider(false);
			}
		}
		m_hero_grid.repositionNow = true;
		// After the grid lays the icons out, onReposition updates the scroll bars so they match
		// the new content size.
		m_hero_grid.onReposition = onReposition;				// グリッド整頓された時の処理を貰えるらしい
	}

	public void onReposition()
	{
		m_scroll_view.UpdateScrollbars ();
	}

	public void DestroyHeroIcon()
	{
		// The icon GameObjects are destroyed before the list is cleared, so no list entry points
		// to a destroyed object. An empty list simply skips the loop.
		for (int i = 0; i < m_hero_icon_list.Count; i++) {
			Destroy(m_hero_icon_list[i].gameObject);
		}
		m_hero_icon_list.Clear();
	}

	void OnClickRevengeButton (GameObject go)
	{
		SeManager.PlaySelect();
		// Only defence log fields are used here, which matches the revenge button being shown only
		// on defence cells. The whole log window is then closed through the owner's tab window.
		BtlStart.SetupRevengeBattle(m_log_defence.defence_log_id, m_log_defence.user_id, m_log_defence.name);
		m_window.m_window.Close ();		// 自分を閉じる
	}

	void OnClickFriendButton(GameObject go)
	{
		SeManager.PlaySelect();
		if (m_log_type == PVP_LOG_TYPE.DEFENCE) {
			// The friend request goes through the owning window, which sends it on that window's
			// shared connector.
			m_window.SendFriendRequest (m_log_defence.user_id, m_log_defence.name);
		} else {
			m_window.SendFriendRequest (m_log_attack.user_id, m_log_attack.name);
		}
	}

	void OnClickVisitButton(GameObject go)
	{
		SeManager.PlaySelect();

		if (m_log_type == PVP_LOG_TYPE.DEFENCE) {
			// The visit uses the opponent's user id, name and level from whichever log this cell
			// holds.
			FriendUtil.VisitFriend(m_log_defence.user_id, m_log_defence.name, m_log_defence.level);
		}
		else {
			FriendUtil.VisitFriend(m_log_attack.user_id, m_log_attack.name, m_log_attack.level);
		}
	}

}
