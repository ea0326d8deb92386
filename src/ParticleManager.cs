/*
 * Plays a group of particle systems for a set time, then stops their emission and runs an optional
 * callback. A m_duraration of 0 means no timer is running.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour 
{
	public ParticleSystem[] m_particles;

	public void StartWithDuraration( float duraration, System.Action finish = null )
	{
		m_duraration = duraration;
		m_timer = 0.0f;

		m_finish_delegate = finish;

		foreach (var ps in m_particles) {
			ps.Clear ();
			ps.Play ();
			ps.enableEmission = true;
                }
	}

	void Start()
	{
		foreach (var ps in m_particles) {
			ps.Clear ();
			ps.Stop ();
                }
	}

	void OnEnable ()
	{
		// Re-enabling clears and stops every system, so playback restarts only through
		// StartWithDuraration.
		Start();
	}

	void Update()
	{
		// A duration of 0 plays the particles but never stops them or calls back.
		if (m_duraration != 0.0f) {
			m_timer += Time.deltaTime;

			if (m_timer > m_duraration) {
				foreach (var ps in m_particles) {
					ps.enableEmission = false;
				}

				// Clearing the duration makes the stop and the callback happen once.
				m_duraration = 0.0f;

				if( m_finish_delegate != null )
				{
					m_finish_delegate();
				}
			}
		}
	}

	public bool IsPlaying()
	{
		foreach (var ps in m_particles) {
			// Stays true after emission stops until the last live particle dies.
			if( ps.particleCount > 0 )
			{
				return(true);
			}
		}
		return(false);
	}

	private System.Action m_finish_delegate;
	private float m_duraration;
	private float m_timer;
}
