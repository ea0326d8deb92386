using UnityEngine;

public enum SEARCH_SHIPOBJ_TYPE
{
	/// <summary>
	/// ALL is 0 and so the default filter.
	/// </summary>
	ALL,			// 全て
	ADD,			// 付加設備
	BASE,			// 基地設備
}
