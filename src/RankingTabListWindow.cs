using UnityEngine;

// 引けるのヒマだから、作る
public class RankingTabListWindow : ScrollListWithTabWindow
{
	// 必要なもの
	// UIScrollView x 2
	// UIScrollBar  x 2

	public UIEventListener m_point_shop_button = null;	// マスタの裏側を作る
	public GameObject[] m_root_list;		// TAB0, 1のルート
	public UIScrollView[] m_view_list;
	public UIScrollBar[] m_bar_list;
	public UIGrid[] m_grid_list;			// 中身用のグリッド

	/// <summary>
	/// 開いたとき
	/// </summary>
	protected override void OnOpen()
	{
		// The tab-0 scroll view, bar and grid are made current before the base open runs.
		ChangeScrollList(0);
		base.OnOpen();	// 元の処理も行う
	}

	// index 1本入れてくれるだけ
	public void ChangeScrollList(int scroll)
	{
		for (int i = 0; i < m_root_list.Length; i++) {		// 回る
			if (scroll == i) {
				m_root_list[i].SetActive(true);
				m_scroll_view = m_view_list[i];
				m_scroll_bar = m_bar_list[i];
				m_ui_grid = m_grid_list[i];
				SetDisableDragIfFits( true );
			} else {
				m_root_list[i].SetActive(false);
			}
		}
	}

}
