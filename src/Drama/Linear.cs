/*
 * Linear tracks a progress value from 0 to 1 that is driven by real time since Start, so it keeps
 * advancing while game time is scaled or paused. LinearColor builds on it to blend a color and to
 * push the result to every registered widget on each Update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Drama
{
	/// <summary>
	/// 線形補間①
	/// </summary>
	public class Linear
	{
		public float Ratio { get; private set; }
		private float	m_per_add;
		private float	m_realtime_start;

		public Linear()
		{
			Ratio = 1.0f;
			m_per_add = 0.0f;
		}
		
		/// <summary>
		/// 補間の時間を指定する
		/// </summary>
		/// <param name="seconds">Seconds.</param>
		public virtual void	Start(float seconds)
		{
			Ratio = 0.0f;
			m_per_add = 1.0f / seconds;
			m_realtime_start = Time.realtimeSinceStartup;
		}
		/// <summary>
		/// 補間を終了する。値は1になる。
		/// </summary>
		public virtual void	End()
		{
			Ratio = 1.0f;
			m_per_add = 0.0f;
			m_realtime_start = 0.0f;
		}

		public virtual void	Update()
		{
			if (Ratio < 1.0f)
			{
				float add = Time.realtimeSinceStartup - m_realtime_start;
				// Progress is elapsed real seconds times 1/duration, clamped. After Start(2),
				// Ratio is 0.5 one second later and 1 from two seconds on, and at 1 further
				// updates stop.
				float ratio = m_per_add * add;
				Ratio = Mathf.Clamp(ratio, 0.0f, 1.0f);
			}
		}

	}

	/// <summary>
	/// 線形補間②
	/// </summary>
	public class LinearColor : Linear
	{
		public Color	from = Color.white;
		public Color	to = Color.white;
		public Color	Result { get; private set; }

		List<UIWidget> targets;

		private Color	change_amount;

		public LinearColor()
		{
			targets = new List<UIWidget>();
		}

		public void	AddItem(UIWidget item)
		{
			targets.Add(item);
		}

		/// <summary>
		/// 補間の時間を指定する
		/// </summary>
		/// <param name="seconds">Seconds.</param>
		public override void	Start(float seconds)
		{
			base.Start(seconds);

			Result = from;
			// Only this difference is used during the blend, so changing to mid-blend has no
			// effect until the next Start.
			change_amount = to - from;
		}

		public override void	Update()
		{
			base.Update();

			Result = from + change_amount * Ratio;

			foreach(UIWidget w in targets)
			{
				w.color = Result;
			}
		}

		public void	SetColor(Color color)
		{
			foreach(UIWidget w in targets)
			{
				w.color = color;
			}
		}
	}
}
