// Stand-in for gree's WebViewObject: keeps what it is told (URL, visibility), logs the URL it loads and shows nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	public bool visibility;
	public bool transparentBackground;

	public void Init(Action<string> callback = null)
	{
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("WebViewObject: " + url);
	}

	public void SetVisibility(bool visibility)
	{
		this.visibility = visibility;
	}

	public void SetTransparentBackground(bool transparent)
	{
		transparentBackground = transparent;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}
}
