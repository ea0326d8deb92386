/*
 * Runs the fleet placement screen through a set of mode controllers that share
 * FleetSetControllerBase state such as SelectedShip, m_fleet_mng and m_moving. Each Init calls
 * base.Init first. It then shows or hides the ship item panel and arrow, sets whether the camera
 * can be dragged, and assigns its own handlers to the manager's press, tap and drag events. Exec
 * keeps the arrow, and in some modes the item panel, on the selected ship. Modes hand over by
 * calling ChangeFormationSetMode: a press on the selected ship asks for MOVE_SHIP or MOVE_TEMP, a
 * finished drag asks for SELECT_SHIP or BUILD_TEMP, and some taps ask for NONE.
 */
using UnityEngine;

/// <summary>
/// Mode for a temporary ship whose build is not yet confirmed: a press on it asks for MOVE_TEMP,
/// and taps on ships only show a reminder.
/// </summary>
public class FleetSet_Build : FleetSetControllerBase
{
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);

		// アイテム
		m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip(this.SelectedShip,  m_fleet_mng.IsNotOverlapOtherShip(SelectedShip));

		// 矢印
		m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip(this.SelectedShip);

		SetCameraDragMovable(true);

		// タップイベント
		m_sim_main.GetSimUI.SetFleetSetTapEvent();

		// Plain assignment replaces the handler an earlier mode left on each of these events, so
		// this mode's press and tap logic runs in its place.
		m_fleet_mng.onPressEvent = this.OnPressTempShip;
		m_fleet_mng.onTapEvent = this.OnTapOtherBuildShip;



		// Calls ChangeMateral(true) when the ship starts in a bad spot: outside the fleet area,
		// overlapping another ship, or on an island. FleetSet_MoveTemp.MoveEnd passes the same
		// flag as !not_overlap.
		if (!SelectedShip.IsInsideFleetArea() || !m_fleet_mng.IsNotOverlapOtherShip(SelectedShip) || SimIslandColChecker.Instance.IsOnIsland(SelectedShip))
		{
			SelectedShip.ChangeMateral(true);
		}
	}
	
	public override void Exec()
	{
		base.Exec();

		// アイテムの移動
		m_sim_main.GetSimUI.m_fleet_set_ui.MoveShipItemObject(SelectedShip);

		// 矢印の移動
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}

	//---------------------
	//---------------------
	private void OnPressTempShip(int fingerIndex, Vector2 fingerPos)
	{
		// Only a press that lands on the selected ship starts a move; presses elsewhere change
		// nothing here.
		bool isHit = m_fleet_mng.GetHitSelectedShip(fingerPos, SelectedShip);
		if (isHit)
		{
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.MOVE_TEMP);
		}
	}

	//------------------------------
	//------------------------------
	private void OnTapOtherBuildShip(Vector2 tap_pos)
	{

		SimShip hit_ship;
		// Any ship hit by the tap only produces the reminder message; the mode does not change, so
		// the temporary ship stays selected.
		if(m_fleet_mng.TryGetHitSimShip(tap_pos , out hit_ship))
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("PLEASE_COMPLETE_BUILD_SHIP"));
		}
	}
}


//------------------------
// ドラッグ中建造味方
//------------------------
public class FleetSet_DragBuild : FleetSetControllerBase
{
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);

		// アイテム
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip ();

		// Camera drag is off in this mode, so the input moves the ship rather than the view.
		SetCameraDragMovable(false);

		m_sim_main.GetSimUI.SetFleetSetTapEvent();

	}
	
	public override void Exec()
	{
		base.Exec();

		// 矢印の移動
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);

		DragMoveTempShip ();
	}
	
	//------------------------
	// 建造中艦移動
	//------------------------
	private void DragMoveTempShip()
	{
		// Touch is checked before the mouse, and the first touch's own delta is used. With the
		// mouse, the delta runs from the ship's screen position to the cursor: a cursor at (500,
		// 300) and a ship at (480, 310) give (20, -10). With neither held, the drag is over and
		// the mode falls back to BUILD_TEMP.
		if (Input.touchCount > 0)
		{
			MoveShipPlace(Input.touches[0].position, Input.touches[0].deltaPosition);
		}
		else if (Input.GetMouseButton(0))
		{
			Vector2 deltaPos = (Vector2)Input.mousePosition - (Vector2)m_sim_main.GetCamera.m_camera.WorldToScreenPoint(this.SelectedShip.transform.position);
			MoveShipPlace((Vector2)Input.mousePosition, deltaPos);
		}
		else
		{
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
		}
	}
}



//-----------------------------
//-----------------------------
public class FleetSet_Move : FleetSetControllerBase
{
	/// <summary>
	/// Number of calls WaitFrame counts before MoveEnd: from 0 the counter reaches 2 on the second
	/// call, and MoveEnd runs on the third.
	/// </summary>
	private const int m_wait_frame = 2;

	
	private int m_frame_count;
	/// <summary>
	/// Ship captured at drag end, so MoveEnd, which runs some calls later, acts on that ship.
	/// </summary>
	private SimShip m_moved_ship;

	Procedure m_proc = new Procedure();

	//----
	private void Update()
	{
		// Runs whatever step m_proc.Func holds: WaitFrame after a drag ends, and null again once
		// MoveEnd finishes.
		m_proc.Execute ();
	}

	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);

		// アイテム
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();

		SetCameraDragMovable(false);

		m_fleet_mng.onDragMoveEvent = this.OnDragMoveShip;
		m_fleet_mng.onDragEndEvent = this.OnDragEndMoveShip;
		m_fleet_mng.onTapEvent = this.OnTapMoveShip;

		// Resets the wait counter so each entry into this mode waits the full m_wait_frame calls
		// again.
		m_frame_count		= 0;
	}
	
	public override void Exec()
	{
		base.Exec();

		// 矢印の移動
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}


	//--------------------------
	// 移動終了
	//--------------------------
	private void OnDragEndMoveShip(Vector2 end_pos)
	{
		// Placement is not checked here; the ship is captured and WaitFrame is handed to m_proc
		// instead.
		m_moved_ship = SelectedShip;

		// ここ以降は、ウエイトを入れるために下記が回る
		m_proc.Func = WaitFrame;
	}

	private void WaitFrame()
	{
		if (m_frame_count < m_wait_frame)
		{
			m_frame_count++;
		}
		else
		{
			MoveEnd();
		}
	}

	private void MoveEnd()
	{
		Vector3 pos = m_moved_ship.transform.position;
		// Snaps each axis to a whole unit with Mathf.RoundToInt, which rounds halves to even:
		// (3.6, 0.2, 2.5) becomes (4, 0, 2).
		m_moved_ship.transform.position = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
		
		bool set_water = m_moved_ship.IsInsideFleetArea();

		bool not_over  = SimIslandColChecker.Instance.IsOnIsland(m_moved_ship);
		// not_over is true when the ship is on an island. The ship is therefore sent back with the
		// placement error message if it is outside the fleet area or on land.
		if (!set_water || not_over)
		{
			m_fleet_mng.ResetShipPos (m_moved_ship, Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT"));
		}
		else
		{
			bool is_not_overlap_all = m_fleet_mng.IsNotOverlapOtherShip(m_moved_ship);
			// Only a ship clear of every other ship has its new local position stored in
			// m_ship_pos and passed on through SetShipPos. An overlapping ship keeps its snapped
			// transform, but m_ship_pos is left as before.
			if (is_not_overlap_all)
			{
				m_moved_ship.m_ship_pos = m_moved_ship.transform.localPosition;
				m_fleet_mng.SetShipPos();
			}
		}


		// クリックで中断したときのためにnullに
		m_proc.Func = null;
		// Clearing m_moving lets OnTapMoveShip act on the next tap.
		m_moving = false;

		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
	}
	
	
	//--------------------------
	// シングルタップで移動キャンセル
	//--------------------------
	private void OnTapMoveShip(Vector2 tap_pos)
	{
		// Taps during a drag are ignored; otherwise the position is confirmed and the mode closes
		// to NONE.
		if (m_moving)
		{
			return;
		}
		
		m_fleet_mng.ConfirmShipPos();
		
		// ユーザ艦建造なら移動モードを解除
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.NONE);
	}
}


//-----------------------------
//-----------------------------
public class FleetSet_MoveTemp : FleetSetControllerBase
{
	private const int m_wait_frame = 2;
	
	private bool m_is_move_end;
	private int m_frame_count;
	
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);
		
		// アイテム
		m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
		
		SetCameraDragMovable(false);

		m_fleet_mng.onDragMoveEvent = this.OnDragMoveShip;
		m_fleet_mng.onDragEndEvent = this.OnDragEndMoveTemp;
		m_fleet_mng.onTapEvent = this.OnTapTempShip;

		m_is_move_end = false;

	}
	
	public override void Exec()
	{
		base.Exec();
		// Unlike FleetSet_Move, this mode drives WaitFrame from Exec once the drag has ended,
		// instead of through a Procedure.
		if (!m_is_move_end)
		{
			// 矢印の移動
			m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
		}
		else
		{
			WaitFrame();
		}
	}
	
	//--------------------------
	// 移動終了
	//--------------------------
	private void OnDragEndMoveTemp(Vector2 end_pos)
	{
		m_is_move_end = true;
	}

	private void WaitFrame()
	{
		if (m_frame_count < m_wait_frame)
		{
			m_frame_count++;
		}
		else
		{
			MoveEnd();
		}
	}

	void MoveEnd()
	{
		Vector3 map_pos = SelectedShip.transform.position;
		
		// Snaps like FleetSet_Move. A clear spot is saved to m_ship_pos. ChangeMateral gets true
		// only when the ship overlaps another, so the temporary ship is flagged rather than reset.
		SelectedShip.transform.position = new Vector3(Mathf.RoundToInt(map_pos.x), Mathf.RoundToInt(map_pos.y), Mathf.RoundToInt(map_pos.z));
		
		bool not_overlap = m_fleet_mng.IsNotOverlapOtherShip(SelectedShip);
		if (not_overlap)
		{
			SelectedShip.m_ship_pos = SelectedShip.transform.localPosition;
		}
		
		SelectedShip.ChangeMateral(!not_overlap);
		m_moving = false;



		// Returns to BUILD_TEMP whether or not the spot was valid.
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
	}

	//--------------------------
	// シングルタップで移動キャンセル
	//--------------------------
	private void OnTapTempShip(Vector2 tap_pos)
	{
		if (m_moving)
		{
			return;
		}
		
		// 建造中なら移動モードを解除
		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
	}
}



//------------------------------
//------------------------------
public class FleetSet_Select : FleetSetControllerBase
{
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);

		// タップイベント
		m_sim_main.GetSimUI.SetFleetSetTapEvent();

		// アイテム
		m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip(this.SelectedShip, m_fleet_mng.IsNotOverlapOtherShip(SelectedShip));

		// 矢印
		m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip(this.SelectedShip);

		SetCameraDragMovable(true);

		m_fleet_mng.onPressEvent = this.OnPressSelectedShip;
		m_fleet_mng.onTapEvent = this.OnTapOtherSelectShip;
	}
	
	public override void Exec()
	{
		base.Exec();

		// アイテムの移動
		m_sim_main.GetSimUI.m_fleet_set_ui.MoveShipItemObject(SelectedShip);

		// 矢印の移動
		m_sim_main.GetSimUI.m_sim_arrow.MovePosArrow(SelectedShip);
	}
	
	
	//------------------------------
	// UIに当たっていなければ選択艦の移動開始
	//------------------------------
	private void OnPressSelectedShip(int fingerIndex, Vector2 fingerPos)
	{
		// A press that hits the UI is ignored, so buttons on the item panel do not start a ship
		// move.
		if (UIManager.IsHit(ref fingerPos))
		{
			return;
		}
		
		bool isHit = m_fleet_mng.GetHitSelectedShip(fingerPos, SelectedShip);
		if (isHit)
		{
			m_fleet_mng.ChangeFormationSetMode(FormationSetMode.MOVE_SHIP);
		}
	}
	
	//------------------------------
	// 他の艦をタップで移動解除
	//------------------------------
	private void OnTapOtherSelectShip(Vector2 tap_pos)
	{
		// The position is confirmed first, so both switching ships and closing keep where the
		// current ship was left. Tapping the selected ship itself or empty space falls through to
		// NONE.
		m_fleet_mng.ConfirmShipPos();
		
		SimShip hit_ship;
		if(m_fleet_mng.TryGetHitSimShip(tap_pos , out hit_ship))
		{
			if (hit_ship != this.SelectedShip)
			{
				// 他の艦に変更
				m_fleet_mng.SelectSimShip(hit_ship);
				m_fleet_mng.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
				return;
			}
		}

		m_fleet_mng.ChangeFormationSetMode(FormationSetMode.NONE);
	}
}
