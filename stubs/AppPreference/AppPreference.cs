// Stand-in for the AppPreference native plug-in (Pnote/Atom defaults): the Atom scheme and prefs
// key go to the AtomHandler stand-in; the rest are no-ops.
public static class AppPreference
{
	public static void SetAtomDef(string customScheme, string prefsKey, string delimiter)
	{
		AtomHandler.s_scheme = customScheme;
		AtomHandler.s_prefsKey = prefsKey;
		AtomHandler.s_delimiter = delimiter;
	}
	public static void SetPnoteDef(string appId, string senderId, string apiKey, string noahId)
	{
	}
}
