/*
 * Base for fleet placement controllers that share a SimMain and a FleetSetManager and drag the
 * manager's selected ship over the ocean. Dragging projects screen points onto the ocean by
 * raycast and moves the ship by the world-space difference. It then tints the ship when the new
 * spot overlaps another ship, leaves the fleet area or lies on an island.
 */
using UnityEngine;

public class FleetSetControllerBase : MonoBehaviour
{
	protected SimMain m_sim_main;
	protected FleetSetManager m_fleet_mng;
	protected bool m_moving;

	protected SimShip SelectedShip {
		get {
			if(m_fleet_mng != null) {
				return m_fleet_mng.m_selected_sim_ship;
			}
			return null;
		}
	}

	// initialize
	public virtual void Init( FleetSetManager mng )
	{
		// Fields are filled only while null, so later Init calls keep the first manager.
		if(m_sim_main == null) {
			m_sim_main = SimMain.GetSimMain();
		}
		if(m_fleet_mng == null) {
			m_fleet_mng = mng;
		}
	}

	// execute
	public virtual void Exec()
	{
	}

	// カメラのドラッグ移動の有効無効を設定する
	protected void SetCameraDragMovable( bool movable )
	{
		m_sim_main.GetCamera.DragMovable = movable;
	}

	// ドラッグしてる所を移動する
	protected void OnDragMoveShip( Vector2 drag_pos, Vector2 delta )
	{
		m_moving = true;
		MoveShipPlace( drag_pos, delta );

		if(SelectedShip != null) {
			// Movable only when all three checks pass; ChangeMateral receives true when the
			// placement is invalid.
			bool is_movable = m_fleet_mng.IsNotOverlapOtherShip(SelectedShip) && SelectedShip.IsInsideFleetArea() && !SimIslandColChecker.Instance.IsOnIsland(SelectedShip);
			SelectedShip.ChangeMateral(!is_movable);
		}
	}

	// 船の位置を移動する
	protected void MoveShipPlace( Vector2 pos, Vector2 delta )
	{
		Vector3 n_pos = Vector3.zero;
		Vector3 o_pos = Vector3.zero;
		// Both the current point and the previous one (pos - delta) must hit the ocean, or the
		// ship stays put; moving by the difference keeps the ship's offset from the finger.
		if(TryGetScreenToOceanPoint(pos, out n_pos) && TryGetScreenToOceanPoint(pos - delta, out o_pos)) {
			Vector3 offset = n_pos - o_pos;
			if(SelectedShip != null) {
				SelectedShip.transform.position += offset;
			}
		}
	}

	private bool TryGetScreenToOceanPoint( Vector2 pos, out Vector3 ocean_point )
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		// The ray only hits colliders on layers in this mask, at unlimited distance.
		LayerMask mask = 4096;
		if(Physics.Raycast(ray, out hit, float.PositiveInfinity, mask)) {
			ocean_point = hit.point;
			return true;
		}
		ocean_point = Vector3.zero;
		return false;
	}
}
