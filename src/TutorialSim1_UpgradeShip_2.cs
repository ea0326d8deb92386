/*
 * Tutorial step that waits for ShipUpgradeInfoWindow to exist and then focuses its upgrade button.
 * On tap it closes the window, subtracts the next level's gold cost and raises the mother ship's
 * level in user data and the scene. It then waits for the window object to be gone, disables the
 * tap-point gesture and finishes.
 */
using UnityEngine;

/// <summary>
/// 加賀を改装するまで
/// 造船タブが開いているときのチュートリアル
/// </summary>
public class TutorialSim1_UpgradeShip_2 : TutorialSimBase
{
	ShipUpgradeInfoWindow window;

	public TutorialSim1_UpgradeShip_2()
	{
		m_sim_main = SimMain.GetSimMain();

		this.CreateFocusArrow();
		m_proc.Func = TapUpgradeButton;
	}

	void TapUpgradeButton()
	{
		// m_proc calls this every frame until the window has been opened. Only then are the focus
		// and arrow placed.
		if(ShipUpgradeInfoWindow.Instance == null)
		{
			return;
		}

		window = ShipUpgradeInfoWindow.Instance;
		var coll = window.UpgradeButton.GetComponent<BoxCollider>();
		var wid = window.UpgradeButton.GetComponentInChildren<UISprite>();

		// 決定を押したら改装する
		System.Action<GameObject> event_fine = (obj2) =>
		{
			// チュートリアルは終わり
			this.DestroyFocusArrow();

			// 改装する
			window.Close();

			// ホントはスクリプトから利用してはいけない
			// 船を進化させる
			SimShip sim_ship = GetMotherShip();
			// The gold cost is read from the ship's next-level data before LevelUp is called on
			// the sim ship.
			UserDataManager.Param.gold -= sim_ship.m_sv_ship_level_data_next.gold;
			UserDataManager.Ships[sim_ship.m_user_ship_id].level++;
			sim_ship.LevelUp();

			m_proc.Func = WaitClose;
			return;
		};

		m_focus.SetTarget(window.UpgradeButton, (int)(coll.size.x * 2.5f), (int)(coll.size.y * 2.0f), Vector3.zero, event_fine);
		m_arrow.SetTarget(wid, UIAnchor.Side.Top, Vector3.up * (wid.localSize.y / 2f));

		m_proc.Func = null;
	}

	void WaitClose()
	{
		// 窓が閉じるまで待つ
		if (window != null && window.gameObject != null)
		{
			return;
		}

		if(SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.TapPoint].Enabled = false;
		}

		// 終わり
		m_proc.Func = null;

		m_done = true;
	}
}
