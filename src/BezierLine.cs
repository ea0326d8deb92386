using UnityEngine;

/// <summary>
/// A map route drawn along a quadratic Bezier curve from m_start_v over m_controll_v to m_end_v, in
/// map units that are SCALE apart on the local x/z plane, as MapShip moves along the same curve. The
/// line is made of this object's children, laid evenly along the curve and turned along it; only
/// those between MinRate and MaxRate are shown. m_endpoint is the curve point at MaxRate, where the
/// drawn line ends. Unless m_is_position_fixed, the children follow the points every frame.
/// </summary>
public class BezierLine : MonoBehaviour
{
	const float SCALE = 320f;

	public Vector2 m_start_v;
	public Vector2 m_controll_v;
	public Vector2 m_end_v;
	public bool m_is_position_fixed = false;
	public Vector2 m_endpoint;

	float m_min_rate = 0f;
	float m_max_rate = 1f;
	Transform[] m_samples;

	public float MinRate
	{
		get { return m_min_rate; }
		set { m_min_rate = Mathf.Clamp01(value); MeshChanged(); }
	}

	public float MaxRate
	{
		get { return m_max_rate; }
		set { m_max_rate = Mathf.Clamp01(value); MeshChanged(); }
	}

	public static Vector2 BezierCurve(float t, Vector2 p0, Vector2 cp, Vector2 p1)
	{
		float u = 1f - t;
		return u * u * p0 + 2f * u * t * cp + t * t * p1;
	}

	/// <summary>
	/// Takes the children again and lays them along the curve.
	/// </summary>
	public void SamplesChanged()
	{
		int count = transform.childCount;
		m_samples = new Transform[count];
		for (int i = 0; i < count; ++i)
		{
			m_samples[i] = transform.GetChild(i);
			float t = GetRate(i);
			Vector2 v = BezierCurve(t, m_start_v, m_controll_v, m_end_v);
			// Derivative of the curve, for the direction the piece points in.
			Vector2 d = 2f * (1f - t) * (m_controll_v - m_start_v) + 2f * t * (m_end_v - m_controll_v);
			m_samples[i].localPosition = new Vector3(v.x * SCALE, 0f, v.y * SCALE);
			if (d != Vector2.zero)
			{
				m_samples[i].localRotation = Quaternion.LookRotation(new Vector3(d.x, 0f, d.y));
			}
		}
		MeshChanged();
	}

	/// <summary>
	/// Shows the part of the line between MinRate and MaxRate.
	/// </summary>
	public void MeshChanged()
	{
		m_endpoint = BezierCurve(m_max_rate, m_start_v, m_controll_v, m_end_v);
		if (m_samples == null) { return; }
		for (int i = 0; i < m_samples.Length; ++i)
		{
			float t = GetRate(i);
			m_samples[i].gameObject.SetActive(m_min_rate <= t && t <= m_max_rate);
		}
	}

	float GetRate(int index)
	{
		return (m_samples.Length <= 1) ? 0f : (float)index / (m_samples.Length - 1);
	}

	void Update()
	{
		if (!m_is_position_fixed) { SamplesChanged(); }
	}
}
