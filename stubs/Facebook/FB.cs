// Stand-in for the Facebook SDK (FB, FBResult): initialises, never logs in; Login answers with an error.
using System;
using UnityEngine;

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return string.Empty; } }

	// Reports completion on the next frame, as the SDK does once its plug-in is up.
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete == null) return;
		GameObject go = new GameObject("FB");
		UnityEngine.Object.DontDestroyOnLoad(go);
		go.AddComponent<FBInitCallback>().callback = onInitComplete;
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult(string.Empty, "Facebook login is not available"));
	}

	public static void Logout()
	{
	}
}

class FBInitCallback : MonoBehaviour
{
	public FB.InitDelegate callback;

	void Update()
	{
		FB.InitDelegate done = callback;
		callback = null;
		Destroy(gameObject);
		if (done != null) done();
	}
}
