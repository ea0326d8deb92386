/*
 * Fades a full-screen widget between colors and keeps all state static, so calls work through the
 * one instance. Start blocks input through the collider at once and locks the back key. After the
 * delay, the coroutine either sets the color at once or records the start color, the target and
 * the change per second. Update then steps the color until the fade time runs out, and each
 * finished change unlocks the back key once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ローディング表示。Fade と同じ使い方で、白で表示、透明で非表示になる。状態は static で一つだけ
/// </summary>
public class Loading : SingletonBase<Loading>
{
	[SerializeField]
	private GameObject m_Indicator = null;	// ローディング中の表示(くるくる等)

	private static UIWidget m_Widget = null;
	private static BoxCollider m_Collider = null;
	private static GameObject s_Indicator = null;

	private static Color m_Color = Color.clear;
	private static Color m_StartColor = Color.clear;
	private static Color m_DestColor = Color.clear;
	private static Color m_DeltaColor = Color.clear;
	private static bool m_End = true;
	private static float m_Timer = 0;
	private static float m_FadeTime = 0;
	private static bool m_FadeStart = false;

	public static bool IsDone { get { return m_End && !m_FadeStart; } }

	void Update()
	{
		if (m_End) return;

		m_Timer += Time.deltaTime;
		if (m_Timer >= m_FadeTime)
		{
			SetColor(m_DestColor);
			m_End = true;
			StaticManager.UnlockBackKey();
		}
		else
		{
			// The change is linear: a fade from clear to white over 2 s adds 0.5 per second to
			// each channel, so alpha is 0.5 at 1 s.
			SetColor(m_StartColor + m_DeltaColor * m_Timer);
		}
	}

	/// <summary>
	/// 現在の色をセットする。ほぼ透明なら表示と入力ブロックを消す
	/// </summary>
	public static void SetColor(Color color)
	{
		m_Color = color;
		// An alpha of 0.01 or less hides the widget, the collider and the indicator, so a fade to
		// clear ends with input open again.
		bool show = color.a > 0.01f;
		if (m_Widget != null)
		{
			m_Widget.color = color;
			m_Widget.enabled = show;
		}
		if (m_Collider != null) m_Collider.enabled = show;
		if (s_Indicator != null) s_Indicator.SetActive(show);
	}

	public static Color GetColor()
	{
		return m_Color;
	}

	/// <summary>
	/// 表示/非表示を time 秒かけて始める
	/// </summary>
	public static void Start(Color destColor, float time = 1f, float delay = 0f)
	{
		if (Instance == null) return;

		if (m_Collider != null) m_Collider.enabled = true;
		Instance._Start(destColor, time, delay);
		StaticManager.LockBackKey();
	}

	protected override void OnSingletonAwake()
	{
		m_Widget = GetComponent<UIWidget>();
		m_Collider = GetComponent<BoxCollider>();
		s_Indicator = m_Indicator;
	}

	private void _Start(Color destColor, float time, float delay)
	{
		// IsDone stays false through the delay, because the coroutine clears m_FadeStart only
		// after it has set up the change.
		m_FadeStart = true;
		StartCoroutine(__Start(destColor, time, delay));
	}

	private static IEnumerator __Start(Color destColor, float time, float delay)
	{
		yield return new WaitForSeconds(delay);

		// A running change that is replaced never reaches its own unlock, so it is released here.
		if (!m_End) StaticManager.UnlockBackKey();

		if (time <= 0f)
		{
			SetColor(destColor);
			m_End = true;
			StaticManager.UnlockBackKey();
		}
		else
		{
			m_StartColor = m_Color;
			m_DestColor = destColor;
			m_DeltaColor = (m_DestColor - m_StartColor) / time;
			m_Timer = 0f;
			m_FadeTime = time;
			m_End = false;
		}
		m_FadeStart = false;
	}
}
