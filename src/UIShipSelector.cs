/*
 * Builds the battle's ship and hero buttons for the first player from the battle start data, lays
 * them out in a grid, and binds each button to its hero character. Selection changes arrive
 * through the static UISelectButton event. In skill mode a selection tries to fire that hero's
 * skill; otherwise it records the button's ship index. Button clicks are forwarded to
 * eventSpawnShip with the ship index. The lookup methods near the end scan heroShipButtons, which
 * Init fills, by ship and team index, and OnDestroy removes the static handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIShipSelector : BtlUIComponent
{
	private const int BUTTON_GROUP = 0;
	public GameObject buttonPrefab;
	public UIGrid grid;
	public UIPanel panel;
	public UIScrollView scroll_view;
	public Transform hideRoot;

	public GameObject movingFoodPrefab;
	public Transform movingFoodDest;

	public UIBtlHeroShipButton[] heroShipButtons;

	private GameObject movingFood;

	/// <summary>
	/// -1 means no ship is selected; OnSelectionChanged sets it to a ship index in spawn mode and
	/// back to -1 for non-hero selections.
	/// </summary>
	private int selectedIndex = -1;

	public event Action<int> eventSpawnShip;
	public event Action<int> eventCharaSkill;

	public int SelectedShipIndex
	{
		get { return selectedIndex; }
	}

	/// <summary>
	/// Becomes true as soon as any button is created in CreateButton, and nothing here sets it back
	/// to false.
	/// </summary>
	public Boolean HasRemain { get; private set; }

	public override void Init()
	{
		// Only player slot 0 is read; CreateButton uses the same slot through CUR_PLAYER.
		int playerIdx = 0;
		BtlStartPlayerData player_data = BtlMain.GetBtlMain().m_start_data.player_data[playerIdx];
		BtlStartShipData[] ship_datas = player_data.ship_data;
		List<UIBtlHeroShipButton> button_list = CreateShipButton(player_data, ship_datas);

		this.heroShipButtons = button_list.ToArray();
		if (0 < this.heroShipButtons.Length)
		{
			this.grid.Reposition();
		}

		if (this.hideRoot != null)
		{
			// Rewinds the hide tweens so that Exec can play them forward once the battle mode
			// reaches QUEST_BATTLE_WAIT.
			UITweener[] tweeners = hideRoot.GetComponents<UITweener>();
			foreach (UITweener tween in tweeners)
			{
				tween.ResetToBeginning();
			}
		}

		BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER);
		// Binds each hero to the button with the same ship and team index; a hero with no matching
		// button is silently left unbound.
		for (int i = 0; i < player.m_hero.Length; i++)
		{
			SetSkillChara(player.m_hero[i], player.m_hero[i].m_ship_idx, player.m_hero[i].m_team_idx);
		}

		// The event is static, so the handler must be removed in OnDestroy or it would keep
		// calling this component after it is gone.
		UISelectButton.eventSelectionChanged += this.OnSelectionChanged;
		CheckScrollView();
	}

	void CheckScrollView()
	{
		float viewWidth = panel.GetViewSize().x;
		float width = grid.cellWidth;
		// Counts how many whole cells fit in the visible width: a 600 wide view with 150 wide
		// cells gives 4. Scrolling is turned off only when more cells fit than there are heroes,
		// so with 4 heroes and 4 fitting cells it stays on.
		int rows = (int)(viewWidth / width);
		BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER);
		if (rows > player.m_hero.Length)
		{
			scroll_view.enabled = false;
		}
	}

	/// <summary>
	/// Returns buttons in ship order, and within a ship in soldier-slot order, which is the order
	/// of heroShipButtons.
	/// </summary>
	private List<UIBtlHeroShipButton> CreateShipButton(BtlStartPlayerData player_data, BtlStartShipData[] ship_datas)
	{
		List<UIBtlHeroShipButton> buttons = new List<UIBtlHeroShipButton>();
		for (int ship_idx = 0; ship_idx < ship_datas.Length; ship_idx++)
		{
			SvShipAllData ship_all_data = ship_datas[ship_idx].ship_all_data;

			// ソルジャーの最大数が0の場合はその艦はプレイアブルでない。
			if (ship_all_data.soldiers.Length == 0)
			{
				buttons.Add(CreateButton(player_data, ship_idx, -1, ship_datas[ship_idx]));
			}
			else
			{
				for (int team_idx = 0; team_idx < ship_all_data.soldiers.Length; team_idx++)
				{
					SvSoldierTeamObj hero = ship_all_data.soldiers[team_idx];
					// Slots whose hero_id is 0 or below get no button, so a ship with soldier
					// slots that are all empty gets no button at all.
					if (hero.hero.hero_id > 0)
					{
						buttons.Add(CreateButton(player_data, ship_idx, team_idx, ship_datas[ship_idx]));
					}
				}
			}
		}
		return buttons;
	}

	/// <summary>
	/// タグ出撃ボタン作成.
	/// </summary>
	/// <param name="player_data">プレイヤーデータ.</param>
	/// <param name="ship_idx">艦船インデックス.</param>
	/// <param name="team_hero_idx">-1:オペレーター 0以上:ヒーロー.</param>
	/// <param name="ship_data">艦船データ.</param>
	/// <returns></returns>
	UIBtlHeroShipButton CreateButton(BtlStartPlayerData player_data, int ship_idx, int team_hero_idx, BtlStartShipData ship_data)
	{
		const int CUR_PLAYER = 0;

		GameObject go = (GameObject)SceneManager.Instantiate(this.buttonPrefab);

		// The local position and scale are reset after the object is parented to the grid, so they
		// are relative to the grid.
		this.grid.AddChild(go.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		UIBtlHeroShipButton button = go.AddComponent<UIBtlHeroShipButton>();
		button.group = BUTTON_GROUP;
		bool isFriend = BtlFunc.IsFriendHero(CUR_PLAYER, ship_idx, team_hero_idx);
		FRIEND_NAME_TYPE friendNameType = BtlFunc.GetFriendNameType(player_data.helper_data, isFriend);

		// PlayerDataでは封印の場合Filterで弾かれて-1になるので戻しておく
		int hero_id = GetHeroID(team_hero_idx, ship_data);
		int btl_ship_id = ship_data.btl_ship_id;
		// Operator buttons (-1) are never awoken, and the short-circuit keeps -1 from being used
		// as a soldier index.
		bool is_awaken = team_hero_idx != -1 && CharaHero.IsAwokenHero(ship_data.ship_all_data.soldiers[team_hero_idx].hero);
		button.Load(btl_ship_id, hero_id, is_awaken, friendNameType);

		// The ship and team indices stored here are the keys that every lookup method below
		// matches on.
		button.SetInfo(ship_idx, team_hero_idx);
		this.HasRemain = true;
		button.OnClickEvent += this.OnClick;
		
		return button;
	}

	/// <summary>
	/// Gives 0 for an operator button (-1); otherwise it reads the hero id straight from the start
	/// data.
	/// </summary>
	int GetHeroID(int team_hero_idx, BtlStartShipData ship_data)
	{
		if (team_hero_idx != -1)
		{
			return ship_data.ship_all_data.soldiers[team_hero_idx].hero.hero_id;
		}
		return 0;
	}

	void OnDestroy()
	{
		UISelectButton.eventSelectionChanged -= this.OnSelectionChanged;
	}

	public override void Exec()
	{
		foreach (UIBtlHeroShipButton btn in heroShipButtons)
		{
			// Null entries are skipped, for example buttons whose objects were destroyed.
			if (btn == null)
			{
				continue;
			}
			btn.Exec();
		}

		// This runs on every frame while the mode is QUEST_BATTLE_WAIT, re-enabling the hide
		// tweens and playing them forward each time.
		if (hideRoot != null && BtlMain.GetBtlMain().m_mode == BATTLE_MODE.QUEST_BATTLE_WAIT)
		{
			UITweener[] tweeners = hideRoot.GetComponents<UITweener>();
			foreach (UITweener tween in tweeners)
			{
				tween.enabled = true;
				tween.PlayForward();
			}
		}
	}

	private void OnSelectionChanged(UISelectButton selectedBtn)
	{
		// Any selection that is not a hero ship button, including null, clears selectedIndex in
		// the else branch.
		UIBtlHeroShipButton sk_btn = selectedBtn as UIBtlHeroShipButton;
		if (sk_btn != null)
		{
			if (sk_btn.m_is_skill_mode)
			{
				// スキル発動モード
				CharaSkillController.CHECK_SKILL_TARGET_TYPE type = sk_btn.m_hero.m_skill_controller.CheckSkillTarget();
				if (type == CharaSkillController.CHECK_SKILL_TARGET_TYPE.OK)
				{
					bool isDrag = false;
					// The button leaves skill state only when TapChara reports that the skill
					// really started; other target results just show a message.
					bool is_skill_start = BtlUI.Instance.touchOperator.TapChara(sk_btn.m_hero, isDrag);
					if (is_skill_start)
					{
						sk_btn.SetSkill(false);
					}
				}
				else if (type == CharaSkillController.CHECK_SKILL_TARGET_TYPE.NO_TARGET)
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_SKILL_NO_TARGET"));
				}
				else if (type == CharaSkillController.CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ)
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_SKILL_NO_SHIP_OBJ"));
				}
			}
			else
			{
				// スポーンモード
				this.selectedIndex = sk_btn.m_ship_idx;
			}
		}
		else
		{
			this.selectedIndex = -1;
		}
	}

	private void OnClick(int ship_idx)
	{
		if (eventSpawnShip != null)
		{
			eventSpawnShip(ship_idx);
		}
	}

	public void OnClickAllAttack()
	{
		// Does nothing when there is no player. Otherwise it starts the battle and switches every
		// bound button into skill mode.
		if (BtlMain.GetBtlMain().m_player != null)
		{
			// センターの敵が生成されるように指示、その後イベントで出撃ボタンを作れるようにしている。
			BtlMain.GetBtlMain().BattleStart();

			if (this.heroShipButtons != null)
			{
				foreach (UIBtlHeroShipButton ssb in this.heroShipButtons)
				{
					// Buttons that were never given a hero by SetSkillChara are left as they are.
					if (ssb.m_hero == null)
					{
						continue;
					}
					ssb.SetIconActive(ssb.m_hero.m_skill_controller.IsSkillReady());
					ssb.SetSkillMode(true);
				}
			}
		}
	}

	public void SetSkillButton(int ship_idx, int team_idx, bool flag)
	{
		// Updates every button that matches the ship and team pair, not just the first.
		for (int i = 0; i < this.heroShipButtons.Length; i++)
		{
			if (this.heroShipButtons[i].m_ship_idx == ship_idx && this.heroShipButtons[i].m_hero_idx == team_idx)
			{
				this.heroShipButtons[i].SetSkill(flag);
			}
		}
	}

	public void SetSkillButtonEff(int ship_idx, int team_idx, bool flag)
	{
		for (int i = 0; i < this.heroShipButtons.Length; i++)
		{
			if (this.heroShipButtons[i].m_ship_idx == ship_idx && this.heroShipButtons[i].m_hero_idx == team_idx)
			{
				this.heroShipButtons[i].SetSkillEff(flag);
			}
		}
	}

	public bool IsSkillButtonActive(int ship_idx, int team_idx)
	{
		// Returns the first match's effect state, or false when no button has that ship and team
		// pair.
		for (int i = 0; i < this.heroShipButtons.Length; i++)
		{
			if (this.heroShipButtons[i].m_ship_idx == ship_idx && this.heroShipButtons[i].m_hero_idx == team_idx)
			{
				return this.heroShipButtons[i].IsSkillEffActive();
			}
		}
		return false;
	}

	public void SetSkillChara(CharaHero c, int ship_idx, int team_idx)
	{
		for (int i = 0; i < this.heroShipButtons.Length; i++)
		{
			if (this.heroShipButtons[i].m_ship_idx == ship_idx && this.heroShipButtons[i].m_hero_idx == team_idx)
			{
				this.heroShipButtons[i].m_hero = c;
			}
		}
	}

	public void SelectShip(int ship_idx)
	{
		// A ship can own several hero buttons, and only the first one in array order is selected.
		for (int i = 0; i < this.heroShipButtons.Length; i++)
		{
			if (this.heroShipButtons[i].m_ship_idx == ship_idx)
			{
				this.heroShipButtons[i].IsSelected = true;
				break;
			}
		}
	}

	public void SetHeroDead(int ship_idx, int hero_idx)
	{
		for (int i = 0; i < this.heroShipButtons.Length; i++)
		{
			if (this.heroShipButtons[i].m_ship_idx == ship_idx && this.heroShipButtons[i].m_hero_idx == hero_idx)
			{
				this.heroShipButtons[i].SetHeroDead();
			}
		}
	}

	public void SetShipDead(int ship_idx)
	{
		for (int i = 0; i < this.heroShipButtons.Length; i++)
		{
			// Ship death marks the icon of every button on that ship, across all teams.
			if (this.heroShipButtons[i].m_ship_idx == ship_idx)
			{
				this.heroShipButtons[i].m_icon.SetShipDead();
			}
		}
	}
}
