/*
 * UI panel layers, numbered from UI_SYSTEM at 0 through UI_MAIN at 3.
 */
using UnityEngine;

public enum PANEL_TYPE
{
	// 大きい順
	UI_SYSTEM,
	UI_DRAMA,
	UI_DIALOG,
	UI_MAIN,
}
