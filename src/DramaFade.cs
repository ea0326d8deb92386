/*
 * Fades a UI sprite toward a target color over time, and turns the sprite and its collider off
 * once alpha is near zero. Begin starts a coroutine that waits out the delay and then either sets
 * the color at once or records the start, target and per-second step. Update then moves the color
 * each frame until the time runs out and calls the done delegates. Pause halts progress without
 * resetting the timer.
 */
using UnityEngine;
using System.Collections;

public class DramaFade : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Sprite;

	[SerializeField]
	private BoxCollider m_Collider;
	
	private float m_Timer;
	
	/// <summary>
	/// Each DramaFade keeps its own start, target and step colors.
	/// </summary>
	private Color m_StartColor = Color.clear;
	private Color m_DestColor  = Color.clear;
	private Color m_DeltaColor = Color.clear;
	
	private float m_FadeTime;

	/// <summary>
	/// Starting true keeps Update idle until a timed fade begins.
	/// </summary>
	private bool m_End = true;

	private bool m_FadeStart = false;

	public bool IsDone
	{
		// False from Begin until the delay ends and the fade completes, so callers can wait on it
		// even during the delay.
		get { return m_End && m_FadeStart == false; }
	}
	
	void Update()
	{
		if( m_End ) {
			return ;
		}
		
		if( m_Pause ) {
			return ;
		}
		
		m_Timer += Time.deltaTime;
		
		// The last frame snaps exactly to the target, so a long frame never overshoots. Done
		// delegates fire only on this timed path, not for a zero-length fade.
		if( m_Timer >= m_FadeTime )
		{
			SetColor( m_DestColor );
			m_End = true;

			if( m_DoneDelegate != null ) {
				m_DoneDelegate();
			}
			
			return ;
		}

		// Linear step: fading alpha from 0 to 1 over 2 seconds gives 0.5 per second, so after 0.5
		// seconds alpha is 0.25.
		SetColor( m_StartColor + m_DeltaColor * m_Timer );
	}

	private bool m_Pause = false;

	public void SetColor( Color color )
	{
		m_Sprite.color = color;

		// At alpha 0.01 or less, both the sprite and the collider are disabled.
		if( m_Sprite.color.a <= 0.01f )
		{
			m_Sprite.enabled = false;
			m_Collider.enabled = false;
		}
		else
		{
			m_Sprite.enabled = true;
			m_Collider.enabled = true;
		}
	}
	
	public void Begin( Color destColor, float time=1, float delay=0 )
	{
		// The collider is on during the delay even if the sprite is clear, until SetColor next
		// runs.
		m_Collider.enabled = true;
		_Start( destColor, time, delay );
	}

	public Color GetColor()
	{
		return m_Sprite.color;
	}

	public float GetAlpha()
	{
		return m_Sprite.color.a;
	}

	public void Pause() {
		m_Pause = true;
	}

	public void Restart()
	{
		m_Pause = false;
	}

	private System.Action m_DoneDelegate;
	public void SetDoneDelegate( System.Action dlgt ) {
		m_DoneDelegate = dlgt;
	}
	public void AddDoneDelegate( System.Action dlgt ) {
		// Combine appends, so adding the same action twice runs it twice; Remove takes out the
		// last added copy.
		m_DoneDelegate = ( System.Action )System.Delegate.Combine( m_DoneDelegate, dlgt );
	}
	public void RemoveDoneDelegate( System.Action dlgt ) {
		m_DoneDelegate = ( System.Action )System.Delegate.Remove( m_DoneDelegate, dlgt );
	}

	void _Start( Color destColor, float time, float delay )
	{
		m_FadeStart = true;
		m_Pause = false;
		// A second Begin starts another coroutine without stopping the first; whichever ends its
		// delay last sets the final state.
		StartCoroutine( __Start( destColor, time, delay ) );
	}

	IEnumerator __Start( Color destColor, float time, float delay )
	{
		yield return new WaitForSeconds( delay );

		m_DestColor = destColor;

		if( time <= 0  )
		{
			SetColor( destColor );
			m_End = true;
		}
		else
		{
			// Starts from the sprite's current color, so a new fade continues from wherever an
			// earlier one stopped.
			m_StartColor = m_Sprite.color;
			m_DestColor = destColor;
			m_DeltaColor = ( m_DestColor - m_StartColor ) / time;
			m_Timer = 0;
			m_FadeTime = time;
			m_End = false;
		}
		m_FadeStart = false;
	}
}
