/// <summary>
/// エディットリスト.
/// </summary>
using UnityEngine;

/// <summary>
/// Wraps a scroll view and grid whose rows are pooled parts of one EditPartsType. It keeps the
/// vertical scroll bar value across Hide and Repostion, so a list that is hidden and rebuilt opens
/// at the same point.
/// </summary>
public class EditList : MonoBehaviour
{
	//-------------------------------------------------------------------------
	// 変数宣言.
	//-------------------------------------------------------------------------
	[SerializeField]
	private EditPartsType m_type = EditPartsType.FORMATION_PARTS;
	[SerializeField]
	private UIScrollView m_scroll_view = null;
	[SerializeField]
	private UIGrid m_ui_grid = null;

	/// <summary>
	/// Saved by Hide, applied by Repostion and set back to 0 by ClearBarValue; it starts at 0.
	/// </summary>
	private float m_scroll_bar_value = 0.0f;

	//-------------------------------------------------------------------------
	// メソッド.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 要素追加.
	/// </summary>
	public void AddChild(GameObject obj)
	{
		m_ui_grid.AddChild(obj.transform);
	}
	/// <summary>
	/// スクロールバー初期化.
	/// </summary>
	public void ClearBarValue()
	{
		m_scroll_bar_value = 0.0f;
	}
	/// <summary>
	/// 解放.
	/// </summary>
	public void Relase()
	{
		// info専用対応.
		if(m_type == EditPartsType.INFO_HEADER_PARTS)
		{
			// An info list holds headers and body rows, so a list typed INFO_HEADER_PARTS releases
			// both kinds; a list of any other type releases only its own type.
			EditPartsPool.Relase(EditPartsType.INFO_HEADER_PARTS);
			EditPartsPool.Relase(EditPartsType.INFO_BODY_PARTS);
		}
		else
		{
			EditPartsPool.Relase(m_type);
		}
	}
	/// <summary>
	/// リポジション.
	/// </summary>
	public void Repostion()
	{
		m_scroll_view.ResetPosition();
		m_ui_grid.Reposition();
		if(m_scroll_view.verticalScrollBar)
		{
			// After the grid is repositioned, the saved value is put back on the bar, the bar's
			// collider is enabled, and UpdatePosition moves the content to match.
			m_scroll_view.verticalScrollBar.value = m_scroll_bar_value;
			m_scroll_view.verticalScrollBar.collider.enabled = true;
			m_scroll_view.UpdatePosition();
		}
	}
	/// <summary>
	/// 表示.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
	}
	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
	{
		if(m_scroll_view.verticalScrollBar)
		{
			// The value is saved only when a vertical bar exists; without one, the earlier saved
			// value stays.
			m_scroll_bar_value = m_scroll_view.verticalScrollBar.value;
		}
		gameObject.SetActive(false);
	}
}
