/*
 * Holds a battle's result figures; the constructor gives m_got_resouce one slot per RESOURCE_TYPE
 * value and leaves the other arrays null.
 */
using System;
using UnityEngine;

public class GameResultData
{
	public int m_got_star_count;

	public int[] m_got_resouce;

	public float m_destruction_rario;

	public long[] m_user_ship_id;

	public float[] m_atk_pos_x;

	public float[] m_atk_pos_y;

	public int m_got_item_count;

	public int m_sp_item_count;

	public GameResultData()
	{
		int length = Enum.GetValues(typeof(RESOURCE_TYPE)).Length;
		this.m_got_resouce = new int[length];
	}
}
