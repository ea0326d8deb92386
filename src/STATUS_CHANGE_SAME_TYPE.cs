using UnityEngine;

public enum STATUS_CHANGE_SAME_TYPE
{
	/// <summary>
	/// Rule for a repeat of the same status change.
	/// </summary>
	UPDATE,			// more less 計算
	ADD,				// 足す
	PLUS,			// 足して加算
}
