/*
 * Tracks hit points: Add clamps the total to 0..m_max_hp, and GetRatio returns 0 when the maximum
 * is 0.
 */
using UnityEngine;

public class LifePoint
{
	public int m_max_hp;

	public int m_hp;

	public float GetRatio()
	{
		if (this.m_max_hp == 0)
		{
			return 0f;
		}
		return (float)this.m_hp / (float)this.m_max_hp;
	}

	public void Add(int add)
	{
		this.m_hp += add;
		this.m_hp = Mathf.Clamp(this.m_hp, 0, this.m_max_hp);
	}
}
