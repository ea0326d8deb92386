/*
 * Opens web and store pages through an Android Java plugin object that is created from the current
 * Unity activity on first use and cached. LaunchAppDownloadPage builds a market URL from the app's
 * own package identifier, taken from BundleInfo, and passes it to OpenURL.
 */
using UnityEngine;

public class ExternalBrowser
{
	/// <summary>
	/// URLをオープン.
	/// </summary>
	/// <param name="url">URL</param>
	/// <returns>成功したらtrue</returns>
	public static bool OpenURL(string url)
	{
		AndroidPlugin.Call( "openURL", url );
        // The result only says the call was made; the plugin's outcome is not read.
        return true;
	}
	
	/// <summary>
	/// URLをオープンできるか.
	/// </summary>
	/// <param name="url">URL</param>
	/// <returns>オープン可能ならtrue</returns>
	public static bool CanOpenURL(string url)
	{
		return true;
	}
	
	/// <summary>
	/// [Static function]
	/// アプリのダウンロードページをオープン.
	/// </summary>
	public static void LaunchAppDownloadPage()
	{
		string url = "market://details?id=" + BundleInfo.GetBundleIdentifier();
		OpenURL(url);
		return;
	}

    private static UnityEngine.AndroidJavaObject sm_AndroidPlugin = null;
	private static UnityEngine.AndroidJavaObject AndroidPlugin
	{
		get
		{
			if (sm_AndroidPlugin == null)
			{
                AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject activity = unityPlayer.GetStatic< AndroidJavaObject >( "currentActivity" );
                AndroidJavaClass externalBrowser = new AndroidJavaClass( "jp.co.dorbetor.lanvania.jack.ExternalBrowserInterface" ); 
				sm_AndroidPlugin = externalBrowser.CallStatic< AndroidJavaObject >( "instance", activity );
			}
			return sm_AndroidPlugin;
		}
	}
}
