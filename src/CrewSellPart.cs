/*
 * Runs the dismissal controls of the crew list in two modes: Set mode shows the multi-select and
 * auto-select buttons, and Sell mode shows the clear and sell buttons, a greyed overlay and a
 * selected-count label. Setup stores the crew part and enters Set mode, and each mode raises or
 * lowers the list's selection limit. A sale takes the chosen ids through a confirm dialog, a
 * second dialog if any crew is at or above limit_rarity, a server request, and then a result
 * dialog, local deletion and a list rebuild.
 */
using UnityEngine;

public class CrewSellPart : MonoBehaviour {
	/// <summary>
	/// Exposed as GameObjects so CrewSettingConfirmDialog can disable the multi-select and
	/// auto-select buttons while it is open.
	/// </summary>
	public GameObject MultiSelectButton {
		get {
			return m_select_button.gameObject;
		}
	}
	public GameObject AutoSelectButton {
		get {
			return m_auto_select_button.gameObject;
		}
	}
	public GameObject SellButton {
		get {
			return m_sell_button.gameObject;
		}
	}
	public enum SelectMode {
		Set,
		Sell,
	}

	[SerializeField] private UIEventListener m_select_button;
	[SerializeField] private UIEventListener m_auto_select_button;
	[SerializeField] private UIButton m_clear_button;
	[SerializeField] private UIButton m_sell_button;
	[SerializeField] private UILabel m_sell_title_label;
	[SerializeField] private UILabel m_select_label;
	[SerializeField] private UILabel m_auto_select_label;
	[SerializeField] private UILabel m_clear_label;
	[SerializeField] private UILabel m_sell_label;
	[SerializeField] private GameObject m_select_crew_count_root;
	[SerializeField] private UILabel m_select_crew_count_label;
	[SerializeField] private GameObject m_gray_obj;
	[SerializeField] private UILabel m_gray_label;

	public SelectMode m_select_mode;
	private CrewSettingCrewPart m_crew_part;
	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Rarity threshold shared by auto-select and the extra confirm: with 3, a rarity 2 crew can be
	/// auto-selected and sold after one confirm, while a rarity 3 or higher crew is skipped by
	/// auto-select and brings up the high-rarity dialog.
	/// </summary>
	private int limit_rarity = 3;


	private void Awake()
	{
		m_sell_title_label.text = Localization.Get("CREW_SELL_TITLE");
		m_select_label.text = Localization.Get("CREW_SELL_MULTI_SELL");
		m_auto_select_label.text = Localization.Get("CREW_SELL_AUTO_SELECT");
		m_clear_label.text = Localization.Get("CREW_SELL_CLEAR");
		m_sell_label.text = Localization.Get("CREW_SELL_DISMISSAL");
		m_select_button.onClick = OnMultiSellButton;
		m_auto_select_button.onClick = OnAutoSelectButton;
		UIEventListener.Get(m_clear_button.gameObject).onClick = OnClearButton;
		UIEventListener.Get(m_sell_button.gameObject).onClick = OnSellButton;
	}

	/// <summary>
	/// Must run before any mode change, because SetDefault and SetMultiSell both call into
	/// m_crew_part.
	/// </summary>
	public void Setup(CrewSettingCrewPart crew_part)
	{
		m_crew_part = crew_part;
		ChangeMode(SelectMode.Set);
	}

	public void ChangeMode(SelectMode mode) {
		m_select_mode = mode;
		switch (mode) {
			case SelectMode.Set:
				SetDefault ();
				break;
			case SelectMode.Sell:
				SetMultiSell ();
				break;
		}
	}

	private void SetDefault() {
		m_gray_obj.SetActive (false);
		m_select_button.gameObject.SetActive (true);
		m_auto_select_button.gameObject.SetActive (true);
		m_clear_button.gameObject.SetActive (false);
		m_sell_button.gameObject.SetActive (false);
		// Lowers the list's selection limit and removes selection frames; the counter stays hidden
		// until Sell mode shows it again.
		m_crew_part.CrewList.ChangeSelectMax (false);
		m_crew_part.SetSelectFrame (false);
		m_select_crew_count_root.SetActive (false);
	}

	private void SetMultiSell() {
		m_gray_obj.SetActive (true);
		m_gray_label.text = Localization.Get ("CREW_SELL_CANT_SELECT");
		m_select_button.gameObject.SetActive (false);
		m_auto_select_button.gameObject.SetActive (false);
		m_clear_button.gameObject.SetActive (true);
		m_sell_button.gameObject.SetActive (true);
		m_crew_part.CrewList.ChangeSelectMax (true);
		m_crew_part.SetSelectFrame (true);
		m_select_crew_count_root.SetActive (true);
		CheckSelectCount ();
	}

	public void SelectCrewIcon(CrewIcon icon) {
		CheckSelectCount ();
	}

	/// <summary>
	/// The sell button is enabled only when at least one crew is selected, so OnSellButton is never
	/// pressed with an empty list. The localized format gets the selected count as argument 0 and
	/// the limit as argument 1, for example 4 and 10.
	/// </summary>
	private void CheckSelectCount() {
		int select_cnt = m_crew_part.CrewList.SelectOpt.m_selected_crews.Count;
		if (select_cnt > 0) {
			m_sell_button.isEnabled = true;
		} else {
			m_sell_button.isEnabled = false;
		}
		string str = Localization.Get ("CREW_SELL_SELECT_COUNT");
		int max = m_crew_part.CrewList.SelectOpt.m_select_max;
		m_select_crew_count_label.text = string.Format (str, select_cnt, max);
	}

	/// <summary>
	/// Builds the first confirmation text: a single crew shows its rarity, name and price, and
	/// several crews show their count and combined price from CrewUtil.GetSellPrice. An empty array
	/// leaves the message empty. Only Yes continues to ConfirmHighRare.
	/// </summary>
	public void SellConfirm(long[] user_crew_ids) {
		string message = string.Empty;
		if (user_crew_ids.Length == 1) {
			string text = Localization.Get ("CREW_SELL_CONFIRM_TEXT");
			SvUserCrewData crew_data = UserDataManager.Crews [user_crew_ids [0]];
			int price = CrewUtil.GetSellPrice (user_crew_ids);
			message = string.Format (text, crew_data.rarity, crew_data.name, price);
		} else if (user_crew_ids.Length > 1) {
			string text = Localization.Get ("CREW_SELL_MULTI_SELL_CONFIRM_TEXT");
			int price = CrewUtil.GetSellPrice (user_crew_ids);
			message = string.Format (text, user_crew_ids.Length, price);
		}
		UIDialogData dialog_data = new UIDialogData (string.Empty, message, DialogBase.Type.Confirm, Localization.Get ("CREW_SELL_DISMISSAL"), Localization.Get ("CREW_SELL_DISMISSAL"));
		System.Action<WindowResponse.Reply> action = delegate(WindowResponse.Reply rep) {
			if (rep == WindowResponse.Reply.Yes) {
				ConfirmHighRare(user_crew_ids);
			}
		};
		DialogBase dialog = DialogMessage.Open (dialog_data, null, action);

		// The sprite is swapped after the dialog opens, because the confirm button is reached
		// through the DialogBase that DialogMessage.Open returns.
		UIButton ui_button = dialog.m_confirm.m_button_confirm.GetComponentInChildren<UIButton> ();
		ui_button.normalSprite = "common_button_05";
	}

	/// <summary>
	/// Asks again only if some id found in UserDataManager.Crews has rarity at or above
	/// limit_rarity; ids that are not found are ignored here. Otherwise the sale goes straight to
	/// SellCrew.
	/// </summary>
	private void ConfirmHighRare(long[] user_crew_ids) {
		bool rare_flag = false;
		foreach (long id in user_crew_ids) {
			if(UserDataManager.Crews.ContainsKey(id) && UserDataManager.Crews[id].rarity >= limit_rarity) {
				rare_flag = true;
				break;
			}
		}
		if (rare_flag) {
			string message = string.Empty;
			if (user_crew_ids.Length == 1) {
				message = Localization.Get ("CREW_SELL_CONFIRM_HIGH_RARE_TEXT");
			} else if (user_crew_ids.Length > 1) {
				message = Localization.Get ("CREW_SELL_MULTI_SELL_CONFIRM_HIGH_RARE_TEXT");
			}

			UIDialogData dialog_data = new UIDialogData (string.Empty, message, DialogBase.Type.Confirm, Localization.Get ("CREW_SELL_DISMISSAL"), Localization.Get ("CREW_SELL_DISMISSAL"));
			System.Action<WindowResponse.Reply> action = delegate(WindowResponse.Reply rep) {
				if (rep == WindowResponse.Reply.Yes) {
					SellCrew(user_crew_ids);
				}
			};
			DialogBase dialog = DialogMessage.Open (dialog_data, null, action);

			UIButton ui_button = dialog.m_confirm.m_button_confirm.GetComponentInChildren<UIButton> ();
			ui_button.normalSprite = "common_button_05";
		} else {
			SellCrew(user_crew_ids);
		}
	}

	/// <summary>
	/// If the request fails, nothing runs, so the panel stays in Sell mode with its selection.
	/// </summary>
	private void SellCrew(long[] user_crew_ids) {
		m_Connector.Request (
			GameSellUserCrewsRequest.Create (user_crew_ids),
			delegate(bool success, ServerWebResponse response)
			{
				if (success) {
					var res = (GameSellUserCrewsResponse)response;
					CallbackSellCrew (user_crew_ids, res.total_price);
				}
			}
		);
	}

	private void CallbackSellCrew(long[] user_crew_ids, int total_price) {
		CompSellCrew (user_crew_ids, total_price);
	}

	/// <summary>
	/// The message reads crew data from UserDataManager.Crews before the loop below deletes those
	/// crews; doing the deletions first would break the single-crew lookup. The price shown is the
	/// server's total_price, not the local estimate.
	/// </summary>
	private void CompSellCrew(long[] user_crew_ids, int price) {
		string message = string.Empty;
		if (user_crew_ids.Length == 1) {
			string text = Localization.Get ("CREW_SELL_COMP_TEXT");
			SvUserCrewData crew_data = UserDataManager.Crews [user_crew_ids [0]];
			int rarity = crew_data.rarity;
			string name = crew_data.name;
			message = string.Format (text, rarity, name, price);
		} else if (user_crew_ids.Length > 1) {
			string text = Localization.Get ("CREW_SELL_MULTI_SELL_COMP_TEXT");
			message = string.Format (text, user_crew_ids.Length, price);
		}
		UIDialogData dialog_data = new UIDialogData (string.Empty, message, DialogBase.Type.Confirm, Localization.Get ("DIALOG_BUTTON_OK"), Localization.Get ("DIALOG_BUTTON_OK"));
		System.Action<WindowResponse.Reply> action = delegate(WindowResponse.Reply rep) {
			// Any reply returns the panel to Set mode.
			ChangeMode(SelectMode.Set);
		};
		DialogMessage.Open (dialog_data, null, action);

		foreach (long user_crew_id in user_crew_ids) {
			UserDataManager.DeleteCrew (UserDataManager.Crews [user_crew_id]);
		}

		CrewSettingWindow.Instance.ResetCrews ();
	}

	private void OnMultiSellButton(GameObject go) {
		ChangeMode (SelectMode.Sell);
	}

	/// <summary>
	/// Switches to Sell mode first so the raised selection limit is read. It then walks the list in
	/// order and clicks each crew below limit_rarity through its own click handler until max crews
	/// are clicked. With max 10, the first ten such crews are picked, and higher-rarity crews are
	/// skipped without being counted.
	/// </summary>
	private void OnAutoSelectButton(GameObject go) {
		ChangeMode (SelectMode.Sell);
		int max = m_crew_part.CrewList.SelectOpt.m_select_max;
		int selected_count = 0;
		foreach (CrewSettingCrewList.CrewListIcon icon in m_crew_part.CrewList.Crews) {
			if (icon.UserData.rarity < limit_rarity) {
				icon.eventClicked(icon);
				selected_count++;
				if (selected_count >= max) {
					break;
				}
			}
		}
	}

	private void OnClearButton(GameObject go) {
		ChangeMode (SelectMode.Set);
	}

	/// <summary>
	/// Copies the selected icons' user crew ids, in selection order, and starts the confirm flow.
	/// </summary>
	private void OnSellButton(GameObject go) {
		CrewSettingCrewList.CrewListIcon[] icons = m_crew_part.CrewList.SelectOpt.m_selected_crews.ToArray ();
		long[] user_crew_ids = new long[icons.Length];
		for (int i = 0; i < icons.Length; i++) {
			user_crew_ids [i] = icons [i].UserData.user_crew_id;
		}

		SellConfirm (user_crew_ids);
	}
}
