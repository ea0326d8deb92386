/*
 * Opens the ship selection window for the PvP defence fleet. Start asks the server for the defence
 * ships and soldiers, stores them in UserDataManager, builds the pool and the preselected list,
 * and opens SortieSelectWindow with OnClose as its callback. On close, OnClose fetches fresh user
 * data, destroys this object and, on OK, runs the delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefenceSelect : MonoBehaviour
{
	private System.Action m_delegate;
	/// <summary>
	/// Upper limit of ships handed to the window; it is read only when the server reply arrives.
	/// </summary>
	private int m_max;
	
	public static SortieSelectWindow m_window;
	
	List<SvShipAllData> m_ship_pool = new List<SvShipAllData>();
	List<SvShipAllData> m_selected = new List<SvShipAllData>();

	ConnectBase m_connector = new ConnectBase();

	void Start()
	{
		CreateSortieList();
	}

	private void CreateSortieList()
	{
		m_connector.Request(GameGetDefenseUserShipRequest.Create(), (success, res) =>
		{
			// Unity's overloaded equality makes a destroyed component compare equal to null, so a
			// reply that arrives after this object is gone is ignored.
			if (this == null)
			{
				return;
			}

			if (success)
			{
				var response = res as GameGetDefenseUserShipResponse;
				UserDataManager.SetUserShips(response.ships, true);
				UserDataManager.SetUserSoldiers(response.soldiers, true);

				int selectedCount = 0;

				foreach (SvShipAllData ship_data in UserDataManager.Ships.Values)
				{
					if (ship_data.level == 0)
					{
						continue;
					}

					ClShipData data = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
					if ((data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD) ||
						(data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD))
					{
						continue;
					}

					m_ship_pool.Add(ship_data);

					// Ships with a stored sortie index are preselected, and so is the mother ship;
					// an unset mother ship gets index 100, the value AutoSelect also gives it.
					if (ship_data.sortie_index != -1 || data.ship_type == BTL_SHIP_TYPE.MOTHER)
					{
						if (ship_data.sortie_index == -1)
						{
							ship_data.sortie_index = 100;
						}
						m_selected.Add(ship_data);
						selectedCount++;
					}
				}

				SortieSelect.m_window = SortieSelectWindow.Open(m_ship_pool, m_selected, m_max, OnClose, true);
			}
		}, false);
	}
	
	private void OnClose( WindowResponse.Reply rep )
	{
		m_connector.Request(GameGetUserDataRequest.Create(), (success, res) =>
		{
			if (this == null)
			{
				return;
			}

			if (success)
			{
				var response = res as GameGetUserDataResponse;

				UserDataManager.SetUserData(response.user_data, true);
				GameFunction.SetGameFunctionData(response.functions);
				TimeManager.ServerTime = response.server_time;

				Destroy(gameObject);

				if (rep == WindowResponse.Reply.OK)
				{
					if (m_delegate != null)
					{
						m_delegate();
					}
					m_window = null;
				}
				
				SimMain sim = SimMain.GetSimMain();
				if (sim != null)
				{
					// マップ戦からきたよ
					sim.GetCharaManager.AllReloadHero();
				}
			}
		}, true);
	}

	public void SetDelegate(System.Action d)
	{
		m_delegate = d;
	}

	public void SetMax( int m )
	{
		m_max = m;
	}
}
