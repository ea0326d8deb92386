/*
 * Base window for a scrolling list. Items are laid out by an NGUI grid inside a scroll view, and
 * other objects can be pinned to fixed anchor transforms. Opening the window clears the grid and
 * resets the scroll position, so content has to be added after OnOpen.
 */
using UnityEngine;


public class ScrollListWindow : FullWindowBase
{
	public enum Anchor
	{
		TOP = 0,
		Center,
		Bottom,
		Max,
	}

	[SerializeField] protected Transform[] m_anchors;
	[SerializeField] public UIScrollView m_scroll_view;
	[SerializeField] public UIScrollBar m_scroll_bar;
	[SerializeField] public UIGrid m_ui_grid;

	public void AddAnchorChild(Transform child, ScrollListWindow.Anchor anchor)
	{
		// Anchor values index m_anchors directly, so its order has to match the enum. Local
		// position, scale and rotation are reset so the child sits exactly at the anchor.
		child.parent = m_anchors[(int)anchor];
		child.localPosition = Vector3.zero;
		child.localScale = Vector3.one;
        child.localRotation = Quaternion.identity;
	}

	public virtual void AddChild(Transform child)
	{
		m_ui_grid.AddChild(child);
		child.localPosition = Vector3.zero;
		child.localScale = Vector3.one;
        child.localRotation = Quaternion.identity;
	}

	public virtual void RemoveChild(Transform child)
	{
		if(!m_ui_grid)
		{
			return;
		}

		m_ui_grid.RemoveChild(child);
		Destroy(child.gameObject);
	}

	public virtual void RemoveChildAll()
	{
		if( !m_ui_grid )
		{
			return;
		}

		foreach(var child in m_ui_grid.GetChildList())
		{
			this.RemoveChild(child);
		}
	}

	public virtual int GetChildCount()
	{
		return m_ui_grid.transform.childCount;
	}

	public virtual void SetCustomSort(BetterList<Transform>.CompareFunc func)
	{
		m_ui_grid.sorting = UIGrid.Sorting.Custom;
		m_ui_grid.onCustomSort = func;
	}

	public virtual void ResetPostion()
	{
		// A running SpringPanel would keep moving the view after the reset, so it is stopped
		// first.
		SpringPanel spr = m_scroll_view.GetComponent<SpringPanel>();
		if( spr != null )
		{
			spr.enabled = false;
		}

		m_scroll_view.ResetPosition();
		m_scroll_view.UpdateScrollbars();
	}

	public virtual void SetScrollBarValue(float val)
	{
		m_scroll_bar.value = val;
	}

	public virtual void SetScrollBarEnable(bool enable)
	{
		m_scroll_bar.gameObject.SetActive(enable);
	}

	public void SetDisableDragIfFits(bool is_enable)
	{
		m_scroll_view.disableDragIfFits = is_enable;
	}

	public void SetRepositionNow()
	{
		m_ui_grid.repositionNow = true;
	}

	public Transform GetListNode()
	{
		return m_ui_grid.transform;
	}

	override protected void OnOpen()
	{
		// Clearing runs before base.OnOpen, so each opening starts with an empty list scrolled to
		// the top.
		RemoveChildAll();
		ResetPostion();
		base.OnOpen();
	}

	override protected void OnClosed()
	{
		base.OnClosed();
	}

}
