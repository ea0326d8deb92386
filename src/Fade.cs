/*
 * Fades a full-screen UISprite toward a target color, keeping its state in static fields so that
 * static methods can drive the single instance. Start locks the back key through StaticManager and
 * runs a coroutine that waits out the delay, then sets the start color, the color step per second
 * and the duration. Update then moves the color each frame until the time is reached, snaps to the
 * target, unlocks the back key and calls the done delegates. The collider follows the sprite's
 * visibility.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fade : SingletonBase<Fade>
{
	private static UISprite m_Sprite = null; //フェードに使うUI
	
	private static BoxCollider m_Collider = null; // コライダー

	//フェードで使う変数
	private static Color m_StartColor = Color.clear;
	private static Color m_DestColor = Color.clear;
	private static Color m_DeltaColor = Color.clear;
	/// <summary>
	/// True while no timed fade is running; Update does nothing then.
	/// </summary>
	private static bool m_End = true;
	private static float m_Timer = 0;
	private static float m_FadeTime = 0;
	private static bool m_FadeStart = false;
	private static bool m_Pause = false;

	private static System.Action m_DoneDelegate = null;

	/// <summary>
	/// False from Start until the delayed setup has run, and while a timed fade is in progress.
	/// </summary>
	public static bool IsDone { get { return m_End && !m_FadeStart; } }

	void Update()
	{
		if (m_End) return;

		if (m_Pause) return;

		m_Timer += Time.deltaTime;

		if (m_Timer >= m_FadeTime)
		{
			SetColor(m_DestColor);
			m_End = true;

			StaticManager.UnlockBackKey();

			if (m_DoneDelegate != null) m_DoneDelegate();
		}
		else
		{
			// Linear step: a fade from clear to black over 2 seconds adds half the difference per
			// second, so after 1 second the alpha is 0.5.
			SetColor(m_StartColor + m_DeltaColor * m_Timer);
		}
	}
	
	/// <summary>
	/// 処理を実施中の現在の値をセットする
	/// </summary>
	public static void SetColor(Color color)
	{
		m_Sprite.color = color;
		// 非表示
		if (m_Sprite.color.a <= 0.01f)
		{
			m_Sprite.enabled = false;
			m_Collider.enabled = false;
		}
		// 表示
		else
		{
			m_Sprite.enabled = true;
			m_Collider.enabled = true;
		}
	}
	
	/// <summary>
	/// フェード開始
	/// </summary>
	public static void Start(Color destColor, float time = 1f, float delay = 0f)
	{
		if (Instance == null) return;

		// The collider is turned on during the delay too, before the color starts to change.
		m_Collider.enabled = true;

		Instance._Start(destColor, time, delay);

		StaticManager.LockBackKey();
	}
	
	/// <summary>
	/// フェード中の値を取得
	/// </summary>
	public static Color GetColor()
	{
		return m_Sprite.color;
	}

	/// <summary>
	/// フェード中の透過度を取得
	/// </summary>
	public static float GetAlpha()
	{
		return m_Sprite.color.a;
	}

	public static void Pause()
	{
		m_Pause = true;
	}

	public static void Restart()
	{
		m_Pause = false;
	}

	/// <summary>
	/// 完成時に送るデリゲート
	/// </summary>
	public static void SetDoneDelegate(System.Action dlgt)
	{
		m_DoneDelegate = dlgt;
	}

	public static void AddDoneDelegate(System.Action dlgt)
	{
		m_DoneDelegate += dlgt;
	}

	public static void RemoveDoneDelegate(System.Action dlgt)
	{
		m_DoneDelegate -= dlgt;
	}

	protected override void OnSingletonAwake()
	{
		m_Sprite = GetComponent<UISprite>();
		m_Collider = GetComponent<BoxCollider>();
	}

	protected override void OnSingletonDestroy(){}

	private void _Start(Color destColor, float time, float delay)
	{
		m_FadeStart = true;
		m_Pause = false;
		StartCoroutine(__Start(destColor, time, delay));
	}

	private static IEnumerator __Start(Color destColor, float time, float delay)
	{
		yield return new WaitForSeconds(delay);

		m_DestColor = destColor;

		// If an earlier fade is still running, its back-key lock is released here, because that
		// fade will not reach its own unlock in Update and this new fade holds the lock Start just
		// took.
		if (!m_End) StaticManager.UnlockBackKey();

		// A zero or negative time applies the target color at once instead of starting a timed
		// fade.
		if (time <= 0f)
		{
			SetColor(destColor);
			m_End = true;
			StaticManager.UnlockBackKey();
		}
		else
		{
			m_StartColor = m_Sprite.color;
			m_DestColor = destColor;
			// Color change per second, which Update multiplies by the elapsed time.
			m_DeltaColor = (m_DestColor - m_StartColor) / time; //差分
			m_Timer = 0f;
			m_FadeTime = time;
			m_End = false;
		}
		m_FadeStart = false;
	}
}
