/*
 * Tutorial step that pans to the mother ship, lets the player tap it, then focuses the upgrade
 * button. SelectShip places a 3D focus whose callback is TapShip. tap_ship_event stays null until
 * WaitMoveCamera sees the timer expire, so taps during the pan do nothing. The ship tap selects
 * the ship and queues TapUpgradeButton. Its focus callback opens ShipUpgradeInfoWindow, clears the
 * ship selection and sets m_done.
 */
using UnityEngine;

/// <summary>
/// 加賀にフォーカスを会わせて、君しかいないよっていうやつ
/// </summary>
public class TutorialSim1_UpgradeShip_1 : TutorialSimBase
{
	Drama.TimeCounter timer;
	SimShip tutorial_ship;
	/// <summary>
	/// Null while the camera is moving and set in WaitMoveCamera, so TapShip forwards taps only
	/// after the pan.
	/// </summary>
	System.Action<GameObject> tap_ship_event = null;// 船の次へ

	public TutorialSim1_UpgradeShip_1()
	{
		m_sim_main = SimMain.GetSimMain();

		m_proc.Func = SelectShip;
	}

	void SelectShip()
	{
		// 加賀のシムデータを取得
		tutorial_ship = GetMotherShip();
		
		// 加賀に向けてカメラを動かす
		float move_time = 0.2f;

		tap_ship_event = null;
		m_focus = FocusCircle.Create();
		m_focus.SetTarget_3D(tutorial_ship.gameObject, 450, 450, Vector3.up * 10f, 300, 300, TapShip);

		Vector3 vec = tutorial_ship.transform.position;
		m_sim_main.GetCamera.MoveHorizontal(vec, m_sim_main.GetCamera.gameObject.transform.rotation, m_sim_main.GetCamera.camera.orthographicSize, move_time, UITweener.Method.EaseInOut);

		timer = new Drama.TimeCounter(move_time, true);

		m_proc.Func = WaitMoveCamera;
	}

	// カメラの移動が終了するのを待つ
	void WaitMoveCamera()
	{
		if (timer.IsReached == false)
		{
			return;
		}

		// 加賀をタップした
		System.Action<GameObject> tap_action = (obj) =>
		{
			// 加賀をタップした
			tutorial_ship.OnTapEvent();

			m_proc.Func = TapUpgradeButton;
		};

		tap_ship_event = tap_action;

		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Top, Vector3.down * 40f);

		m_proc.Func = null;
	}

	void TapShip(GameObject go)
	{
		if(tap_ship_event != null)
		{
			tap_ship_event.Invoke(go);
		}
	}

	void TapUpgradeButton()
	{
		var obj = m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
		var wid = obj.GetComponentInChildren<UISprite>();

		// 加賀のuvエリアを探す
		long user_ship_id = 0;
		// The ship id passed to the upgrade window is the key of the first non-null record in
		// UserDataManager.Ships. It stays 0 if there is none.
		foreach (var val in UserDataManager.Ships.Values)
		{
			if(val != null)
			{
				user_ship_id = val.key;
				break;
			}
		}

		System.Action<GameObject> event_fine = (obj2) =>
		{
			// 改装画面を開く
			ShipUpgradeInfoWindow.Open(user_ship_id, null, null);

			// チュートリアル閉じる
			this.DestroyFocusArrow();

			// シムの選択を解除する
			m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
			m_sim_main.GetSimUI.m_sim_arrow.SetActivePosArrow(false);

			m_done = true;

			return;
		};

		m_focus.SetTarget(obj, (int)wid.width * 2, (int)wid.width * 2, Vector3.zero, event_fine);
		m_arrow.SetTarget(wid, UIAnchor.Side.Top, Vector3.zero);

		m_proc.Func = null;
	}
}
