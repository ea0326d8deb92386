// Stand-in for the AtomHandler native plug-in: the custom-scheme URL the app was opened with (an
// Android intent's data) is the first line of launch_url.txt in the app's data folder, read once;
// once analysed it is kept in the prefs key that AppPreference.SetAtomDef names, after the ones
// already waiting there.
public static class AtomHandler
{
	internal static string s_scheme, s_prefsKey, s_delimiter;
	static bool s_analysed;

	public static bool AnalyzeCustomScheme()
	{
		string file = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "launch_url.txt");
		if (s_analysed || s_prefsKey == null || !System.IO.File.Exists(file)) return false;
		string url = System.IO.File.ReadAllText(file).Trim();
		System.IO.File.Delete(file);
		if (!url.StartsWith(s_scheme + "://")) return false;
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
