using System;
using UnityEngine;

public class TimeManager
{
	/// <summary>
	/// サーバ時間
	/// </summary>
	private static long m_ServerTime;

	/// <summary>
	/// サーバ時間を設定したタイミングの起動からの経過時間
	/// </summary>
	private static float m_ServerTimeSetTime;

	/// <summary>
	/// サーバ時間を設定したタイミングの現在時刻
	/// </summary>
	private static DateTime m_ServerTimeSetDate;

	/// <summary>
	/// サーバ時間
	/// </summary>
	public static long ServerTime
	{
		get
		{
			return m_ServerTime;
		}
		set
		{
			m_ServerTime = value;
			// Records real time at assignment so CurrentTime can advance from it.
			m_ServerTimeSetTime = Time.realtimeSinceStartup;
			m_ServerTimeSetDate = DateTime.Now;
		}
	}

	/// <summary>
	/// サーバ時間を設定したタイミングの現在時刻
	/// </summary>
	public static DateTime ServerTimeSetDate
	{
		get
		{
			return m_ServerTimeSetDate;
		}
	}

	/// <summary>
	/// 現在時刻を返す
	/// </summary>
	public static long CurrentTime
	{
		get
		{
			// Elapsed seconds are cast to long before multiplying, so time advances in whole
			// seconds: 2.7 s elapsed adds 2000 ms.
			return ServerTime + (long)(Time.realtimeSinceStartup - m_ServerTimeSetTime) * 1000;
		}
	}
}
