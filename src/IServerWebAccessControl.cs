/*
 * Web access controller holding the server type and current request, receiving or aborting
 * requests and exposing cookies.
 */
using UnityEngine;

public interface IServerWebAccessControl
{
	SERVER_TYPE ServerType { get; set; }
	ServerWebRequest CurrentRequest { get; }

	bool Receive(ServerWebRequest oWebRequest);
	void Abort(ServerWebRequest oWebRequest);
	System.Net.CookieCollection GetCookieCollection();
}
