/*
 * Tutorial step that focuses the upgrade button of the fleet set UI. On tap it deselects the ship,
 * levels up the first level-0 sim ship in both the scene and user data, disables the build button
 * and finishes. TapBuild runs once from m_proc and then clears it, so all remaining work happens
 * inside the focus callback.
 */
using UnityEngine;

/// <summary>
/// 立ち絵の造船を押すところ＆結果までのやりとり
/// </summary>
public class TutorialSim1_BuildShip_3 : TutorialSimBase
{
	public TutorialSim1_BuildShip_3()
	{
		m_sim_main = SimMain.GetSimMain();

		this.CreateFocusArrow();
		m_proc.Func = TapBuild;
	}

	void TapBuild()
	{
		var obj = m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
		var wid = obj.GetComponentInChildren<UISprite>();

		// まだ加賀UVをタップしていない状態なので、加賀をさがす
		SimShip ship = null;
		foreach (var val in m_sim_main.GetFleetSetManager.m_ship_list)
		{
			if (val.m_ship_level == 0)
			{
				ship = val;
				break;
			}
		}
		Debug.Assert(ship != null);

		System.Action<GameObject> event_fine = (obj2) =>
		{
			// シムの選択を解除する
			m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
			m_sim_main.GetSimUI.m_sim_arrow.SetActivePosArrow(false);

			// 造船の煙を出す
			// シムの状態を更新する
			ship.PlayWakeEffect();
			ship.SetShipPos(ship.transform.localPosition);

			// ユーザーデータを更新する
			UserDataManager.Ships[ship.m_user_ship_id].level++;
			UserDataManager.Ships[ship.m_user_ship_id].pos_x = ship.m_ship_pos.x;
			UserDataManager.Ships[ship.m_user_ship_id].pos_y = ship.m_ship_pos.z;

			ship.LevelUp();

			// 造船ボタンを出せなくする
			m_sim_main.GetSimUI.m_sim_main_ui.DisableBuildButton();

			// Removes this step's focus and arrow.
			this.DestroyFocusArrow();

			// 造船が終わったら終了
			m_done = true;

			return;
		};

		// Both focus dimensions use the sprite width doubled, so the focus area is square.
		m_focus.SetTarget(obj, (int)wid.width * 2, (int)wid.width * 2, Vector3.zero, event_fine);
		m_arrow.SetTarget(wid, UIAnchor.Side.Top, Vector3.zero);

		m_proc.Func = null;
	}
}
