/*
 * Server kinds with MAX as their count, plus a callback that receives one of them.
 */
using UnityEngine;

public enum SERVER_TYPE
{
	SIM = 0,
	CHAT,
	MAX,
}

public delegate void ServerResponseDelegate(SERVER_TYPE serverType);
