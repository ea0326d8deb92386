/*
 * Turns a weapon about Y, then runs its queued attack callbacks. Ready resets the state, wraps the
 * start angle once into about -180 to 180, queues the attack, chooses the shorter turn direction
 * and arms it. Exec, called each frame, either interpolates over interval_frame converted to
 * seconds, or, when interval_frame is 0 or less, snaps to the end angle in a single call. Smooth
 * rotation pauses during a skill stop or cut-in. The attacks run once when the turn completes, and
 * then the rotation disarms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponRotation
{
	private const int	MAX_ATTACK = 3;

	private Action<float> m_Rotate;
	private float m_rot_time_base;

	private List<Action> m_Attacks;
	private float m_rot_timer;
	private float m_start_rot_y;
	private float m_end_rot_y;
	private bool m_smoothly;
	private bool m_exec_on;

	public WeaponRotation(Action<float> Rotate, int interval_frame)
	{
		m_Rotate = Rotate;
		m_rot_time_base = BtlFunc.ChangeFrame2Sec(interval_frame, BtlDef.EXCEL_FRAME_RATE);
		// An interval of 0 or fewer frames means an immediate turn.
		m_smoothly = (0 < interval_frame);
		m_Attacks = new List<Action>(MAX_ATTACK);
	}

	public void Init()
	{
		m_Attacks.Clear();
		m_start_rot_y = 0;
		m_end_rot_y = 0;
		m_rot_timer = 0;
		m_exec_on = false;
	}

	public void Exec()
	{
		if (m_exec_on)
		{
			if (m_smoothly)
			{
				Exec_Smoothly();
			}
			else
			{
				Exec_Immediate();
			}
		}
	}

	public void Ready(Action Attack, float start_rot_y, float end_rot_y)
	{
		// Ready throws away any queued attacks and any rotation already in progress.
		Init();

		// Applies only one 360 degree wrap: 270 becomes -90, but 600 becomes only 240.
		if (180.0f < start_rot_y)
		{
			start_rot_y -= 360.0f;
		}
		else if (start_rot_y < -180.0f)
		{
			start_rot_y += 360.0f;
		}

		// With a null attack nothing is armed, and IsUsing stays false.
		if (Attack != null)
		{
			AddAttack(Attack);
			m_start_rot_y = start_rot_y;
			m_end_rot_y = CalcEndRotY(start_rot_y, end_rot_y);
			m_rot_timer = m_rot_time_base;
			m_exec_on = true;
		}
	}

	public bool IsUsing()
	{
		return m_exec_on;
	}

	/// <summary>
	/// Calling AddAttack after Ready adds more callbacks to the same rotation; MAX_ATTACK only sets
	/// the list's starting capacity.
	/// </summary>
	public void AddAttack(Action Attack)
	{
		if (Attack != null)
		{
			m_Attacks.Add(Attack);
		}
	}

	////////////////////////////////////////////////////////////////

	private void Exec_Smoothly()
	{
		BtlMain btlMain = BtlMain.GetBtlMain();
		if (btlMain.m_skill_manager.IsSkillStopMode())
		{// 必殺時、停止中
			return;
		}

		if (btlMain.m_skill_manager.IsSkillPlaying())
		{// 実行中カットイン演出中
			return;
		}

		// The attacks fire on the first call that finds the timer at zero or below.
		if (m_rot_timer <= 0.0f)
		{// 指定の回転終了
			foreach (Action Attack in m_Attacks)
			{
				Attack();
			}
			m_exec_on = false;	// 完了
			return;
		}

		// 回転率を求める
		float t = CalcLerpRate();

		// 回転させる
		float cur_rot_y = Mathf.Lerp(m_start_rot_y, m_end_rot_y, t);
		m_Rotate(cur_rot_y);

		m_rot_timer -= BtlFunc.GetFrameTime();
	}

	private void Exec_Immediate()
	{
		m_Rotate(m_end_rot_y);

		foreach (Action Attack in m_Attacks)
		{
			Attack();
		}

		m_exec_on = false;	// 完了
	}

	private float CalcEndRotY(float start_rot_y, float end_rot_y)
	{
		if (!m_smoothly)
		{// 即時回転
			return end_rot_y;
		}

		// 一番近い回転方向にする
		float left = Mathf.Abs(end_rot_y - start_rot_y);
		// right is the turn that goes through the ±180 seam. From 170 to -170, left is 340 and
		// right is 10+10=20, so the end becomes 170+20=190, which is the same heading as -170.
		// From -170 to 170 the negated value gives -190.
		float right = (180.0f - Mathf.Abs(start_rot_y) + (180.0f - Mathf.Abs(end_rot_y)));
		if (right < left)
		{
			// 逆回転
			if (Mathf.Sign(start_rot_y) < 0)
			{
				right = -right;
			}
			end_rot_y = start_rot_y + right;
		}

		return end_rot_y;
	}

	private float CalcLerpRate()
	{
		// t grows from 0 to 1 as the timer runs down: with a base of 0.5 s and 0.2 s left, t is
		// 0.6.
		return 1.0f - m_rot_timer / m_rot_time_base;
	}
}
