/*
 * Copies a string to the device clipboard by forwarding it to an Android Java plugin object, which
 * is created from the current Unity activity on first use and cached in a static field for later
 * calls.
 */
using UnityEngine;

public class Clipboard
{
   static UnityEngine.AndroidJavaObject sm_AndroidPlugin = null;
	static UnityEngine.AndroidJavaObject AndroidPlugin
	{
		get
		{
			if (sm_AndroidPlugin == null)
			{
                AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject activity = unityPlayer.GetStatic< AndroidJavaObject >( "currentActivity" );
                AndroidJavaClass clipboardInterface = new AndroidJavaClass( "jp.co.dorbetor.lanvania.jack.ClipboardInterface" ); 
				sm_AndroidPlugin = clipboardInterface.CallStatic< AndroidJavaObject >( "instance", activity );
			}
			return sm_AndroidPlugin;
		}
	}

    public static void SetTextToClipboard(string str)
    {
        AndroidPlugin.Call("setTextToClipBoard",str);
    }
}
