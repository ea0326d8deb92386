/*
 * Opens the info window at most once per run. A no-more flag in PlayerPrefs suppresses it until
 * the first check after 5 AM that follows the last showing, and each close stores the current
 * time.
 */
using System;
using UnityEngine;

public class TodayInfo {

	private static bool m_done     = false;
	
	private static bool m_no_more  = false;
	

	public static bool IsDone()
	{
		return m_done;
	}

	public static void Check()
	{
		m_no_more = (PlayerPrefs.GetInt("TODAY_INFO_NOMORE", 0) == 1);
		string matchdatestr = PlayerPrefs.GetString("TODAY_INFO_TIME", "NONE");
		if (matchdatestr != "NONE")
		{
			DateTime matchdate = DateTime.Parse(matchdatestr);
			DateTime crnttime  = TimeUtil.Now;
			DateTime q = crnttime.Date.AddHours(5.0d);	// AM5Timeで区切りたいだけ
			// Example: shown yesterday at 23:00 and checked now at 06:00, q is today at 05:00, so
			// the flag is cleared.
			if (matchdate < q && crnttime > q)
			{
				m_no_more = false;
				PlayerPrefs.SetInt("TODAY_INFO_NOMORE", 0);
			}
		}
        else
        {
			// Stringがないなら0で埋めておいてあげる
			PlayerPrefs.SetInt("TODAY_INFO_NOMORE", 0);
        }

		if (!m_done && !m_no_more)
		{
		    InfoWindow.Open(()=>{
		        m_done = true;
				DateTime crnttime = TimeUtil.Now;
				PlayerPrefs.SetString("TODAY_INFO_TIME", crnttime.ToString());
		    }, null);
		}
		else
		{
			//１日一回に設定したら多分関係ないだろうけど、今日すでにウィンドウが開かれているのを知っているならもう開かない
			m_done = true;
		}
	}
}
