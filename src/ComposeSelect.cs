/*
 * Drives the hero selection screen for training and evolution. The player picks a base hero, then
 * material heroes or items, and the exec button sends a combine or evolve request after a chain of
 * confirmation dialogs. A mode field (Base, Material, HeroInfo) decides how clicks from the hero
 * list, base window and material list are handled, and SetMode pushes that mode and the matching
 * click handlers to all three panels. Every change to the material selection rebuilds the consume
 * id and data lists, which feed the cost label, the button state and the request. The static
 * composing flag blocks input from the request until the result view's finish callback clears it,
 * and Update turns the end of the open and close animations into OnOpened and OnClosed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SelectMode = ComposeSelectMode;
using System;
using System.Linq;

//合成選択

public class ComposeSelect : MonoBehaviour, Compose.IComposeComponent
{
	//定数
	private const string OPEN_ANIMATION = "ComposeSelectEnter";
	private const string CLOSE_ANIMATION = "ComposeSelectExit";
	/// <summary>
	/// Material heroes at or above this rarity make the exec button show a rare-hero confirmation
	/// dialog.
	/// </summary>
	private const int WARNING_RARITY = 3;
	/// <summary>
	/// A crew member's rarity must be strictly greater than this to switch the crew warning to its
	/// rare-crew text.
	/// </summary>
	private const int WARNING_CREW_RARITY = 4;
	/// <summary>
	/// Template for the cost label; SetCostLabel fills {0} with the string from
	/// SimFunc.GetResourcesStr.
	/// </summary>
	private string m_def_button_str = "<icon=font_food_icon_24> {0}";

	//inspecter
	[SerializeField]
	private Animation m_animation = null;
	[SerializeField]
	public ComposeHeroList m_hero_list = null;
	[SerializeField]
	public ComposeBaseHero m_base_hero_window = null;
	[SerializeField]
	public ComposeMaterial m_material_list = null;
	[SerializeField]
	public ComposeResult m_result = null;
	[SerializeField]
	public UIEventListener m_upgrade_listener = null;
	[SerializeField]
	public UIButton m_upgrade_button = null;
	[SerializeField]
	private UILabel m_upgrade_label = null;
	[SerializeField]
	private UICustomLabel m_upgrade_cost = null;

	//内部変数
	private bool m_is_opening = false;
	private bool m_is_closing = false;
	private SelectMode m_mode = SelectMode.Base;
	/// <summary>
	/// Previous mode, saved by every SetMode call; Close uses it to leave the hero info view.
	/// </summary>
	private SelectMode m_mode_back = SelectMode.Base;
	private ComposeSelectType m_type = ComposeSelectType.Training;
	private ComposeMain m_main = null;
	private SvUserHeroData m_base_hero = null;
	/// <summary>
	/// The consume lists are rebuilt from scratch on each OnConsumeHerosSelected call, and each ids
	/// list stays index-aligned with its data list. ExecCompose reads them to build the request.
	/// </summary>
	private List<long> m_consume_hero_ids = null;
	private List<int> m_consume_item_ids = null;
	private List<SvUserHeroData> m_consume_hero_datas = null;
	private List<SvItemTrainingData> m_consume_item_datas = null;
	private HeroInfoContent m_hero_info = null;
	/// <summary>
	/// Food cost of the pending action, set by SetExecButton_Training or SetExecButton_Evolution
	/// and passed to ResourceConsumeManager.Consume.
	/// </summary>
	private int m_consume_resource = 0;
	/// <summary>
	/// Static, so IsComposing can report it without an instance. It is set in ExecCompose and
	/// cleared when food consumption fails or the result view finishes.
	/// </summary>
	private static bool m_is_composing = false;	//合成中
	/// <summary>
	/// Holds the upgrade button's enabled state while the hero info panel forces it off; Close
	/// restores it.
	/// </summary>
	private bool m_hero_info_button_backup = false;

	/// <summary>
	/// Invoked after a base hero is picked in Base mode.
	/// </summary>
	public System.Action m_base_selected_callback = null;

	private void Awake()
	{
		(m_result as MonoBehaviour).gameObject.SetActive(false);
		// Hides the result view and wires the exec button before any other setup runs.
		m_upgrade_listener.onClick = OnClickExecButton;
	}

	private void Update()
	{
		// Polls each frame. Once the flagged animation stops playing, the flag is cleared before
		// the callback runs, so the callback fires once.
		if (m_is_opening && ! m_animation.IsPlaying(OPEN_ANIMATION))
		{
			m_is_opening = false;
			OnOpened();
		}

		if (m_is_closing && ! m_animation.IsPlaying(CLOSE_ANIMATION))
		{
			m_is_closing = false;
			OnClosed();
		}
	}


	/// <summary>
	/// Click handler given to the hero list through SetMode, and its behaviour depends on the
	/// current mode. Unless input is blocked by composing or closing, it refreshes the list at the
	/// end.
	/// </summary>
	private void HeroListIconClicked(Compose.ComposeIconBase icon)
	{
		if (m_is_composing || m_is_closing)
		{
			return;
		}

		switch (m_mode)
		{
			case SelectMode.Base:
			{
				// In Base mode, a hero icon with an icon set becomes the base. The window shows
				// it, the material rules are set from it, and the screen moves to Material mode.
				if (icon.GetType() == typeof(Compose.ComposeHeroIcon))
				{
					Compose.ComposeHeroIcon hero_icon = (Compose.ComposeHeroIcon)icon;
					if (hero_icon.icon == null)
					{
						break;
					}
					m_base_hero_window.SetHero(hero_icon, OpenHeroInfo, false);
					OnBaseHeroSelected(hero_icon.UserData);
					SetMode(SelectMode.Material);
					SeManager.PlaySelect();

					if (m_base_selected_callback != null)
					{
						m_base_selected_callback();
					}
				}
				break;
			}
			case SelectMode.Material:
			{
				if (icon.GetType() == typeof(Compose.ComposeHeroIcon))
				{
					Compose.ComposeHeroIcon hero_icon = (Compose.ComposeHeroIcon)icon;
					if (hero_icon.icon == null)
					{
						break;
					}

					// A Single marker with count 1 marks the current base hero. Clicking it drops
					// the base and returns to Base mode.
					if (hero_icon.SelectMode == HeroIcon.Marker.Single && hero_icon.SelectedNum == 1)
					{
						m_base_hero = null;
						m_base_hero_window.Reset();
						SetMode(SelectMode.Base);
						SeManager.PlayCancel();
						break;
					}
					else if (hero_icon.SelectMode == HeroIcon.Marker.Multi && hero_icon.SelectedNum != 0)
					{
						// A Multi-marked hero that is already selected is deselected. It is
						// removed from the material list, the hero list again allows more
						// materials, and costs are recomputed.
						m_hero_list.SetNoMoreMaterial(false);
						m_material_list.RemoveFromOrg(icon);
						OnConsumeHerosSelected(m_material_list.GetMaterialList());
						SeManager.PlayCancel();
						break;
					}
				}
				// Anything else is added while the list is below the required count, and reaching
				// the count tells the hero list to take no more. Example: training requires 5, so
				// the fifth pick sets the no-more flag and a sixth click adds nothing.
				if (m_material_list.GetMaterialList().Count < GetRequestNum())
				{
					m_material_list.AddMaterial(icon);
					if (m_material_list.GetMaterialList().Count == GetRequestNum())
					{
						m_hero_list.SetNoMoreMaterial(true);
					}
					OnConsumeHerosSelected(m_material_list.GetMaterialList());
					SeManager.PlaySelect();
				}
				break;
			}
			case SelectMode.HeroInfo:
			{
				// In HeroInfo mode, a click switches the open info panel to another hero or opens
				// an item window. Nothing happens if the panel is gone or the same hero is
				// clicked.
				if (m_hero_info == null)
				{
					break;
				}

				if (icon.GetType() == typeof(Compose.ComposeHeroIcon))
				{
					var hero_icon = (Compose.ComposeHeroIcon)icon;
					if (m_hero_info.SelectedUserHeroID == hero_icon.UserData.user_hero_id)
					{
						break;
					}

					m_hero_info.Reset(hero_icon.UserData.user_hero_id);
				}
				else if (icon.GetType() == typeof(Compose.ComposeItemIcon))
				{
					var item_icon = (Compose.ComposeItemIcon)icon;
					ComposeItemWindow.Open(item_icon.SvData.category, item_icon.SvData.id, null);
				}
				break;
			}
			default:
			{
				break;
			}
		}

		m_hero_list.Refresh();
	}

	/// <summary>
	/// Info handler passed to the hero list and base window. For a hero it creates an info panel
	/// under the base window, wires the arrow, lock and sell callbacks, and disables the upgrade
	/// button after saving its state. A non-hero icon is cast to an item icon and opens the item
	/// window.
	/// </summary>
	private void OpenHeroInfo(Compose.ComposeIconBase icon)
	{
		if (m_is_composing || m_is_closing)
		{
			return;
		}

		// Blocked while the training tutorial runs.
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training))
		{
			return;
		}

		if (icon.GetType() == typeof(Compose.ComposeHeroIcon))
		{
			SetMode(SelectMode.HeroInfo);

			Compose.ComposeHeroIcon hero_icon = (Compose.ComposeHeroIcon)icon;
			m_hero_info = HeroInfoContent.Create(m_base_hero_window.transform);

			m_hero_info.Setup(hero_icon.UserData.user_hero_id, true, false, false, null);

			m_hero_info.SetArrowButton(OnClickHeroInfoArrow);
			m_hero_info.mLockButtonDelegate = OnLockButton;
			m_hero_info.mSellCompleteDelegate = OnSellButton;
			m_hero_info.mCanCellDelegate= CanSellCallback;

			m_hero_info.SetDepth(m_hero_info.gameObject, 50);

			m_hero_info_button_backup = m_upgrade_button.isEnabled;
			m_upgrade_button.isEnabled = false;
		}
		else    //アイテム
		{
			Compose.ComposeItemIcon item_icon = (Compose.ComposeItemIcon)icon;
			ComposeItemWindow.Open(item_icon.SvData.category, item_icon.SvData.id, null);
		}
	}

	/// <summary>
	/// Finds the hero shown in the info panel in the hero list order, then steps one icon and
	/// wraps. With 4 icons, index 3 going right becomes 0 and index 0 going left becomes 3. If the
	/// hero is not found the loop ends at Length, so right gives 0 and left gives Length-1.
	/// </summary>
	private void OnClickHeroInfoArrow(bool right)
	{
		int current_index = 0;
		Compose.ComposeHeroIcon[] hero_icons = m_hero_list.GetHeroIcons();
		for (current_index = 0; current_index < hero_icons.Length; current_index++)
		{
			if (hero_icons[current_index].UserData.user_hero_id == m_hero_info.SelectedUserHeroID)
			{
				break;
			}
		}

		if (right)
		{
			current_index++;
			if (current_index >= hero_icons.Length)
			{
				current_index = 0;
			}
		}
		else
		{
			current_index--;
			if (current_index < 0)
			{
				current_index = hero_icons.Length-1;
			}
		}

		m_hero_info.Reset(hero_icons[current_index].UserData.user_hero_id);
	}

	/// <summary>
	/// Lock callback from the info panel. A hero that is now locked is removed from the material
	/// selection, costs are recomputed, and the saved button state is captured again.
	/// </summary>
	private void OnLockButton(long user_hero_id)
	{
		foreach (Compose.ComposeHeroIcon icon in m_hero_list.GetHeroIcons())
		{
			if (icon.UserData.user_hero_id == user_hero_id && UserDataManager.Heroes[user_hero_id].is_locked == 1)
			{
				m_material_list.RemoveFromOrg(icon);
				OnConsumeHerosSelected(m_material_list.GetMaterialList());

				m_hero_info_button_backup = m_upgrade_button.isEnabled;

			}
		}
		m_hero_list.Refresh();
	}

	/// <summary>
	/// After a sale, the materials are cleared, the list and base are rebuilt, the info panel is
	/// destroyed and the screen returns to Base mode.
	/// </summary>
	private void OnSellButton()
	{
		RefreshList();
		RefreshBase();
		m_base_hero_window.Reset();
		Destroy(m_hero_info.gameObject);
		SetMode(SelectMode.Base);
	}

	/// <summary>
	/// Refuses a sale, with a message, when the hero shown in the info panel is selected in the
	/// list (SelectedNum not 0).
	/// </summary>
	private bool CanSellCallback()
	{
		Compose.ComposeHeroIcon[] icons = m_hero_list.GetHeroIcons();
		for (int i = 0; i < icons.Length; i++)
		{
			if (icons[i].UserData.user_hero_id == m_hero_info.SelectedUserHeroID)
			{
				if (icons[i].SelectedNum != 0)
				{
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_COMPOSE_SELECTED"));
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Clicking the base hero in Material mode clears the base window and returns to Base mode;
	/// other modes ignore the click.
	/// </summary>
	private void HeroBaseIconClicked()
	{
		if (m_is_composing || m_is_closing)
		{
			return;
		}

		if (m_mode == SelectMode.Material)
		{
			SeManager.PlayCancel();
			m_base_hero_window.Reset();
			SetMode(SelectMode.Base);
		}
	}

	/// <summary>
	/// Called by the material list after it changes. It recomputes costs from the list and lifts
	/// the no-more-materials flag.
	/// </summary>
	private void HeroMaterialIconClicked()
	{
		if (m_is_composing || m_is_closing)
		{
			return;
		}

		SeManager.PlayCancel();
		OnConsumeHerosSelected(m_material_list.GetMaterialList());
		m_hero_list.SetNoMoreMaterial(false);
		m_hero_list.Refresh();
	}

	private void OnOpened()
	{
		SetMode(SelectMode.Base);
		// The evolution tutorial is requested only when the evolve screen finishes opening.
		if (m_type == ComposeSelectType.Evolve)
		{
			TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Evolution);
		}
	}

	private void OnClosed()
	{
		m_material_list.Clear();
	}

	/// <summary>
	/// Plays the open animation at time 0 and speed 0, which holds it on its first frame until
	/// OpenAnimation starts it at normal speed.
	/// </summary>
	public void OnBeginScene(Compose.IComposeSequenceManager sequencer)
	{
		m_animation[OPEN_ANIMATION].time = 0.0f;
		m_animation[OPEN_ANIMATION].speed = 0.0f;
		m_animation.Play(OPEN_ANIMATION);
	}

	/// <summary>
	/// Resets the selection for the given type, builds the hero list, sets the button text and a
	/// zero cost, then starts the open animation through a coroutine.
	/// </summary>
	public void Open(ComposeSelectType type, ComposeMain main)
	{
		m_main = main;
		m_type = type;
		m_base_hero = null;
		m_base_hero_window.SetTitle(m_type);
		m_base_hero_window.Reset();
		m_hero_list.CreateList(m_type, OpenHeroInfo, false);
		m_material_list.SetTitle(m_type);

		if (type == ComposeSelectType.Evolve)
		{
			m_upgrade_label.text = Localization.Get("COMPOSE_EVOLUTION");
		}
		else if (type == ComposeSelectType.Training)
		{
			m_upgrade_label.text = Localization.Get("COMPOSE_LEVELUP");
		}
		SetCostLabel(0);
		m_upgrade_button.isEnabled = false;
		m_consume_resource = 0;

		StartCoroutine(OpenAnimation());
	}

	/// <summary>
	/// Waits two frames before playing, then sets the opening flag that Update watches.
	/// </summary>
	private IEnumerator OpenAnimation()
	{
		yield return null;
		yield return null;

		m_animation[OPEN_ANIMATION].time = 0.0f;
		m_animation[OPEN_ANIMATION].speed = 1.0f;
		m_animation.Play(OPEN_ANIMATION);
		m_is_opening = true;
		m_is_closing = false;
	}

	/// <summary>
	/// Returns true only when the close animation was started. In HeroInfo mode it returns false
	/// and closes the info panel instead; after the favorite request completes, the panel is
	/// destroyed, the previous mode comes back and the upgrade button state is restored.
	/// </summary>
	public bool Close()
	{
		if (m_is_composing || m_is_closing)
		{
			return false;
		}

		if (m_mode == SelectMode.HeroInfo)
		{
			m_hero_info.FavoriteHerorequest(() =>
			                                {	
				Destroy(m_hero_info.gameObject);
				SetMode(m_mode_back);
				m_upgrade_button.isEnabled = m_hero_info_button_backup;
			});
			return false;
		}

		m_hero_list.Close();
		m_material_list.Reset();
		m_is_opening = false;
		m_is_closing = true;

		m_animation[CLOSE_ANIMATION].time = 0.0f;
		m_animation[CLOSE_ANIMATION].speed = 1.0f;
		m_animation.Play(CLOSE_ANIMATION);
		return true;
	}

	/// <summary>
	/// Gives the three panels the same mode and their click handlers, then recomputes the consume
	/// lists and button state.
	/// </summary>
	public void SetMode(SelectMode mode)
	{
		m_mode_back = m_mode;
		m_mode = mode;
		m_material_list.SetMode(m_type, m_mode, HeroMaterialIconClicked);
		m_hero_list.SetMode(m_type, m_mode, HeroListIconClicked);
		m_base_hero_window.SetMode(m_type, m_mode, HeroBaseIconClicked);
		OnConsumeHerosSelected(m_material_list.GetMaterialList());
	}

	/// <summary>
	/// For evolution, filters the hero list by the base's rarity and sets the cost from the rarity
	/// table. Training passes rarity 0 to the material list.
	/// </summary>
	private void OnBaseHeroSelected(SvUserHeroData dat)
	{
		m_base_hero = dat;
		if (m_type == ComposeSelectType.Evolve)
		{
			m_hero_list.FillterEvolve(m_base_hero.rarity);
			m_material_list.SetRarity(m_base_hero.rarity);
			SetExecButton_Evolution();
		}
		else
		{
			m_material_list.SetRarity(0);
		}
	}

	/// <summary>
	/// Required material count: 0 with no base, the rarity table's evolve_req_num for evolution,
	/// and 5 for training.
	/// </summary>
	private int GetRequestNum()
	{
		if (m_base_hero == null)
		{
			return 0;
		}

		if (m_type == ComposeSelectType.Evolve)
		{
			SvHeroRarityData rarityData = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
			return rarityData.evolve_req_num;
		}
		return 5;
	}

	/// <summary>
	/// Sorts materials by exact type: a HeroIcon goes to the hero lists, and anything else is cast
	/// to ItemIcon and looked up as training data. Training then updates cost and preview.
	/// Evolution enables the button only on an exact count match; with evolve_req_num 2, one hero
	/// plus one item enables it.
	/// </summary>
	private void OnConsumeHerosSelected(List<IconBase> materials)
	{
		m_consume_hero_ids = new List<long>();
		m_consume_item_ids = new List<int>();
		m_consume_hero_datas = new List<SvUserHeroData>();
		m_consume_item_datas = new List<SvItemTrainingData>();

		for (int i = 0; i < materials.Count; i++)
		{
			if (materials[i].GetType() == typeof(HeroIcon))
			{
				HeroIcon hero_icon = (HeroIcon)materials[i];
				m_consume_hero_ids.Add(hero_icon.UserData.user_hero_id);
				m_consume_hero_datas.Add(hero_icon.UserData);
			}
			else
			{
				ItemIcon item_icon = (ItemIcon)materials[i];
				SvItemTrainingData dat = BaseDataManager.GetItemTraningData(item_icon.SvData.category, item_icon.SvData.id);
				m_consume_item_ids.Add(dat.item_id);
				m_consume_item_datas.Add(dat);
			}
		}

		if (m_type == ComposeSelectType.Training)
		{
			SetExecButton_Training(m_consume_hero_datas.ToArray(), m_consume_item_datas.ToArray());
		}
		else if (m_type == ComposeSelectType.Evolve)
		{
			if (materials.Count == 0)
			{
				m_upgrade_button.isEnabled = false;
			}
			else
			{
				bool selectionEnabled = (GetRequestNum() == (m_consume_hero_ids.Count + m_consume_item_ids.Count));
				m_upgrade_button.isEnabled = selectionEnabled;
				m_base_hero_window.SetEvolve(selectionEnabled, 
				                             Compose.ComposeUtil.GetTrainingCrewAdd(m_base_hero, m_consume_hero_datas.ToArray(), m_consume_item_datas.ToArray() ) );
			}
		}
	}

	private void SetExecButton_Evolution()
	{
		SvHeroRarityData rarityData = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
		m_consume_resource = rarityData.evolve_req_resource;
		SetCostLabel(m_consume_resource);
	}

	private void SetExecButton_Training(SvUserHeroData[] heros, SvItemTrainingData[] items)
	{
		// With at least one material, the cost, exp and crew preview come from ComposeUtil and the
		// button is enabled. With none, everything is zeroed and the button is disabled.
		if (0 < heros.Length + items.Length)
		{
			m_consume_resource = Compose.ComposeUtil.GetTrainingTotalCost(m_base_hero, heros, items);
			m_base_hero_window.SetAdditiveExp(Compose.ComposeUtil.GetTrainingTotalExp(heros, items), 
			                                  Compose.ComposeUtil.GetTrainingCrewAdd(m_base_hero, heros, items) );
			SetCostLabel(m_consume_resource);
			m_upgrade_button.isEnabled = true;
		}
		else
		{
			m_base_hero_window.SetAdditiveExp(0, 0);
			SetCostLabel(0);
			m_upgrade_button.isEnabled = false;
		}
	}

	private void SetCostLabel(int total_cost)
	{
		string total_cost_str = SimFunc.GetResourcesStr(total_cost);

		string total_cost_icon = string.Format(m_def_button_str, total_cost_str);
		m_upgrade_cost.SetTagText(total_cost_icon);
	}
	
	/// <summary>
	/// Opens a Yes/No dialog if any material hero has rarity at or above WARNING_RARITY, otherwise
	/// accepts at once; the reply reaches callback either way.
	/// </summary>
	private void WarningRareHero(Action<WindowResponse.Reply> callback)
	{
		bool hasRareHero = false;
		foreach (IconBase material in m_material_list.GetMaterialList())
		{
			if (material.GetType() == typeof(HeroIcon))
			{
				var heroIcon = (HeroIcon)material;
				if (heroIcon.UserData.rarity >= WARNING_RARITY)
				{
					hasRareHero = true;
				}
			}
		}	

		if (hasRareHero)
		{
			var dialogData = new UIDialogData(
			                                  m_type == ComposeSelectType.Evolve ? Localization.Get("EVOLVE_WARNING_TITLE") : Localization.Get("COMPOSE_WARNING_TITLE"),
			                                  Localization.Get("COMPOSE_WARNING_RARE_HERO"),
			                                  DialogBase.Type.YesNo,
			                                  Localization.Get("DIALOG_BUTTON_YES"),
			                                  Localization.Get("DIALOG_BUTTON_NO"));
			DialogMessage.Open(dialogData, null, callback);
		}
		else
		{
			callback(WindowResponse.Reply.Accept);
		}
	}

	/// <summary>
	/// Looks for material heroes that have crew. The scan stops at the first crew member above
	/// WARNING_CREW_RARITY, which switches the dialog text. Without crewed heroes it accepts at
	/// once.
	/// </summary>
	private void WarningCrew(Action<WindowResponse.Reply> callback)
	{
		bool hasCrewedHero = false;
		bool hasRareCrewHero = false;
		foreach (IconBase material in m_material_list.GetMaterialList())
		{
			if (material.GetType() == typeof(HeroIcon))
			{
				var heroIcon = (HeroIcon)material;
				if (HeroUtil.GetCrewNum(heroIcon.UserData.user_hero_id) > 0)
				{
					hasCrewedHero = true;
					SvSoldierTeamObj soldiers = UserDataManager.Soldiers[heroIcon.UserData.user_hero_id];
					foreach (SvUserCrewData crewData in soldiers.crew_list)
					{
						if (crewData.rarity > WARNING_CREW_RARITY)
						{
							hasRareCrewHero = true;
							break;
						}
					}
					if (hasRareCrewHero)
						break;
				}
			}
		}

		if (hasCrewedHero)
		{
			UIDialogData dialogData = new UIDialogData(
			                                           m_type == ComposeSelectType.Evolve ? Localization.Get("EVOLVE_WARNING_TITLE") : Localization.Get("COMPOSE_WARNING_TITLE"),
			                                           hasRareCrewHero ? Localization.Get("COMPOSE_WARNING_MATERIAL_HERO_HAS_RARE_CREW") : Localization.Get("COMPOSE_WARNING_MATERIAL_HERO_HAS_CREW"),
			                                           DialogBase.Type.YesNo,
			                                           Localization.Get("DIALOG_BUTTON_YES"),
			                                           Localization.Get("DIALOG_BUTTON_NO"));
			DialogMessage.Open(dialogData, null, callback);
		}
		else
		{
			callback(WindowResponse.Reply.Accept);
		}
	}

	/// <summary>
	/// Evolution always asks for confirmation; training accepts at once.
	/// </summary>
	private void WarningEvolution(Action<WindowResponse.Reply> callback)
	{
		if (m_type == ComposeSelectType.Evolve)
		{
			UIDialogData dialogData = new UIDialogData(
			                                           m_type == ComposeSelectType.Evolve ? Localization.Get("EVOLVE_WARNING_TITLE") : Localization.Get("COMPOSE_WARNING_TITLE"),
			                                           Localization.Get("COMPOSE_WARNING_AFTER_EVOLUTION"),
			                                           DialogBase.Type.YesNo,
			                                           Localization.Get("DIALOG_BUTTON_YES"),
			                                           Localization.Get("DIALOG_BUTTON_NO"));
			DialogMessage.Open(dialogData, null, callback);
		}
		else
		{
			callback(WindowResponse.Reply.Accept);
		}
	}

	/// <summary>
	/// Chains the confirmations in the order evolution, rare hero, crew. A No at any step ends the
	/// chain, and ExecCompose runs only after all three accept.
	/// </summary>
	private void OnClickExecButton(GameObject go)
	{
		if (m_is_closing)
		{
			return;
		}

		SeManager.PlaySelect();

		WarningEvolution((rep1) => {
			if (rep1 == WindowResponse.Reply.Accept)
			{
				WarningRareHero((rep2) => {
					if (rep2 == WindowResponse.Reply.Accept)
					{
						WarningCrew((rep3) => {
							if (rep3 == WindowResponse.Reply.Accept)
							{
								ExecCompose();
							}
						});
					}
				});
			}
		});
	}

	/// <summary>
	/// Does nothing with no materials. Otherwise it sets the composing flag before the consume
	/// call, so input stays blocked during the request.
	/// </summary>
	private void ExecCompose()
	{
		if (m_is_closing)
		{
			return;
		}

		if (m_consume_hero_ids.Count + m_consume_item_ids.Count == 0)
		{
			return;
		}

		m_is_composing = true;
		switch (m_type)
		{
		case ComposeSelectType.Training:
		{
			// Training items are split by item_category into the two id arrays the combine request
			// takes; items in other categories are left out.
			List<int> backup_item_ids = new List<int>();
			List<int> backup_rare_item_ids = new List<int>();
			foreach(SvItemTrainingData data in m_consume_item_datas)
			{
				if ( data.item_category == 100)
				{
					backup_item_ids.Add(data.item_id);
				}
				else if ( data.item_category == 300)
				{
					backup_rare_item_ids.Add(data.item_id);
				}
			}
			
			// Consumes food and sends the request together. On success the cost and buttons are
			// cleared; on failure the composing flag is dropped. The request also carries a 1/0
			// training-tutorial flag and a campaign id, and the reply goes to
			// OnConnectionResponce_Combine.
			ResourceConsumeManager.Consume(ConsumeType.Food, m_consume_resource, (success) => 
			                               {
				if (success)
				{
					SetCostLabel(0);
					m_upgrade_button.isEnabled = false;
					m_base_hero_window.SetButtonEnable(false, null);
				}
				else
				{
					m_is_composing = false;
				}
			},
			true,
			GameCombineRequest.Create(m_base_hero.user_hero_id, 
			                          m_consume_hero_ids.ToArray(), 
			                          backup_item_ids.ToArray(), 
			                          backup_rare_item_ids.ToArray(),
			                          TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training)? 1: 0,
			                          CampaignUtil.GetCampaignID( CampaignTypeDef.COMBINE_BIG_SUCCESS_RATE ) ), 
			                          OnConnectionResponce_Combine);
			break;
		}
		case ComposeSelectType.Evolve:
		{
			// Same flow for evolution, except every item id is sent without a split.
			ResourceConsumeManager.Consume(ConsumeType.Food, m_consume_resource, (success) => 
			                               {
				if (success)
				{
					SetCostLabel(0);
					m_upgrade_button.isEnabled = false;
					m_base_hero_window.SetButtonEnable(false, null);
				}
				else
				{
					m_is_composing = false;
				}
			},
			true,
			GameEvolveRequest.Create(m_base_hero.user_hero_id, m_consume_hero_ids.ToArray(), m_consume_item_ids.ToArray()), 
			                          OnConnectionResponce_Evolve);
			break;
		}
		default:
		{
			break;
		}
		}
	}

	/// <summary>
	/// On success, the first returned hero becomes the updated data, the top bar close button is
	/// disabled, and the result view's callbacks are armed. When the icons arrive, the level-up
	/// plays, then consumed heroes are deleted and the base is rebuilt. At effect start the
	/// materials are cleared, the result button skips the level-up, and the finish callback
	/// re-enables closing.
	/// </summary>
	private void OnConnectionResponce_Combine(bool success, ServerWebResponse responce)
	{
		bool isGreatSuccess = false;
		if (success)
		{
			GameCombineResponse dat = (GameCombineResponse)responce;
			isGreatSuccess = dat.is_great_success == 1;
			SvUserHeroData after = dat.hero[0];
			m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
			UserDataManager.UpdateHero(after, after.user_ship_id);
			
			m_result.m_icon_moved_callback = () => 
			{
				m_base_hero_window.LevelUp(m_base_hero.level, after.level, after.exp, () => 
				                           {
					foreach (long user_hero_id in m_consume_hero_ids)
					{
						UserDataManager.DeleteHero(user_hero_id);
					}
					m_base_hero = after;
					RefreshBase();
					m_result.FlashBasePlate();
				});
			};
			
			m_result.m_effect_start_callback = delegate ()
			{
				RefreshList();
			};
			
			m_result.m_button_callback = delegate ()
			{
				m_base_hero_window.LevelUpSkip(after.level);
			};
			
			// Runs once: it re-enables closing, picks the next mode, clears the composing flag and
			// sets the finish callback to null so it does not run again.
			m_result.m_finish_callback += delegate ()
			{
				m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = true;
				RefreshMode();
				m_result.m_finish_callback = null;
				m_is_composing = false;
			};
			
			// Gains are after minus before, e.g. level 10 to 14 shows 4. This works because
			// m_base_hero is replaced only inside the level-up callback.
			m_result.SetDisplayWidgets(m_base_hero.hero_id, 
			                           isGreatSuccess ? ComposeResult.Type.GreatTraining : ComposeResult.Type.Training, 
			                           after.level - m_base_hero.level, 
			                           after.slot_num - m_base_hero.slot_num, 
			                           0, 
			                           0);
			m_result.SetMaterialIcons(m_material_list.GetMaterialList(), m_base_hero_window.GetIconPos());
			(m_result as MonoBehaviour).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sets up the same callbacks as the combine result, but the hero is updated and consumed
	/// heroes deleted when the icons arrive, with no level-up animation. The finish callback clears
	/// the base and returns to Base mode.
	/// </summary>
	private void OnConnectionResponce_Evolve(bool success, ServerWebResponse responce)
	{
		if (success)
		{
			GameEvolveResponse dat = (GameEvolveResponse)responce;
			SvUserHeroData after = dat.hero;
			m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
			m_result.m_effect_start_callback = delegate ()
			{
				RefreshList();
			};
			
			m_result.m_icon_moved_callback = () =>
			{
				foreach (long user_hero_id in m_consume_hero_ids)
				{
					UserDataManager.DeleteHero(user_hero_id);
				}
				UserDataManager.UpdateHero(after, after.user_ship_id);
				m_base_hero = after;
				RefreshBase();
				m_result.FlashBasePlate();
			};
			
			m_result.m_button_callback = delegate ()
			{
			};
			
			m_result.m_finish_callback += delegate ()
			{
				m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = true;
				m_base_hero = null;
				m_base_hero_window.Reset();
				SetMode(SelectMode.Base);
				m_result.m_finish_callback = null;
				m_is_composing = false;
			};
			
			// The level cap and rarity gains come from the rarity table rows before and after;
			// m_base_hero still holds the old hero here.
			SvHeroRarityData base_rarity_data = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
			SvHeroRarityData after_rarity_data = BaseDataManager.GetBaseData().heroRarityList[after.rarity];
			m_result.SetDisplayWidgets(m_base_hero.hero_id, 
			                           ComposeResult.Type.Evolution, 
			                           0, 
			                           after.slot_num - m_base_hero.slot_num, 
			                           after_rarity_data.levelcap - base_rarity_data.levelcap, 
			                           after.rarity - m_base_hero.rarity);
			m_result.SetMaterialIcons(m_material_list.GetMaterialList(), m_base_hero_window.GetIconPos());
			(m_result as MonoBehaviour).gameObject.SetActive(true);
			SvUserHeroData[] tl_hero = {after};
			ChatUtil.CheckTimeLine(tl_hero);
		}
	}

	private void RefreshList()
	{
		m_material_list.Clear();
	}

	/// <summary>
	/// Rebuilds the hero list. If the base hero is still in it, the base is marked as the single
	/// selection and shown again with its window button disabled.
	/// </summary>
	private void RefreshBase()
	{
		m_hero_list.CreateList(m_type, OpenHeroInfo, true);
		if (m_base_hero != null)
		{
			var heroIcon = m_hero_list.GetHeroIcon(m_base_hero);
			if (heroIcon != null)
			{
				heroIcon.SelectMode = HeroIcon.Marker.Single;
				heroIcon.SelectedNum = 1;
				m_base_hero_window.SetHero(heroIcon, OpenHeroInfo, true);
				m_base_hero_window.SetButtonEnable(false, null);
			}
		}
	}

	/// <summary>
	/// After training, stays in Material mode unless the base is at its rarity's level cap and its
	/// slot_num equals max_slot_num of the row at rarity minus evolve_count; in that case it
	/// returns to Base mode.
	/// </summary>
	private void RefreshMode()
	{
		SvHeroRarityData base_rarity_data = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
		SvHeroRarityData lastRarityData = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity - m_base_hero.evolve_count];
		if (m_base_hero.level >= base_rarity_data.levelcap && m_base_hero.slot_num == lastRarityData.max_slot_num)
		{
			SetMode(SelectMode.Base);
		}
		else
		{
			SetMode(SelectMode.Material);
		}
		m_base_hero_window.SetButtonEnable(true, OpenHeroInfo);
	}

	/// <summary>
	/// Fires the result view's OK handler with a null GameObject when one is set.
	/// </summary>
	public void SendMessageBack()
	{
		if (m_result.m_ok_listener.onClick != null)
		{
			m_result.m_ok_listener.onClick(null);
		}
	}

	/// <summary>
	/// Tweens an icon in world space from its current position to target over 0.2 s with ease-out.
	/// With inverse true the tween plays backwards, and callback runs when it finishes.
	/// </summary>
	public static void AutoMoveIcon(IconBase icon, Vector3 target, bool inverse, System.Action callback)
	{
		Transform tf = icon.transform;
		TweenPosition move_dat = TweenPosition.Begin(icon.gameObject, 0.2f, target);
		move_dat.worldSpace = true;
		move_dat.value = tf.position;
		move_dat.SetStartToCurrentValue();
		move_dat.method = UITweener.Method.EaseOut;
		EventDelegate.Add(move_dat.onFinished, delegate ()
		{
			if (callback != null)
			{
				callback();
			}
		});
		move_dat.Play(!inverse);
	}

	public static bool IsComposing()
	{
		return m_is_composing;
	}
}
