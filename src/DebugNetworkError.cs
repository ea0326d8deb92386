/*
 * Singleton holding a message and an end action for other code to set.
 */
using UnityEngine;

public class DebugNetworkError : SingletonBase<DebugNetworkError>
{
	public string message;
	public System.Action endDelegate;
}
