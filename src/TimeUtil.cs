using System;

/// <summary>
/// 日付関係のUtil
/// 
/// 文字列フォーマットは
/// http://msdn.microsoft.com/ja-jp/library/8kb3ddd4.aspx
/// を参照ください。
/// 
/// <!>UNITY_IPHONEの場合は日付フォーマットがNSDate
/// yyyyとすると、2008年は4008年とかになりますので
/// 小文字のyyyy指定してください。
/// </summary>
public class TimeUtil {
    public enum TIME_TYPE
    {
        HHHMMSS, HHMMSS, MMSS, DHHMMSS, DHHMM,
    }

    public enum DATE_TYPE
    {
        DATETIME,
        DATETIME_S,
        DATE,
        TIME_S,
        TIME,
    }

	public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static DateTime Now
	{
		get
		{
			// Server milliseconds from TimeManager.CurrentTime, shifted by +9 hours.
			return GetDateTime(TimeManager.CurrentTime, true);
		}
	}

	//###################################################
	// - 各変換メソッド系
	//###################################################
	// サーバ時間のuIntから
	static public DateTime ServerTime2DateTime(long server_tm)
	{
		return GetDateTime( server_tm, true ) ;
	}

    /// <summary>
    /// millisecondからGMT or JSTの日付情報を作成
    /// </summary>
    /// <param name="millisecond"></param>
    /// <param name="jst">JSTならtrueを設定。falseならGMT</param>
    /// <returns>DateTime</returns>
    public static DateTime GetDateTime(long millisecond, bool jst = true)
    {
        // Counts from 1970-01-01 with DateTimeKind.Unspecified, unlike UNIX_EPOCH. With jst the
        // result is moved 9 hours and formats as that wall-clock time whatever the device zone is,
        // e.g. 0 ms gives 1970/01/01 09:00.
        DateTime frist_date = new DateTime(1970, 1, 1, 0, 0, 0);
        frist_date = frist_date.AddMilliseconds(millisecond);

        if (jst)
        {
            frist_date = frist_date.AddHours(9);
        }

        return frist_date;
    }

	//###################################################
	// - 文字列フォーマット系
	//###################################################
	/// <summary>
	/// 時間情報を文字列化
	/// </summary>
	/// <param name="time">文字列化したい時間（秒単位）</param>
	/// <param name="time_type">
	/// HHHMMSS(000:00:00)
	/// HHMMSS(00:00:00)
	/// MMSS(0:00:00 / 00:00)
	/// DHHMMSS(0日 00:00:00)
	/// DHHMM(0日 00:00)
	/// </param>
	public static string Time2String(long time, TIME_TYPE time_type)
	{
		// Example with 90061 seconds: day 1, hour 25, out_day_hour 1, min 1, sec 1. HHMMSS gives
		// "25:01:01" and DHHMMSS gives "1日 01:01:01".
		long day = time / 86400; // 日
		long hour = time / 3600; // 時
		long out_day_hour = hour - day * 24; // 時
		long min = (time / 60) - 60 * hour; // 分
		long sec = (time - (3600 * hour + 60 * min)); // 秒

		// Integer division truncates toward zero, so a negative time yields zero or negative
		// parts. Each part is clamped, so negative input shows as all zeros.
		if (hour < 0) hour = 0;
		if (out_day_hour < 0) out_day_hour = 0;
		if (min < 0) min = 0;
		if (sec < 0) sec = 0;
		if (day < 0) day = 0;

		switch(time_type)
		{
		// Hours are never folded into days here, and "000" only pads, so 1000 hours shows as
		// "1000:00:00".
		case TIME_TYPE.HHHMMSS: return hour.ToString("000") + ":" + min.ToString("00") + ":" + sec.ToString("00");
		case TIME_TYPE.HHMMSS:  return hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
		case TIME_TYPE.DHHMMSS: return (day > 0 ? day.ToString("0") + "日 " : string.Empty) + out_day_hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
		case TIME_TYPE.DHHMM:  return (day > 0 ? day.ToString("0") + "日 " : string.Empty) + out_day_hour.ToString("00") + ":" + min.ToString("00");
		case TIME_TYPE.MMSS:
		default:
			// The hour part and its colon are left out under one hour: 3661 gives "1:01:01" and 61
			// gives "01:01".
			return (hour > 0 ? hour.ToString("0") + ":" : string.Empty) + min.ToString("00") + ":" + sec.ToString("00");
		}
	}

	/// <summary>
	/// 日付情報を文字列化
	/// </summary>
	/// <param name="dateTime">文字列化したいDateTimeクラス</param>
	/// <param name="date_type">
	/// DATETIME(yyyy/MM/dd HH:mm)
	/// DATETIME_S(yyyy/MM/dd HH:mm:ss)
	/// DATE(yyyy/MM/dd)
	/// TIME_S(HH:mm:ss)
	/// TIME(HH:mm)
	/// </param>
	public static string Date2String(DateTime dateTime, DATE_TYPE date_type)
	{
		string format = string.Empty;

		switch (date_type)
		{
		case DATE_TYPE.DATETIME:
		default:
			// Any value not listed falls back to this date and minute format.
			format = "yyyy/MM/dd HH:mm";
			break;
		case DATE_TYPE.DATETIME_S:
			format = "yyyy/MM/dd HH:mm:ss";
			break;
		case DATE_TYPE.DATE:
			format = "yyyy/MM/dd";
			break;
		case DATE_TYPE.TIME_S:
			format = "HH:mm:ss";
			break;
		case DATE_TYPE.TIME:
			format = "HH:mm";
			break;
		}

		// In a custom format, "/" and ":" are the current culture's date and time separators, so
		// the output can differ by device culture.
		return dateTime.ToString(format);
	}

	/// <summary>
	/// ミリ秒を秒にする。
	/// </summary>
	/// <param name="millisec">ミリ秒</param>
	/// <returns>秒</returns>
	public static double MillisecToSecond(double millisec)
	{
		return millisec / (double)1000;
	}

	/// <summary>
	/// ミリ秒を分にする。
	/// </summary>
	/// <param name="millisec">ミリ秒</param>
	/// <returns>分</returns>
	public static double MillisecToMinuits(double millisec)
	{
		// Example: 90000 ms gives 1.5 minutes.
		return millisec / 1000 / 60;
	}

	/// <summary>
	/// 秒を分にする。
	/// </summary>
	/// <param name="seconds">秒</param>
	/// <returns>分</returns>
	public static double SecondToMinuits(double seconds)
	{
		return seconds / 60;
	}

	/// <summary>
	/// 秒をミリ秒にする。
	/// </summary>
	/// <param name="seconds">秒</param>
	/// <returns>ミリ秒</returns>
	public static double SecondToMillisec(double seconds)
	{
		return seconds * 1000;
	}

	/// <summary>
	/// 分を秒にする。
	/// </summary>
	/// <param name="minuits">分</param>
	/// <returns>秒</returns>
	public static double MinuitToSecond(double minuits)
	{
		return minuits * 60;
	}

	/// <summary>
	/// 分をミリ秒にする。
	/// </summary>
	/// <param name="minuts">分</param>
	/// <returns>ミリ秒</returns>
	public static double MinuitToMillisec(double minuts)
	{
		return minuts * 60 * 1000;
	}
}
