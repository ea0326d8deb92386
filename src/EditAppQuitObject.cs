//-----------------------------------------------------------------------------
// アプリケーション終了Objectクラス
//-----------------------------------------------------------------------------
using UnityEngine;

/// <summary>
/// A marker component with no code of its own.
/// </summary>
public class EditAppQuitObject : MonoBehaviour
{

}
