using UnityEngine;
using System;

#if USE_GPS
#else
public class GoogleSignIn : SingletonBase<GoogleSignIn>
{
	public bool IsSignedIn()
	{
		return false;
	}
	public void SignIn(System.Action callback = null){}
	public void SignOut(){}
	public string GetUserID()
	{
		return string.Empty;
	}
	public string GetUserIDHashed()
	{
		return string.Empty;
	}
}
#endif
