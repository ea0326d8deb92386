/*
 * Sells one user hero after a chain of checks and confirmations. A click first rejects leaders,
 * locked heroes and heroes on defense with a message, then asks the optional can-sell predicate.
 * It then shows a price dialog, an extra dialog when the hero's rarity is 3 or more, and another
 * when any crew member's rarity is 3 or more. Next it runs the optional before-sell hook, then
 * sends the sell request. Each dialog moves on only on an Ok reply. On success it shows the
 * result, reloads the hero in the sim scene if one exists, and removes the hero from local user
 * data.
 */
using UnityEngine;

public class HeroSellButton : MonoBehaviour {
	[SerializeField] UIButton m_sell_button;
	[SerializeField] UILabel m_sell_label;

	/// <summary>
	/// One connector per button, used for every sell request.
	/// </summary>
	ConnectBase m_Connector = new ConnectBase();
	long m_selected_hero_id;
	System.Func<bool> m_can_sell_request;
	System.Action mSellComplete;
	/// <summary>
	/// Receives the continuation that sends the request; the sale only happens if the hook invokes
	/// it.
	/// </summary>
	System.Action<System.Action> m_before_sell_request;

	void Awake()
	{
		if (m_sell_label != null) {
			m_sell_label.text = Localization.Get("HERO_SELL_BUTTON");
		}
		// Requires m_sell_button to be assigned.
		UIEventListener.Get(m_sell_button.gameObject).onClick = this.OnSellButton;
	}
	
	public void Setup(long user_hero_id, System.Action sell_comp = null, System.Func<bool> can_cell = null, System.Action<System.Action> before_sell = null)
	{
		// The button is hidden when the id is not among the user's heroes.
		gameObject.SetActive(UserDataManager.Heroes.ContainsKey(user_hero_id));
		m_selected_hero_id = user_hero_id;
		mSellComplete = sell_comp;
		m_can_sell_request = can_cell;
		m_before_sell_request = before_sell;
	}

	void OnSellButton(GameObject go)
	{
		// Checked again at click time, since the hero may have been removed after Setup.
		if (UserDataManager.Heroes.ContainsKey(m_selected_hero_id)) {
			SvUserHeroData user_hero_data = UserDataManager.Heroes[m_selected_hero_id];
			if (user_hero_data.is_leader == 1) {
				DisplayLeader();
			} else if (user_hero_data.is_locked == 1) {
				DisplayLocked();
			} else if (user_hero_data.defense_user_ship_id != 0) {
				DisplayDefense();
			} else {
				// A null predicate means selling is allowed.
				if (m_can_sell_request == null || m_can_sell_request ()) {
					SellConfirm();
				}
			}
		}
	}

	void DisplayLeader()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_LEADER"));
	}

	void DisplayLocked()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_LOCKED"));
	}

	void DisplayDefense()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_DEFENSE"));
	}
	
	void SellConfirm()
	{
		string sell_message = string.Empty;
		
		string max_rarity_message = Localization.Get("HERO_SELL_CONFIRM");
		SvUserHeroData user_hero_data = UserDataManager.Heroes[m_selected_hero_id];
		int rarity_value = user_hero_data.rarity;
		string name = HeroUtil.GetName(user_hero_data.hero_id);
		int price = HeroUtil.GetSellPrice(m_selected_hero_id);
		sell_message += string.Format(max_rarity_message, rarity_value, name, SimFunc.GetResourcesStr(price));
		
		// Soldiers is indexed by the same user hero id as Heroes.
		SvSoldierTeamObj team_data = UserDataManager.Soldiers[m_selected_hero_id];
		if (team_data.crew_list != null && team_data.crew_list.Length > 0) {
			// Sums the crew sale prices. For example, crew worth 100 and 250 add a line showing
			// 350.
			int crew_cost = 0;
			foreach (SvUserCrewData crew_data in team_data.crew_list) {
				crew_cost += CrewUtil.GetSellPrice(crew_data.user_crew_id);
			}
			
			string team_delete_message = Localization.Get("HERO_SELL_CONFIRM_CONTAIN_CREW");
			sell_message += "\n" + string.Format(team_delete_message, crew_cost);
		}

		UIDialogData data = new UIDialogData(string.Empty, sell_message, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
		System.Action<WindowResponse.Reply> action = (WindowResponse.Reply rep) => {
			if (rep == WindowResponse.Reply.Ok) {
				ConfirmHeroHighRare();
			}
		};
		
		DialogMessage.Open(data, null, action);
	}

	void ConfirmHeroHighRare()
	{
		SvUserHeroData user_hero_data = UserDataManager.Heroes[m_selected_hero_id];
		
		// Rarity 3 and above triggers an extra confirmation; lower rarities go straight to the
		// crew check.
		if (user_hero_data.rarity >= 3) {
			string sell_message = Localization.Get("HERO_SELL_CONFIRM_HIGH_RARE");
			UIDialogData data = new UIDialogData(string.Empty, sell_message, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
			System.Action<WindowResponse.Reply> action = (WindowResponse.Reply rep) => {
				if (rep == WindowResponse.Reply.Ok) {
					ConfirmCrewHighRare();
				}
			};
			
			DialogMessage.Open(data, null, action);
		} else {
			ConfirmCrewHighRare();
		}
	}

	void ConfirmCrewHighRare()
	{
		SvSoldierTeamObj team_data = UserDataManager.Soldiers[m_selected_hero_id];

		bool contain_high_rare = false;
		if (team_data.crew_list != null && team_data.crew_list.Length > 0) {
			foreach (SvUserCrewData crew_data in team_data.crew_list) {
				// Stops at the first crew member with rarity 3 or more, since one is enough to
				// show the warning.
				if (crew_data.rarity >= 3) {
					contain_high_rare = true;
					break;
				}
			}
		}
		
		if (contain_high_rare) {
			string sell_message = Localization.Get("HERO_SELL_CONFIRM_HIGH_RARE_CONTAIN_CREW");
			UIDialogData data = new UIDialogData(string.Empty, sell_message, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
			System.Action<WindowResponse.Reply> action = (WindowResponse.Reply rep) => {
				if (rep == WindowResponse.Reply.Ok) {
					FavoriteHero();
				}
			};
			
			DialogMessage.Open(data, null, action);
		} else {
			FavoriteHero();
		}
	}
	
	void FavoriteHero()
	{
		// If a hook is set, it controls whether and when SellHero runs.
		if (m_before_sell_request != null) {
			m_before_sell_request(new System.Action(() =>
			{
				SellHero();
			}));
		} else {
			SellHero();
		}
	}

	void SellHero()
	{
		long[] ids = new long[1];
		ids[0] = m_selected_hero_id;
		// Only success is handled; on failure no dialog is shown and local data is left unchanged.
		m_Connector.Request(GameSellUserHeroesRequest.Create(ids),
		                    (bool success, ServerWebResponse response) => {
			if (success) {
				GameSellUserHeroesResponse res = (GameSellUserHeroesResponse)response;
				// Both totals come from the server response, not from the prices shown in the
				// confirmation.
				CallbackSellHero(ids, res.total_hero_price, res.total_crew_price);
			}
		},
		false, true);
	}

	void CallbackSellHero(long[] ids, int hero_price, int crew_price)
	{
		CompSellHero(ids, hero_price, crew_price);
	}

	void CompSellHero(long[] ids, int hero_price, int crew_price)
	{
		// Read before the DeleteHero loop below, so the message can still use the hero's rarity
		// and name.
		SvUserHeroData user_hero_data = UserDataManager.Heroes[ids[0]];
		string message = string.Empty;
		int rarity = user_hero_data.rarity;
		string name = HeroUtil.GetName(user_hero_data.hero_id);
		
		// The crew line is used only when the server reports a positive crew price.
		if (crew_price > 0) {
			message = Localization.Get("HERO_SELL_COMPLETE_CONTAIN_CREW");
			message = string.Format(message, rarity, name, hero_price, crew_price);
		} else {
			message = Localization.Get("HERO_SELL_COMPLETE");
			message = string.Format(message, rarity, name, hero_price);
		}

		UIDialogData data = new UIDialogData(string.Empty, message, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
		// Runs on any reply to the result dialog, not only Ok.
		System.Action<WindowResponse.Reply> action = (WindowResponse.Reply rep) => {
			if (mSellComplete != null) {
				mSellComplete();
			}
		};
		
		DialogMessage.Open(data, null, action);
		
		if (SimMain.GetSimMain() != null) {
			SimMain.GetSimMain().GetCharaManager.ReloadHero(user_hero_data.user_hero_id, 0);
		}

		// ids holds the single hero sold, built in SellHero.
		foreach (long id in ids) {
			UserDataManager.DeleteHero(id);
		}
	}
}
