/*
 * Stores app settings with the given noahid, then passes guid to a static registerGUID method of
 * an Android Java class.
 */
using UnityEngine;

public class PnoteInitializer {
	public static void InitGUID(string guid, string noahid)
	{
		AppPreference.SetPnoteDef("YOUR_PNOTE_APP_ID", "YOUR_SENDER_ID", "YOUR_PNOTE_API_KEY", noahid);

		AndroidJavaClass clazz = new AndroidJavaClass("jp.co.dorbetor.sgn.jack.PnoteUtil");
		clazz.CallStatic("registerGUID", new object[]{ guid });
	}
}
