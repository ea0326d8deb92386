/*
 * Tutorial step that finds the first active pub icon, focuses it in 3D and pans the camera to it.
 * Once the 0.2-second move timer runs out, it adds an arrow under the focus circle. A tap on the
 * focus ends the step, but only after that timer has been reached.
 */
using UnityEngine;

/// <summary>
/// 酒保に見せるまで
/// </summary>
public class TutorialSim1_Pub_1 : TutorialSimBase
{
	Drama.TimeCounter	timer;

	SimIcon				m_target_icon;

	public TutorialSim1_Pub_1()
	{
		m_sim_main = SimMain.GetSimMain();

		m_proc.Func = TapPubIcon;
	}

	void TapPubIcon()
	{
		m_target_icon = null;

		// 酒保をさがす
		foreach (SimIcon icon in m_sim_main.GetIconManager.m_sim_icon_)
		{
			if(icon.gameObject.activeSelf && icon.m_icon_type == SIM_ICON_TYPE.PUB)
			{
				m_target_icon = icon;
				break;
			}
		}

		var coll = m_target_icon.gameObject.GetComponent<BoxCollider>();

		m_focus = FocusCircle.Create();
		System.Action<GameObject> scale_finished = (obj) =>
		{
			// Taps during the camera move are ignored, and the focus and arrow stay in place until
			// the timer has run out.
			if (timer.IsReached == false)
			{
				return;
			}

			this.DestroyFocusArrow();
			m_done = true;
			return;
		};

		m_focus.SetTarget_3D(m_target_icon.gameObject, (int)(coll.size.x * 2.5f), (int)(coll.size.y * 2.5f), Vector3.up * 15f, (int)coll.size.x * 2, (int)coll.size.y * 2, scale_finished);

		// カメラを動かす
		float move_time = 0.2f;

		Vector3 vec = m_target_icon.m_target_obj.transform.position;
		m_sim_main.GetCamera.MoveHorizontal(vec, m_sim_main.GetCamera.gameObject.transform.rotation, m_sim_main.GetCamera.camera.orthographicSize, move_time, UITweener.Method.EaseInOut);

		timer = new Drama.TimeCounter(move_time, true);

		m_proc.Func = WaitMoveCamera;
	}

	void WaitMoveCamera()
	{
		if (timer.IsReached == false)
		{
			return;
		}

		// 矢印を出してOKかな
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Bottom, Vector3.up * 40f);

		m_proc.Func = null;

	}
}
