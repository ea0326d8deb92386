/*
 * Fades a UIRect's alpha in or out over a set time with a coroutine and reports the end through
 * eventFadeEnd. The state moves from FADING_IN to IN, or from FADING_OUT to OUT. Init takes the
 * starting state from the current alpha.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIRect))]
public class UIComponentFader : MonoBehaviour
{
	public enum DIRECTION {
		IN,
		OUT,
	}

	public enum STATE {
		FADING_IN,
		IN,
		FADING_OUT,
		OUT,
	}

	public event System.Action<DIRECTION> eventFadeEnd;
	private UIRect m_rect;
	private float m_timer;
	private float m_elapsed_sec;

	[SerializeField]
	private float m_FadeSec = 0.5f;
	private STATE m_state = STATE.OUT;
	
	public bool IsFading
	{
		get
		{
			return CurrentState == STATE.FADING_IN || CurrentState == STATE.FADING_OUT;
		}
	}
	
	public STATE CurrentState
	{
		get { return this.m_state; }
	}

	// Use this for initialization
	void Awake()
	{
		this.m_rect = this.GetComponent<UIRect>();

		// The empty handler keeps eventFadeEnd non-null, so Fade can invoke it without a check.
		eventFadeEnd += delegate( DIRECTION dir )
		{
			return;
		};

		if (this.m_rect == null)
		{
			Destroy(this);
		}

		this.Init();
	}

	public void SetAlpha(float alpha)
	{
		this.m_rect.alpha = alpha;
	}

	// Initialize
	public void Init()
	{
		if (m_rect == null)
		{
			return;
		}

		// Check value
		if (0 == m_rect.alpha)
		{
			// FadeOut
			m_state = STATE.OUT;
		}
		else
		{
			// FadeIn
			m_rect.alpha = 1;
			m_state = STATE.IN;
		}
	}

	// Start Fade
	public void StartFade(DIRECTION dir)
	{
		this.StartFade(dir, this.m_FadeSec);
	}

	public void StartFade(DIRECTION dir, float seconds)
	{
		m_timer = seconds;

		// An inactive object cannot run coroutines, so the fade is skipped, although the duration
		// is still stored.
		if(this.gameObject.activeSelf)
		{
			StartCoroutine( Fade( dir ) );
		}
	}

	private System.Collections.IEnumerator Fade(DIRECTION dir)
	{
		m_elapsed_sec = 0.0f;
		float add_alpha = 0.0f;
		float start_alpha = m_rect.alpha;
		if(dir == DIRECTION.IN)
		{
			// Uses a linear rate towards the target. For example, from alpha 0.2 over 0.5 s the
			// rate is 1.6 per second, giving 0.6 after 0.25 s.
			add_alpha = (1.0f - start_alpha) / m_timer;
			m_state = STATE.FADING_IN;
		}
		else
		{
			add_alpha = (0.0f - start_alpha) / m_timer;
			m_state = STATE.FADING_OUT;
		}
	
		while ( m_elapsed_sec < m_timer )
		{
			// Unscaled time keeps fades running while Time.timeScale is 0.
			m_elapsed_sec += Time.unscaledDeltaTime;
		
			var alpha = start_alpha + add_alpha * m_elapsed_sec;
			// The last frame can overshoot the duration, so alpha is clamped to the 0 to 1 range.
			alpha = Mathf.Clamp( alpha, 0f, 1.0f );
			m_rect.alpha = alpha;
			
			yield return null;
		}
		
		if ( dir == DIRECTION.IN )
		{
			m_state = STATE.IN;
		}
		else
		{
			m_state = STATE.OUT;
		}
		eventFadeEnd( dir );
	}
}
