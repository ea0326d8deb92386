/*
 * Tutorial step that focuses the first tab of the selection menu and waits for the player to tap
 * it. After the tap it pans the camera, builds a temporary user ship from the first level-0 ship
 * record, closes the menu and finishes. The constructor queues TapShip on m_proc. TapShip sets the
 * focus and arrow, then clears m_proc. The focus callback queues WaitMoveCamera, which polls a
 * timer that runs as long as the camera move.
 */
using UnityEngine;

/// <summary>
/// 立ち絵の造船を押すだけのシムチュートリアル
/// </summary>
public class TutorialSim1_BuildShip_2 : TutorialSimBase
{
	Drama.TimeCounter	timer;
	SelectTabMenu		tab;
	SvShipAllData		ship_all_data = null;

	public TutorialSim1_BuildShip_2()
	{
		m_sim_main = SimMain.GetSimMain();

		this.CreateFocusArrow();
		m_proc.Func = TapShip;
	}

	void TapShip()
	{
		tab = SelectTabMenu.s_select_tab_menu;
		var obj = tab.m_list.m_items[0].icon.gameObject;// 造船タブのところ
		var coll = obj.GetComponentInChildren<BoxCollider>();
		var spr = obj.GetComponentInChildren<UISprite>();

		// 加賀を探す
		ship_all_data = null;
		// Takes the first record whose level is 0, in the collection's iteration order, and stops
		// looking once it finds one.
		foreach (var val in UserDataManager.Ships.Values)
		{
			if (val.level == 0)
			{
				ship_all_data = val;
				break;
			}
		}
		Debug.Assert(ship_all_data != null);

		float move_time = 0.2f;

		System.Action<GameObject> scale_finished = (obj2) =>
		{
			// The timer gets the same 0.2 seconds as the camera move, so WaitMoveCamera builds the
			// ship only once the pan has had time to finish.
			timer = new Drama.TimeCounter(move_time, true);

			// 加賀の場所までカメラを動かす
			Vector3 vec = new Vector3(-30, 0, -70);
			m_sim_main.GetCamera.MoveHorizontal(vec, m_sim_main.GetCamera.gameObject.transform.rotation, m_sim_main.GetCamera.camera.orthographicSize, move_time, UITweener.Method.EaseInOut);

			m_proc.Func = WaitMoveCamera;
		};
		// タブのところをフォーカス
		m_focus.SetTarget(obj, (int)(coll.size.x * 2.5f), (int)(coll.size.y * 2.5f), Vector3.zero, scale_finished);
		m_arrow.SetTarget(spr, UIAnchor.Side.Top, Vector3.zero);

		m_proc.Func = null;
	}

	void WaitMoveCamera()
	{
		if(timer.IsReached == false)
		{
			return;
		}

		// ダミーの加賀UVを造船する
		m_sim_main.GetFleetSetManager.BuildTempUserShip(ship_all_data.key);

		// 選択窓を閉じて、削除する
		tab.CloseAndDestroy();

		this.DestroyFocusArrow();
		m_done = true;
	}
}
