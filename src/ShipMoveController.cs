using System;
using UnityEngine;

// ============================================================
// CLASS  : ShipMoveController
// NOTES  : 船の移動制御。船首が目標地点に着くまで船のRigidbodyを加速させ、
//          着いたら止めてeventStopedを通知する。
// ============================================================
public class ShipMoveController : MonoBehaviour
{
	// 到着とみなす船首と目標の距離
	const float ARRIVAL_DISTANCE = 1.0f;

	public Ship m_clash_tgt_ship;		// 衝突する相手の船

	public event Action eventStoped;	// 移動を止めた時

	Ship m_ship;
	Vector3 m_tgt_pos;					// 船首の目標地点(y=0)
	Vector3 m_move_dir;					// 移動開始時の進行方向(XZ)
	float m_accel;						// 加速度
	bool m_is_move;

	public bool IsMove { get { return m_is_move; } }

	public bool IsStop { get { return !m_is_move; } }

	public void Load()
	{
		m_ship = GetComponent<Ship>();
	}

	public void Init()
	{
		m_is_move = false;
		m_clash_tgt_ship = null;
		m_tgt_pos = Vector3.zero;
		m_move_dir = Vector3.zero;
	}

	public void SetAccelration(float accel)
	{
		m_accel = accel;
	}

	/// <summary>
	/// dist is the target minus the ship's head; within ARRIVAL_DISTANCE on XZ it counts as arrived.
	/// </summary>
	public bool IsArrived(Vector3 dist)
	{
		dist.y = 0.0f;
		return dist.sqrMagnitude <= ARRIVAL_DISTANCE * ARRIVAL_DISTANCE;
	}

	public void MoveToTarget(Vector3 tgt_pos)
	{
		tgt_pos.y = 0.0f;
		m_tgt_pos = tgt_pos;
		m_move_dir = XZ(tgt_pos - HeadPosition()).normalized;
		m_is_move = true;
	}

	/// <summary>
	/// Pushes the ship toward the target each frame; once the head reaches or passes it, the ship stops.
	/// </summary>
	public void Exec()
	{
		if (!m_is_move)
		{
			return;
		}

		Vector3 dist = XZ(m_tgt_pos - HeadPosition());
		// 目標を通り過ぎた場合も到着扱い
		if (IsArrived(dist) || Vector3.Dot(dist, m_move_dir) <= 0.0f)
		{
			Stop();
			return;
		}

		AddForce(dist.normalized * m_accel, ForceMode.Acceleration);
	}

	public void AddForce(Vector3 force, ForceMode mode)
	{
		rigidbody.AddForce(force, mode);
	}

	public void AddVelocity(Vector3 add_v)
	{
		rigidbody.velocity += add_v;
	}

	public void Stop()
	{
		bool was_move = m_is_move;
		m_is_move = false;
		rigidbody.velocity = Vector3.zero;

		// 移動中から止まった時だけ通知
		if (was_move && eventStoped != null)
		{
			eventStoped();
		}
	}

	Vector3 HeadPosition()
	{
		return (m_ship != null) ? m_ship.GetHeadPosition() : transform.position;
	}

	static Vector3 XZ(Vector3 v)
	{
		v.y = 0.0f;
		return v;
	}
}
