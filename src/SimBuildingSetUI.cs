/*
 * Shows a popup button menu over a selected landmark building. Load must be called to hook up the
 * click handlers. SetActiveButtonObj with a building shows the menu and picks the normal or
 * upgrading button group from the user's landmark data. It lays out up to three buttons, then
 * hides the building's name tag and icon. Called with null, it hides the menu and restores them.
 * Each handler closes the menu that way first and then acts on m_selected_sim_building, which
 * stays set after closing. MoveButtonObj keeps the menu over the building by mapping its screen
 * position into panel coordinates.
 */
using UnityEngine;

public class SimBuildingSetUI : MonoBehaviour
{
	[SerializeField] private GameObject m_button_obj;
	[SerializeField] private GameObject m_normal_button;
	[SerializeField] private GameObject m_upgrading_button;
	[SerializeField] private GameObject m_info_button1;
	[SerializeField] private GameObject m_upgrade_button;
	[SerializeField] private GameObject m_action_button;
	[SerializeField] private GameObject m_info_button2;
	[SerializeField] private GameObject m_cancel_button;
	[SerializeField] private GameObject m_complete_button;
	[SerializeField] private UILabel m_action_button_text;
	[SerializeField] private UICustomLabel m_upgrade_cost_text;
	[SerializeField] private SetUIParam m_set_ui_param;
	[SerializeField] private UILabel m_upgrade_info_text;
	[SerializeField] private UILabel m_upgrade_cancel_text;
	[SerializeField] private UILabel m_upgrade_comp_text;
	[SerializeField] private UILabel m_info_text;
	[SerializeField] private UILabel m_upgrade_text;
	
	public SimBuilding m_selected_sim_building;
	public SimLandmarkUpgradeInfoWindow m_upgrade_info_window;
	
	private UIPanel m_panel;
	private int m_landmark_id;
	private long m_landmark_user_id;
	private GameObject m_landmarak_model;
	
	public GameObject UpgradeButton {
		get { return m_upgrade_button; }
	}
	
	public GameObject ActionButton {
		get { return m_action_button; }
	}
	
	public GameObject InfoButton1 {
		get { return m_info_button1; }
	}
	
	public GameObject CompleteButton {
		get { return m_complete_button; }
	}
	
	public GameObject InfoButton2 {
		get { return m_info_button2; }
	}
	
	void Awake()
	{
		m_panel = GetComponent<UIPanel>();
		// The menu starts hidden and is shown only through SetActiveButtonObj.
		gameObject.SetActive(false);
		m_upgrade_info_text.text = Localization.Get("LANDMARK_SET_UI_INFORMAITION");
		m_info_text.text = Localization.Get("LANDMARK_SET_UI_INFORMAITION");
		m_upgrade_cancel_text.text = Localization.Get("LANDMARK_SET_UI_CANCEL");
		m_upgrade_comp_text.text = Localization.Get("LANDMARK_SET_UI_COMPLETE");
		m_upgrade_text.text = Localization.Get("LANDMARK_SET_UI_UPGRADE");
	}
	
	/// <summary>
	/// Handlers are added with +=, so each call to Load adds one more set, and a click then runs
	/// each handler once per call made.
	/// </summary>
	public void Load()
	{
		UIEventListener.Get(m_info_button1).onClick += OnInfoButton;
		UIEventListener.Get(m_info_button2).onClick += OnInfoButton;
		UIEventListener.Get(m_upgrade_button).onClick += OnUpgradeButton;
		UIEventListener.Get(m_action_button).onClick += OnActionButton;
		UIEventListener.Get(m_cancel_button).onClick += OnCancelButton;
		UIEventListener.Get(m_complete_button).onClick += OnImmediateButton;
	}
	
	public bool SetActiveButtonObj(SimBuilding sim_building, int id, long user_id)
	{
		if(sim_building != null)
		{
			gameObject.SetActive(true);
			m_selected_sim_building = sim_building;
			m_landmark_id = id;
			m_landmark_user_id = user_id;
			
			var ld_base = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
			var ld_user = UserDataManager.Landmarks[m_landmark_user_id];
			var ld_class = DataTableManager.GetData<ClLandmarkData>(m_landmark_id);
			if(ld_user.is_building == 0)
			{
				m_normal_button.SetActive(true);
				m_upgrading_button.SetActive(false);
				// There are at most three slots: info is always added, and upgrade and action are
				// added only when their conditions hold. num ends as the count used.
				var button_list = new GameObject[3];
				int num = 0;
				button_list[num++] = m_info_button1;
				// The cost read is level[current level], so the entry at the current level's index
				// prices the next level. For example, a landmark at level 2 with 3 entries shows
				// level[2].gold. At level 3 the button is hidden.
				if(ld_base.can_levelup == 1 && ld_user.level < ld_base.level.Length)
				{
					int gold_num = ld_base.level[ld_user.level].gold;
					string gold_str = "<icon=font_gold_icon_20>" + SimFunc.GetResourcesStr(gold_num);
					// When the user has less gold than needed, the price is only recoloured. The
					// upgrade button is still shown.
					if(gold_num > UserDataManager.Param.gold)
					{
						SimFunc.ColloringResourceText(ref gold_str);
					}
					m_upgrade_cost_text.SetTagText(gold_str);
					m_upgrade_button.SetActive(true);
					button_list[num++] = m_upgrade_button;
				}
				else
				{
					m_upgrade_button.SetActive(false);
				}
				if(ld_base.need_button == 1)
				{
					m_action_button.SetActive(true);
					button_list[num++] = m_action_button;
				}
				else
				{
					m_action_button.SetActive(false);
				}
				// Rows are indexed by button count. With one button it sits at x 0, with two at
				// -75 and 75, and with three at -150, 0 and 150. All buttons share y -80.
				float[][] func_num = new float[][]{new float[0], new float[]{0.0f}, new float[]{-75.0f, 75.0f}, new float[]{-150.0f, 0.0f, 150.0f}};
				for(int i = 0; i < num; i++)
				{
					button_list[i].transform.localPosition = new Vector3(func_num[num][i], -80.0f);
				}
				m_action_button_text.text = DataTableManager.GetText(ld_class.button_text);
			}
			else
			{
				m_normal_button.SetActive(false);
				m_upgrading_button.SetActive(true);
			}
			m_set_ui_param.SetLandmark(id, ld_user.level);
			MoveButtonObj(m_selected_sim_building.gameObject);
			
			SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, false);
			SetActiveIcon(false);
		}
		else
		{
			// m_landmark_id still holds the last selected id here, so closing re-shows that
			// landmark's name tag even though the arguments are zero.
			gameObject.SetActive(false);
			SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, true);
			// Icons are only restored if a building was selected before. This guards the first
			// close before any selection.
			if(m_selected_sim_building != null)
			{
				SetActiveIcon(true);
			}
		}
		return true;
	}
	
	/// <summary>
	/// Resource icons of gold, food or gem type are toggled only when SimFunc.UpdateUserResource
	/// for that type returns more than 0. Other resource types leave the icon as it is. Icons with
	/// no resource type are always toggled.
	/// </summary>
	private void SetActiveIcon(bool active)
	{
		SimIcon icon = SimMain.GetSimMain().GetIconManager.GetIcon(m_selected_sim_building.gameObject);
		if(icon != null)
		{
			if(icon.m_resource_icon_type != SIM_RESOURCE_ICON_TYPE.NONE)
			{
				int select_type = 0;
				if(icon.m_resource_icon_type == SIM_RESOURCE_ICON_TYPE.GOLD) { select_type = 1; }
				else if(icon.m_resource_icon_type == SIM_RESOURCE_ICON_TYPE.FOOD) { select_type = 2; }
				else if(icon.m_resource_icon_type == SIM_RESOURCE_ICON_TYPE.GEM) { select_type = 3; }
				if(select_type > 0)
				{
					int get_value = SimFunc.UpdateUserResource(select_type);
					if(get_value > 0)
					{
						icon.gameObject.SetActive(active);
					}
				}
			}
			else
			{
				icon.gameObject.SetActive(active);
			}
		}
	}
	
	public void ExecButtonObj()
	{
		if(m_selected_sim_building != null)
		{
			MoveButtonObj(m_selected_sim_building.gameObject);
		}
	}
	
	public void MoveButtonObj(GameObject target_obj)
	{
		Vector3 pos = Camera.main.WorldToScreenPoint(target_obj.transform.position);
		// The position is the offset from the screen centre, scaled by panel size over screen
		// size. For example, on a 1920-wide screen with a 960-wide panel, pos.x 1440 gives (1440 -
		// 960) / 2 = 240.
		float pos_x = (pos.x - (float)Screen.width / 2.0f) / ((float)Screen.width / m_panel.width);
		float pos_y = (pos.y - (float)Screen.height / 2.0f) / ((float)Screen.height / m_panel.height);
		Vector3 new_pos = new Vector3(pos_x, pos_y, 0.0f);
		m_button_obj.transform.localPosition = new_pos;
	}
	
	public bool IsActive()
	{ 
		return gameObject.activeSelf;
	}
	
	private void OnInfoButton(GameObject obj)
	{
		SetActiveButtonObj(null, 0, 0);
		m_selected_sim_building.Cancel();
		SimLandmarkInfoWindow.Open(m_landmark_user_id, m_selected_sim_building.gameObject, null);
	}
	
	private void OnUpgradeButton(GameObject obj)
	{
		SetActiveButtonObj(null, 0, 0);
		m_selected_sim_building.Cancel();
		var ld_base = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
		var ld_user = UserDataManager.Landmarks[m_landmark_user_id];
		if(ld_user.level > ld_base.level.Length)
		{
			// 最大レベル
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_SET_UI_CANT_UPGRADE"));
		}
		else
		{
			// This runs when the upgrade window closes. Only a kYes reply spends level[current
			// level].gold and sends the upgrade request. The building starts upgrading only when
			// the request succeeds.
			System.Action<WindowResponse.Reply> onClose = (WindowResponse.Reply rep) => {
				if(rep == WindowResponse.Reply.kYes)
				{
					ResourceConsumeManager.Consume(
						ConsumeType.Gold,
						ld_base.level[ld_user.level].gold,
						null,
						true,
						GameUpgradeUserLandmarkRequest.Create(m_landmark_user_id),
						(bool success, ServerWebResponse res) => {
							if(success)
							{
								m_selected_sim_building.StartUpgrade();
							}
							else
							{
								return;
							}
					},
						null);
				}
			};
			// The preview model is the one for the next level, level + 1.
			var ld_level = DataTableManager.GetLevelData<ClLandmarkLevelData>(ld_user.landmark_id, ld_user.level + 1);
			string model_path = SimBuildingManager.CreateModelPath(ld_level.model_name);
			m_upgrade_info_window = SimLandmarkUpgradeInfoWindow.Open(m_landmark_user_id, model_path, onClose);
		}
	}
	
	private void OnActionButton(GameObject obj)
	{
		SeManager.PlaySelect();
		m_selected_sim_building.Cancel();
		SetActiveButtonObj(null, 0, 0);
		// The action button hands off to the building's own icon tap behaviour after the menu
		// closes.
		m_selected_sim_building.OnIconTapEvent();
	}
	
	private void OnCancelButton(GameObject obj)
	{
		SeManager.PlayCancel();
		m_selected_sim_building.Cancel();
		SetActiveButtonObj(null, 0, 0);
		// The cancel button sits in the upgrading group and cancels the in-progress upgrade.
		m_selected_sim_building.CancelUpgrade();
	}
	
	private void OnImmediateButton(GameObject obj)
	{
		m_selected_sim_building.Cancel();
		SetActiveButtonObj(null, 0, 0);
		// The complete button, also in the upgrading group, finishes the build at once.
		m_selected_sim_building.BuildImmediate();
	}
}
