using UnityEngine;
using System.Collections.Generic;

/*
 * @Brief マニュアルで回したい時は0にしてここにセットして
 * 				SetFlag(true) を呼べばok
 * 	ゲーム、タイムスケール中でも一定のアニメーション再生速度で回せる
 */
public class ParticleSystemTimeScale : MonoBehaviour
{
	/// <summary>
	/// Start creates an empty list only when none has been assigned, so items added earlier,
	/// including through the Inspector, are kept.
	/// </summary>
	public List<ParticleSystem> m_ps_list = null;
	private bool m_flag = false;
	public void SetFlag(bool flag)
	{
		m_flag = flag;
	}
	void Awake()
	{
	}
	void Start()
	{
		if( m_ps_list == null )
			m_ps_list = new List<ParticleSystem>();
	}
	void Update()
	{
		if(m_flag == false)
			return;

		foreach(var p in m_ps_list)
		{
			if( p == null )
				continue;
			//常に一定のアニメーション再生速度で回されるようになる。
			p.Simulate(BtlFunc.GetFrameTimeConst(), true, false);
		}
	}
	public void SetPlayParticle()
	{
		foreach(var p in m_ps_list)
		{
			if( p == null )
				continue;
			p.Play();
		}
	}
}
