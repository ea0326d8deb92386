using UnityEngine;

public enum SKILL_BTN_STATE
{
	/// <summary>
	/// States run from init through reload to ready.
	/// </summary>
	NONE,		// スキルボタンを初期化したとき
	RELOAD,		// スキルボタンのリロード状態
	STAY,		// スキルボタンのリロード完了後（待機状態）
}
