/*
 * A sprite that tracks a target GameObject on every Exec, placed at the target position plus an
 * offset chosen by Set, SetSkillTarget or SetConditionTarget.
 */
using UnityEngine;

// エフェクトなどを発生するためのマーク
public class BtlTargetMark : BtlSpriteBase
{
	public GameObject m_obj = null;
	private Vector3 m_pos = Vector3.zero;
	private float m_counter = 0.0f;
	public Vector3 m_offset_pos = Vector3.zero;
	public float m_offset_camera_z = 0.0f;


	public BtlTargetMark() { }

	public override void Init()
	{
		base.Init();
		m_obj = null;
		m_offset_camera_z = 0;
	}

	public override void Exec()
	{
		m_counter += BtlFunc.GetFrameTime(false);

		m_pos = m_obj.transform.position;

		if(BtlMain.GetBtlMain() != null)
		{
			// A negative m_offset_camera_z pulls the mark toward the camera. Only
			// SetConditionTarget sets it to -15; Set and SetSkillTarget leave it as it is, and
			// Init clears it.
			m_pos += m_offset_pos + BtlMain.GetBtlMain().m_btl_camera.m_camera.transform.forward * m_offset_camera_z;
		}

		transform.position = m_pos;
	}

	public void Set(GameObject obj, int count)
	{
		m_offset_pos = Vector3.zero;

		// Slots fill three per row. Count 1 gives x 0, count 2 gives x -2 and count 3 gives x 2,
		// all at y 3; count 4 starts the next row at y 4.
		int x_count = (count-1) % 3 - 1;
		int y_count = (count-1) / 3 - 1;	// 追加分に対してさらに-1

		if(x_count == -1) { x_count = 0; } else if(x_count == 0) { x_count = -1; }

		m_offset_pos.x = x_count * 2;
		m_offset_pos.y = y_count + 4;
		m_obj = obj;
		SetActive(true);
		CalcBillboard();
	}

	// 黄色丸をスキルのターゲットの上に置く
	public void SetSkillTarget(GameObject obj)
	{
		if(obj == null) { return; }

		m_offset_pos = Vector3.zero;

		m_offset_pos.y = 14;
		m_obj = obj;
		SetActive(true);
		CalcBillboard();
	}

	public void SetConditionTarget(GameObject obj)
	{
		if(obj == null) { return; }

		m_offset_pos = Vector3.zero;

		m_offset_pos.y = 14;
		m_offset_camera_z = -15;
		m_obj = obj;
		SetActive(true);
		CalcBillboard();
	}

	public void Reset()
	{
		m_obj = null;
		SetActive(false);
	}
}
