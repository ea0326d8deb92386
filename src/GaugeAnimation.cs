/*
 * Animates a sprite gauge and a "value/max" label from one value to another, upward or downward.
 * Play stores the range and starts playback, and Update then calls Increase each frame. Increase
 * adds a step, redraws, and either counts a wrap or finishes. In count-up mode the gauge wraps at
 * each multiple of gauge_max, and each wrap raises m_gauge_count and passes it to the count-up
 * delegate. Otherwise the value stops at max, unless m_max_over lets the label show a larger value
 * in colour. Complete draws the final value, disables the component and calls the completion
 * delegate.
 */
using System;
using UnityEngine;


public class GaugeAnimation : MonoBehaviour
{
	public UISprite m_gauge;
	public UILabel m_label;

	public float m_duration = 0.8f;
	public string m_label_total_format = "{0}/{1}";
	public string m_label_value_format = "{0:#,0}";
	/// <summary>
	/// This prefix is put in front of label values above max when m_max_over is set; ColorChange
	/// closes it with "[-]".
	/// </summary>
	public string m_color_code = "[00ffff]";

	float m_from;
	float m_to;
	float m_max;
	bool m_countup;
	public bool m_max_over;

	float m_value;
	bool m_is_playing;
	int m_gauge_count;

	Action<int> m_CountUpDelegate;
	Action m_CompDelegate;

	public bool IsPlaying { get { return m_is_playing; } }

	public Action<int> CountUpDalegate { get { return m_CountUpDelegate; } set { m_CountUpDelegate = value; } }
	public Action CompDelegate { get { return m_CompDelegate; } set { m_CompDelegate = value; } }

	void Update()
	{
		if (m_is_playing)
		{
			Increase();
		}
	}

	public void Set(UISprite gauge = null, UILabel label = null, float duration = 0)
	{
		SetGauge(gauge);
		SetLabel(label);
		SetDuration(duration);
	}

	public void SetGauge(UISprite gauge)
	{
		if (gauge != null)
		{
			m_gauge = gauge;
		}
	}

	public void SetLabel(UILabel label)
	{
		if (label != null)
		{
			m_label = label;
		}
	}

	public void SetFormat(string value_format, string total_format)
	{
		m_label_value_format = value_format;
		m_label_total_format = total_format;
	}

	public void SetDuration(float duration)
	{
		// A zero or negative duration keeps the current one, so Set's default of 0 leaves
		// m_duration unchanged.
		if (duration > 0)
		{
			m_duration = duration;
		}
	}

	public void Play(float from, float to, float gauge_max, bool countup = false, Action<int> callback_countup = null, Action callback_comp = null)
	{
		enabled = true;
		m_from = from;
		m_to = to;
		m_max = gauge_max;
		m_countup = countup;

		// m_value is the offset already travelled from m_from, so the drawn position is m_from +
		// m_value.
		m_value = 0;

		// Null callbacks leave earlier delegates registered, so a callback passed to a previous
		// Play can still fire.
		if (callback_comp != null)
		{
			CompDelegate = callback_comp;
		}

		if (callback_countup != null)
		{
			CountUpDalegate = callback_countup;
		}

		m_gauge_count = 0;

		m_is_playing = true;
	}

	private void Increase()
	{
		m_value += FrameValue();

		SetAmount(m_from + m_value, m_max);
		SetLabelValue(m_from + m_value, m_max);

		if (!IsEnd())
		{
			if (IsLimit())
			{
				if (m_countup)
				{
					CountUp();
				}
				else
				{
					Complete();
				}
			}
		}
		else
		{
			Complete();
		}
	}

	private float FrameValue()
	{
		var total = endValue() - startValue();
		// Each gauge segment, full or partial, takes about m_duration seconds; for 50 to 250 with
		// max 100, the spans are 50 (50 to 100), then 100, then 50 (0 to 50), each covered in 0.8
		// s.
		return total * Time.deltaTime / m_duration;
	}

	private float startValue()
	{
		if (m_to > m_from)
		{
			if (m_gauge_count > 0)
			{
				return 0;
			}

			if (CorrectCount() > 0)
			{
				return 0;
			}

			// Only the first segment starts at m_from's place within the bar; later segments start
			// at an edge.
			return m_from % m_max;
		}
		else
		{
			if (m_gauge_count > 0)
			{
				return m_max;
			}

			if (CorrectCount() > 0)
			{
				return m_max;
			}

			return m_from % m_max;
		}
	}

	private float endValue()
	{
		if (m_to > m_from)
		{
			if (CorrectCount() > m_gauge_count)
			{
				return m_max;
			}

			return m_to % m_max;
		}
		else
		{
			if (CorrectCount() > m_gauge_count)
			{
				return 0;
			}

			return m_to % m_max;
		}
	}

	private bool IsEnd()
	{
		if (m_to > m_from)
		{
			if (m_from + m_value >= m_to)
			{
				return true;
			}
		}
		else
		{
			if (m_from + m_value <= m_to)
			{
				return true;
			}
		}

		return false;
	}

	private bool IsLimit()
	{
		// Without count-up, reaching max ends playback unless m_max_over allows going past it.
		if (!m_countup && m_from + m_value >= m_max)
		{
			if (!m_max_over)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		if (m_to > m_from)
		{
			// A wrap fires when the position within the bar passes the next multiple of max; from
			// 50 with max 100, the first wrap comes at m_value 50 because 50 + 50 >= 100 * 1.
			if (m_from % m_max + m_value >= m_max * (m_gauge_count + 1))
			{
				return true;
			}
		}
		else
		{
			// Downward wraps use negative multiples; from 250 with max 100, the first wrap comes
			// at m_value -50, when 50 - 50 <= 0.
			if (m_from % m_max + m_value <= -m_max * m_gauge_count)
			{
				return true;
			}
		}

		return false;
	}

	private void CountUp()
	{
		m_gauge_count++;

		OnCountUp();
	}

	private void Complete()
	{
		if (m_countup)
		{
			// Increase checks IsEnd before IsLimit, so a wrap that falls on the final frame is
			// counted here, adding one at most.
			if (m_gauge_count < CorrectCount())
			{
				CountUp();
			}

			SetAmount(m_to, m_max);
			SetLabelValue(m_to, m_max);
		}
		else
		{
			if (m_to > m_max)
			{
				SetAmount(m_max, m_max);

				if (m_max_over)
				{
					SetLabelValue(m_to, m_max);
				}
				else
				{
					SetLabelValue(m_max, m_max);
				}
			}
			else
			{
				SetAmount(m_to, m_max);
				SetLabelValue(m_to, m_max);
			}
		}

		m_is_playing = false;
		enabled = false;

		OnComplete();
	}

	private int CorrectCount()
	{
		// The casts truncate, so for 50 to 250 with max 100 the count is 2 - 0 = 2 wraps.
		var from_count = (int)(m_from / m_max);
		var to_count = (int)(m_to / m_max);

		if (m_to > m_from)
		{
			return to_count - from_count;
		}
		else
		{
			return from_count - to_count;
		}
	}

	public void SetAmount(float value, float max)
	{
		if (m_gauge != null)
		{
			if (m_countup)
			{
				// Count-up shows only the part within the current bar: 250 of 100 fills 0.5, and
				// an exact multiple such as 300 shows empty.
				m_gauge.fillAmount = (value % max) / max;
			}
			else
			{
				m_gauge.fillAmount = value / max;
			}
		}
	}

	public void SetLabelValue(float value, float max)
	{
		// The value is truncated to int before formatting; the default "{0:#,0}" adds thousands
		// separators.
		var value_text = string.Format(m_label_value_format, (int)value);

		if (m_max_over)
		{
			if (value > max)
			{
				ColorChange(ref value_text);
			}
		}

		var max_text = string.Format(m_label_value_format, (int)max);
		m_label.text = string.Format(m_label_total_format, value_text, max_text);
	}

	private void ColorChange(ref string text)
	{
		text = m_color_code + text + "[-]";
	}

	private void OnCountUp()
	{
		if (CountUpDalegate != null)
		{
			// The count is passed after it has been raised, so the first wrap reports 1.
			CountUpDalegate(m_gauge_count);
		}
	}

	private void OnComplete()
	{
		if (CompDelegate != null)
		{
			CompDelegate();
		}
	}
}
