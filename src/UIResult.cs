using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle result screen (result_window). It opens on the level page (m_contents01); the next button
/// turns to the item page (m_contents02), and past the last page the screen destroys itself, which
/// is how the battle and its tests see that the result is done.
/// </summary>
public class UIResult : MonoBehaviour
{
	/// <summary>
	/// The player's parameters from before the battle; the level page animates from them.
	/// </summary>
	public static SvUserParam s_old_user_param;

	public UIEventListener	m_next_button;
	public UIResultLevel	m_contents01;		// レベル・経験値
	public UIResultItem		m_contents02;		// 獲得アイテム・仲間

	public GameResultData	m_result_data;
	public SvLevelupData	m_sv_levelup_data;
	/// <summary>
	/// Items as held before the battle, by reward index; the item page compares them with the new
	/// counts to tell when an item reached its limit.
	/// </summary>
	public Dictionary<int, SvItemData>	m_old_items = new Dictionary<int, SvItemData>();

	void Awake()
	{
		// the PvP part reads the result as soon as the window opens, before Start
		m_result_data = BtlMain.GetBtlMain().m_game_param.GetResult();
		m_next_button.onClick = OnClickNext;
		if (m_contents02 != null) { m_contents02.gameObject.SetActive(false); }
	}

	void Start()
	{
		// Without saved parameters the level page starts from the current ones and shows no level-up.
		if (s_old_user_param == null) { s_old_user_param = UserDataManager.Param; }

		// A PvP result has no level page; UIResultPvP is opened by the battle instead.
		if (m_contents01 == null) { return; }
		m_contents01.m_owner = this;
		m_contents01.Create();
		m_contents01.SetClearTime();
		m_contents01.StartLevelUp();
	}

	void OnClickNext(GameObject go)
	{
		Next();
	}

	public bool IsWin()
	{
		return BtlMain.GetBtlMain().m_game_param.IsWin();
	}

	/// <summary>
	/// Shows the item page if the level page is up, otherwise closes the screen.
	/// </summary>
	public void Next()
	{
		if (m_contents02 != null && !m_contents02.gameObject.activeSelf)
		{
			if (m_contents01 != null) { m_contents01.gameObject.SetActive(false); }
			m_contents02.m_owner = this;
			m_contents02.gameObject.SetActive(true);
			return;
		}
		if (m_contents02 != null) { m_contents02.CloseDlialog(); }
		Destroy(gameObject);
	}

	/// <summary>
	/// Stores each ship's facility HP under its key, in m_ship_object order and split into basic
	/// and added facilities, as Ship reads them back at the next expedition battle. With clear the
	/// table is emptied first.
	/// </summary>
	public static void SaveSvExpeditionSaveShip(Dictionary<long, SvExpeditionSaveShip> save, Ship[] ships, bool clear)
	{
		if (clear) { save.Clear(); }
		foreach (Ship ship in ships)
		{
			if (ship == null || ship.m_ship_all_data == null) { continue; }
			List<int> basic = new List<int>();
			List<int> add = new List<int>();
			foreach (ShipObject obj in ship.GetShipObject())
			{
				(obj.IsBasicFacility ? basic : add).Add(obj.m_param.hp);
			}
			SvExpeditionSaveShip data = new SvExpeditionSaveShip();
			data.user_ship_id = ship.m_ship_all_data.key;
			data.basic_facility_hp = basic.ToArray();
			data.add_facility_hp = add.ToArray();
			save[data.user_ship_id] = data;
		}
	}

	/// <summary>
	/// Stores each hero's HP and skill charge in thousandths (HP of full HP, 0 when fallen), as
	/// CharaHero reads them back at the next expedition battle.
	/// </summary>
	public static void SaveSvExpeditionSaveHero(Dictionary<long, SvExpeditionSaveHero> save, CharaHero[] heroes)
	{
		foreach (CharaHero hero in heroes)
		{
			if (hero == null) { continue; }
			SvExpeditionSaveHero data = new SvExpeditionSaveHero();
			data.user_hero_id = hero.m_user_hero_id;
			int max_hp = hero.m_param.max_hp;
			data.hp = (hero.m_param.hp <= 0 || max_hp <= 0) ? 0 : Mathf.Max(1, (int)((long)hero.m_param.hp * 1000 / max_hp));
			data.skill = (int)(hero.m_skill_controller.m_skill_timer * 1000f);
			data.skill_wait = (int)(hero.m_skill_controller.m_wait_timer * 1000f);
			save[data.user_hero_id] = data;
		}
	}
}
