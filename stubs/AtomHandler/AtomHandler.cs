// Stand-in for the AtomHandler native plug-in: the custom-scheme URL the app was opened with (an
// Android intent's data) is the setting APP_LAUNCH_URL; once analysed it is kept in the prefs key
// that AppPreference.SetAtomDef names, after the ones already waiting there.
public static class AtomHandler
{
	internal static string s_scheme, s_prefsKey, s_delimiter;
	static bool s_analysed;

	public static bool AnalyzeCustomScheme()
	{
		string url = System.Environment.GetEnvironmentVariable("APP_LAUNCH_URL");
		if (s_analysed || s_prefsKey == null || string.IsNullOrEmpty(url) || !url.StartsWith(s_scheme + "://")) return false;
		s_analysed = true;
		string waiting = UnityEngine.PlayerPrefs.GetString(s_prefsKey, string.Empty);
		UnityEngine.PlayerPrefs.SetString(s_prefsKey, waiting == string.Empty ? url : waiting + s_delimiter + url);
		return true;
	}

	public static bool IsReady()
	{
		return s_analysed;
	}
}
