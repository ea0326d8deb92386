// Stand-in for the AppPreference native plug-in (Pnote/Atom defaults): no-ops.
public static class AppPreference
{
	public static void SetAtomDef(string customScheme, string prefsKey, string delimiter)
	{
	}

	public static void SetPnoteDef(string appId, string senderId, string apiKey, string noahId)
	{
	}
}
