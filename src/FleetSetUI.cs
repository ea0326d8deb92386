/*
 * Shows the panel that follows the selected ship on the fleet placement screen and turns its
 * buttons into calls on FleetSetManager. SetActiveShipItemObject picks one of three button sets
 * from the ship's build state and level, fills in the cost labels and caches the level.
 * MoveShipItemObject, called from the controllers' Exec, keeps the panel over the ship and
 * rebuilds it when the cached level no longer matches. The same two buttons act as cancel and
 * confirm for a temporary ship and as info and upgrade for a built one. Load must run first, since
 * it caches SimMain and FleetSetManager and wires the click handlers.
 */
using UnityEngine;
using System;

public class FleetSetUI : MonoBehaviour
{
	//==============================================================
	// インスペクター設定項目
	//==============================================================
	[SerializeField]
	public UIButton m_info_button;
	[SerializeField]
	public UIButton m_upgrade_button;
	[SerializeField]
	public UIButton m_build_info_button;
	[SerializeField]
	public UIButton m_build_cancel_button;

	[SerializeField]
	public UIButton m_complete_button;

	[SerializeField]
	public UIButton m_info_button_03;

	[SerializeField]
	private GameObject m_parent_root;

	[SerializeField]
	private GameObject m_set_01;	// 艦情報・アップグレード
	[SerializeField]
	private GameObject m_set_02;	// 建造中だよ表示
	[SerializeField]
	private GameObject m_set_03;	// 艦情報のみ

	[SerializeField]
	private UICustomLabel m_upgrade_cost_label;

	[SerializeField]
	private UILabel m_info_label;
	[SerializeField]
	private UILabel m_upgrade_label;

	[SerializeField]
	private GameObject m_upgrade_drawing_obj;
	[SerializeField]
	private UILabel m_upgrade_drawing_cost;

	[SerializeField]
	private UILabel m_info_label_03;

	[SerializeField]
	private SetUIParam m_param;

	//==============================================================
	// private
	//==============================================================
	private FleetSetManager	m_fleet_set;
	private SimMain m_sim_main;
	private SelectTabMenu	m_select_tab_menu;
	// 艦隊配置画面開いた時の艦の艦レベル
	private int m_ship_level;

	//========================================
	// ボタンの背景
	//========================================
	private string m_no_sprite = "common_button_no";
	/// <summary>
	/// These sprite names are swapped onto m_info_button and m_upgrade_button, so the same buttons
	/// read as no and yes for a temporary ship and as info and upgrade otherwise.
	/// </summary>
	private string m_yes_sprite = "common_button_yes";
	private string m_info_sprite = "common_button_info";
	private string m_upgrade_sprite = "common_button_up";

	// レベルアイコン
	public UILabel LevelLabel { get { return m_param.m_level_value; } }

	//==============================================================
	// public
	//==============================================================
	//------------------------------
	// 図面オブジェクト
	//------------------------------
	public GameObject ShipDesignDrawing{ get { return m_upgrade_drawing_obj; } }

	//------------------------------
	// 初期化処理
	//------------------------------
	public void Load()
	{
		m_sim_main		= SimMain.GetSimMain();
		m_fleet_set		= m_sim_main.GetFleetSetManager;

		UIEventListener.Get(m_info_button.gameObject)			.onClick += OnInfoButton;
		UIEventListener.Get(m_build_info_button.gameObject)		.onClick += OnBuildInfoButton;
		UIEventListener.Get(m_upgrade_button.gameObject)		.onClick += OnUpgradeButton;
		UIEventListener.Get(m_build_cancel_button.gameObject)	.onClick += OnCancellButton;
		UIEventListener.Get(m_complete_button.gameObject)		.onClick += OnCompleteButton;
		// m_info_button_03 shares OnInfoButton with m_info_button, so both info buttons take the
		// same path.
		UIEventListener.Get(m_info_button_03.gameObject)		.onClick += OnInfoButton;

		// All three sets start hidden until a ship is selected.
		m_set_01.SetActive(false);
		m_set_02.SetActive(false);
		m_set_03.SetActive(false);
	}

	//------------------------------
	//------------------------------
	public void OnSelectShip(SimShip ship,  bool can_set)
	{
		SetActiveShipItemObject(ship, can_set);
		MoveShipItemObject(ship);
	}

	//------------------------------
	// 艦アイテムのセット
	//------------------------------
	public void SetActiveShipItemObject(SimShip sim_ship, bool can_set)
	{
		// With can_set false, the whole panel is hidden through CancellSelectShip.
		if (can_set)
		{
			// Cached so MoveShipItemObject can spot a level change and rebuild the panel.
			m_ship_level	= sim_ship.m_ship_level;
			// 編成中かどうか
			bool is_building = UserDataManager.Ships[sim_ship.m_user_ship_id].is_building == 1;
			//----------
			// 最大レベルか
			SvShipData svd = BaseDataManager.GetSvShipData(sim_ship.m_ship_id);
			// The number of level entries is taken as the top level. With 5 entries, a level 3
			// ship gets m_set_01 (info and upgrade), a level 5 ship gets m_set_03 (info only), and
			// a ship under construction gets m_set_02 at any level, so exactly one set is active.
			int max_level = svd.level.Length;
			//----------
			m_set_01.SetActive(!is_building && (sim_ship.m_ship_level < max_level));
			m_set_02.SetActive(is_building);
			m_set_03.SetActive(!is_building && (sim_ship.m_ship_level >= max_level));


			SetCommon(sim_ship.m_ship_id, sim_ship.m_ship_level);
			SetGoldCost(sim_ship.m_ship_id, sim_ship.m_ship_level, m_upgrade_cost_label);
			SetDrawingCost(sim_ship.m_ship_id, sim_ship.m_ship_level, m_upgrade_drawing_cost, m_upgrade_drawing_obj);

			// Labels and sprites are adjusted only for a ship not under construction. A temporary
			// ship gets the no and yes look, a ship at SimDef.SHIP_LEVEL_MAX loses its upgrade
			// button, and any other ship gets info and upgrade.
			if(is_building == false)
			{
				if(sim_ship.m_is_temp)
				{
					SetBuildTemp(sim_ship);
				}
				else
				{
					// レベル最大は艦隊効果を見せるのを切り替える
					if (UserDataManager.Ships[sim_ship.m_user_ship_id].level >= SimDef.SHIP_LEVEL_MAX)
					{
						SetLavelMax(sim_ship);
					}
					else 
					{
						SetUpgrade(sim_ship);
					}
				}
			}
		}
		else
		{
			CancellSelectShip();
		}
	}


	private void SetCommon(int ship_id, int now_level)
	{
		m_param.SetShip(ship_id, now_level);

		m_upgrade_label.text = Localization.Get("SHIP_SET_UI_UPGRADE");

		string info_text = Localization.Get("SHIP_SET_UI_INFORMATION");
		m_info_label.text = info_text;
		m_info_label_03.text = info_text;
	}

	private void SetBuildTemp(SimShip ship)
	{
		m_upgrade_label.gameObject.SetActive(false);
		m_info_label.gameObject.SetActive(false);

		m_upgrade_button.gameObject.SetActive(true);

		// These sprites match OnInfoButton and OnUpgradeButton, which cancel or confirm the build
		// when m_is_temp is set.
		m_info_button.normalSprite		= m_no_sprite;
		m_upgrade_button.normalSprite	= m_yes_sprite;
	}
	
	private void SetUpgrade(SimShip ship)
	{
		m_upgrade_cost_label.gameObject.SetActive(true);
		m_upgrade_label.gameObject.SetActive(true);
		m_info_label.gameObject.SetActive(true);

		m_upgrade_button.gameObject.SetActive(true);

		m_info_button.normalSprite		= m_info_sprite;
		m_upgrade_button.normalSprite	= m_upgrade_sprite;
	}

	private void SetLavelMax(SimShip ship)
	{
		m_upgrade_label.gameObject.SetActive(true);
		m_info_label.gameObject.SetActive(true);

		m_upgrade_button.gameObject.SetActive(false);

		m_info_button.normalSprite		= m_info_sprite;
	}
	
	
	private void SetGoldCost(int ship_id, int now_level, UICustomLabel gold_cost_label)
	{
		// No gold cost is shown at level 0 or at or above the maximum level. Otherwise the cost
		// text is recoloured through ColloringResourceText when there is not enough gold.
		if (now_level == 0 || now_level >= SimDef.SHIP_LEVEL_MAX)
		{
			gold_cost_label.gameObject.SetActive(false);
		}
		else
		{
			//------------------
			// アップグレード
			//------------------
			gold_cost_label.gameObject.SetActive(true);

			string text = SimFunc.ShipUpgradeCostTagText(ship_id, now_level); 
			if (SimFunc.IsHaveEnoughGold(ship_id, now_level) == false)
			{
				SimFunc.ColloringResourceText(ref text);
			}
			gold_cost_label.SetTagText(text);
		}
	}

	private void SetDrawingCost(int ship_id, int now_level, UILabel drawing_cost_label, GameObject drawing_obj)
	{
		if (now_level == 0 || now_level >= SimDef.SHIP_LEVEL_MAX)
		{
			drawing_obj.SetActive(false);
		}
		else
		{

			//------------------
			// アップグレード
			//------------------
			SvShipLevelData upgrade_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
			// The drawing requirement is read from the next level's data, so a level 2 ship shows
			// the drawings needed for level 3. A requirement of zero or below hides the drawing
			// object.
			if(upgrade_data.req_drawings <= 0)
			{
				drawing_obj.SetActive(false);
			}
			else
			{
				drawing_obj.SetActive(true);
				string text = SimFunc.ShipUpgradeDrawingCostText(ship_id, now_level); 
				if (SimFunc.IsHaveEnoughDrawing(ship_id, now_level) == false)
				{
					SimFunc.ColloringResourceText(ref text);
				}
				drawing_cost_label.text = text;
			}
		}
	}

	//------------------------------
	// 艦アイテムの移動
	//------------------------------
	public void MoveShipItemObject(SimShip target_ship)
	{
		// レベルが変わってしまう時はアイテムを再作成
		if (m_ship_level != target_ship.m_ship_level)
		{
			// The rebuild happens only when m_set_01 or m_set_02 is showing, and it resets
			// m_ship_level. Either way, this call returns without moving the panel.
			if (m_set_01.activeSelf || m_set_02.activeSelf)
			{
				SetActiveShipItemObject(target_ship, true);
			}
			return;
		}

		if (target_ship != null)
		{
			Vector3 screen_pos = SimMain.GetSimMain().GetCamera.m_camera.WorldToScreenPoint( target_ship.transform.position);

			UIPanel panel = GetComponent<UIPanel>();
			// Turns the ship's screen position into an offset from the screen centre in panel
			// units. With Screen.width 1920, panel.width 1280 and screen x 1440, move_x is (1440 -
			// 960) / 1.5 = 320.
			float move_x = (screen_pos.x - Screen.width / 2f) / (Screen.width / panel.width);
			float move_y = (screen_pos.y - Screen.height / 2f) / (Screen.height / panel.height);

			Vector3 move_vec = new Vector3(move_x, move_y, 0);

			// The offset is applied to m_parent_root only while it is active.
			if (m_parent_root.activeSelf)
			{
				m_parent_root.transform.localPosition = move_vec;
			}
		}
	}

	//------------------------------
	//------------------------------
	public void CancellSelectShip()
	{
		m_set_01.SetActive(false);
		m_set_02.SetActive(false);
		m_set_03.SetActive(false);
		m_param.gameObject.SetActive(false);
	}

	//------------------------------
	//------------------------------
	private void OnInfoButton(GameObject go)
	{
		// The selected ship decides what the button does: for a temporary ship it cancels the
		// build, otherwise it opens ship info.
		SimShip ship = m_fleet_set.m_selected_sim_ship;
		if(ship.m_is_temp)
		{
			OnClickBuildCancell(ship);
		}
		else
		{
			OnClickInfoButton(ship);
		}
	}

	//------------------------------
	//------------------------------
	private void OnUpgradeButton(GameObject go)
	{
		SimShip ship = m_fleet_set.m_selected_sim_ship;
		// For a temporary ship this confirms the build, otherwise it starts the upgrade flow.
		if(ship.m_is_temp)
		{
			OnClickBuildOK(ship);
		}
		else
		{
			OnClickUpgradeButton(ship);
		}
	}

	//------------------------------
	//------------------------------
	private void OnBuildInfoButton(GameObject go)
	{
		SimShip ship = m_fleet_set.m_selected_sim_ship;
		SetActiveShipInfoWindow(ship);
	}

	//------------------------------
	//------------------------------
	private void OnCancellButton(GameObject go)
	{
		SeManager.PlayCancel();
		SimShip ship = m_fleet_set.m_selected_sim_ship;
		StopBuildUpgrade(ship);
	}

	//------------------------------
	//------------------------------
	private void OnCompleteButton(GameObject go)
	{
		QuickComplete(m_fleet_set.m_selected_sim_ship);
	}


	//------------------------------
	//------------------------------
	private void QuickComplete(SimShip ship)
	{
		// Remaining build time in seconds, from now until the ship's last_build_end_time. For
		// example, 90.7 seconds goes to GetExchangeResult as a float but to Consume as 90 after
		// the int cast.
		TimeSpan datediff  = (TimeUtil.GetDateTime(UserDataManager.Ships[ship.m_user_ship_id].last_build_end_time, true)) - TimeUtil.Now;
		float buildCompleteTime = (float)datediff.TotalSeconds;

		int cost_yen = ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, buildCompleteTime);
		// The first callback sets the mode to NONE unless deny is true. The second gets success
		// and the response. On success it copies the first returned ship's level, build flag,
		// times and objdata into the local UserDataManager entry, then calls ImmediatelyBuild and
		// starts moving all user ships. Position x and z are truncated to int for the request.
		ResourceConsumeManager.Consume(ConsumeType.Time, (int)buildCompleteTime, (bool deny) =>
		{
			if(deny == false)
			{
				m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
			}
		}, false, GameImmediateBuildUserShipRequest.Create(ship.m_user_ship_id, cost_yen, (int)ship.m_ship_pos.x, (int)ship.m_ship_pos.z), (bool success,ServerWebResponse response) =>
		{
			if(success)
			{
				GameImmediateBuildUserShipResponse res = (GameImmediateBuildUserShipResponse)response;
				SvShipAllData sa  = res.ships[0];
				if(sa != null)
				{
					SvShipAllData sm = UserDataManager.Ships[sa.key];
					sm.level			= sa.level;
					sm.is_building		= sa.is_building;
					sm.last_build_start_time	= sa.last_build_start_time;
					sm.last_build_end_time		= sa.last_build_end_time;
					sm.objdata					= sa.objdata;
				}

				m_fleet_set.ImmediatelyBuild(ship);
				StartCoroutine(m_sim_main.m_sim_com.MoveAllUserShip());
			}
		});
	}


	//------------------------------
	// 艦詳細開く(建造中以外)
	//------------------------------
	private void OnClickInfoButton(SimShip ship)
	{
		SetActiveShipInfoWindow(ship);
	}
	
	//------------------------------
	// 艦アップグレード(建造中以外)
	//------------------------------
	private void OnClickUpgradeButton(SimShip ship)
	{
		// The position is confirmed before the upgrade window opens.
		m_fleet_set.ConfirmShipPos();
		OpenShipUpgradeInfoWindow(ship);
	}

	//------------------------------
	// 艦作成キャンセル(仮艦)
	//------------------------------
	private void OnClickBuildCancell(SimShip ship)
	{
		SeManager.PlayCancel();
		m_fleet_set.DestroyTempUserShip();
	}

	//------------------------------
	// 艦作成(仮艦)
	//------------------------------
	private void OnClickBuildOK(SimShip ship)
	{
		bool set_water = ship.IsInsideFleetArea();
		bool not_over  = SimIslandColChecker.Instance.IsOnIsland(ship);
		
		// not_over is true on an island, so the build goes ahead only for a ship inside the fleet
		// area and off land.
		if (set_water && !not_over)
		{
			// A count equal to SimDef.SIM_SHIP_MAX still builds. Only a larger count destroys the
			// temporary ship and shows the full-fleet message.
			if (m_fleet_set.m_ship_list.Count <= SimDef.SIM_SHIP_MAX)
			{
				m_fleet_set.BuildParmanentUserShip();
			}
			else
			{
				// 艦が定数の数を超えた時は作らない、もう置いちゃった時用に艦削除
				m_fleet_set.DestroyTempUserShip();
				FullShipCount();
			}
		}
		else
		{
			CantSetPlace();
		}
	}

	//------------------------------
	// 艦詳細
	//------------------------------
	private void SetActiveShipInfoWindow(SimShip ship)
	{
		m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		// The mode is set to NONE before the window opens. Ids of 0 or below coming back from the
		// info window select nothing.
		Action<long> selected_handler = (long id)=>
		{
			if (0 < id)
				m_fleet_set.SelectShip(id);
		};
		m_sim_main.GetSimUI.m_ship_info_window.OpenWindow(ship.m_user_ship_id, selected_handler);
	}

	//------------------------------
	// 艦Lv upgrade
	//------------------------------
	private void OpenShipUpgradeInfoWindow(SimShip ship)
	{
		// The panel is hidden while the upgrade window is up. Both OK and cancel end in mode NONE,
		// and only OK starts the upgrade.
		this.CancellSelectShip();
		Action OKCallback = () =>
		{
			m_fleet_set.StartUpgradeUserShip(ship);
			m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		};

		Action NGCallback = () =>
		{
			m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		};
		ShipUpgradeInfoWindow.Open(ship.m_user_ship_id, OKCallback, NGCallback);
	}

	//------------------
	//------------------
	private void FullShipCount()
	{
		string text = Localization.Get("DIALOG_CONTEXT_FULL_SHIP_COUNT");
		SingletonBase<UIInstantMessage>.Instance.Add(text);
		m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
	}

	//------------------
	//------------------
	private void CantSetPlace()
	{
		string text = Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT");
		SingletonBase<UIInstantMessage>.Instance.Add(text);
	}

	//------------------
	// 建造中断
	//------------------
	private void StopBuildUpgrade(SimShip ship)
	{
		// The ship is cancelled only when the dialog reply is OK; any other reply leaves it as it
		// is.
		DialogMessage.Open(DIALOG_KIND.BUILD_QUIET, null, (WindowResponse.Reply rep) =>
		{
			if (rep == WindowResponse.Reply.OK)
				m_fleet_set.CancelUserShip(ship);
		});
	}
}
