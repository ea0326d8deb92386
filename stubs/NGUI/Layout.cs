// Stands in for NGUI 3.5: UIGrid, UITable, UIScrollView, UIDragScrollView and UICenterOnChild, laying out and scrolling by plain arithmetic.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public OnReposition onReposition;
	public BetterList<Transform>.CompareFunc onCustomSort;

	bool mReposition;

	/// <summary>Lays the grid out again on its next update.</summary>
	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	/// <summary>The children (active ones only when hideInactive), in the grid's sort order.</summary>
	public BetterList<Transform> GetChildList()
	{
		BetterList<Transform> list = new BetterList<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		// Names are compared ordinally in this stub, while NGUI sorts by name with string.Compare,
		// which is culture-aware, so names that differ in case or accents can come out in another
		// order.
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		ResetPosition(GetChildList());
	}

	/// <summary>Lays out the other children as if trans were gone (it stays parented).</summary>
	public bool RemoveChild(Transform trans)
	{
		BetterList<Transform> list = GetChildList();
		if (!list.Remove(trans)) return false;
		ResetPosition(list);
		return true;
	}

	protected virtual void Start()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>Places the children cell by cell, maxPerLine to a line (0: one line), then calls onReposition.</summary>
	public void Reposition()
	{
		mReposition = false;
		ResetPosition(GetChildList());
		if (onReposition != null) onReposition();
	}

	protected void ResetPosition(BetterList<Transform> list)
	{
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			Vector3 pos = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public int columns;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;
	public OnReposition onReposition;

	bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		// The table's name sort is ordinal here too, unlike NGUI's culture-aware string.Compare.
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}

	protected virtual void Start() { Reposition(); enabled = false; }

	protected virtual void LateUpdate()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>Places the children in rows of `columns` (0: one row), each column as wide and each row as tall as its widest/tallest child plus padding.</summary>
	public void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		int rows = (list.Count + cols - 1) / cols;
		Bounds[] b = new Bounds[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < list.Count; ++i)
		{
			b[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
			Vector3 s = Vector3.Scale(b[i].size, list[i].localScale);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], s.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], s.y);
		}
		for (int i = 0; i < list.Count; ++i)
		{
			int c = i % cols, r = i / cols;
			float x = padding.x, y = padding.y;
			for (int k = 0; k < c; ++k) x += colWidth[k] + padding.x * 2f;
			for (int k = 0; k < r; ++k) y += rowHeight[k] + padding.y * 2f;
			Vector3 scale = list[i].localScale;
			Vector3 pos = list[i].localPosition;
			pos.x = x - b[i].min.x * scale.x;
			pos.y = -y - b[i].max.y * scale.y;
			list[i].localPosition = pos;
		}
		if (onReposition != null) onReposition();
	}
}

/// <summary>Scrolls its clipped panel: the content moves with the transform while the clip offset moves the other way.</summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public delegate void OnDragFinished();

	public Movement movement = Movement.Horizontal;
	/// <summary>
	/// No momentum is ever applied in this stub. The setting only chooses between springing back
	/// and jumping back in RestrictWithinBounds, and whether Drag restricts at once. NGUI keeps the
	/// content gliding after release and decays that momentum each frame.
	/// </summary>
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragFinished onDragFinished;

	UIPanel mPanel;
	bool mPressed;
	bool mDragStarted;
	bool mIgnoreCallbacks;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public bool isDragging { get { return mPressed && mDragStarted; } }
	/// <summary>
	/// The bounds are measured afresh on every read in this stub. NGUI caches them and measures
	/// again only when asked, so content that changes size is seen here without any request to
	/// recalculate.
	/// </summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	public virtual bool shouldMoveHorizontally
	{
		get
		{
			float size = bounds.size.x;
			if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.x * 2f;
			return canMoveHorizontally && Mathf.RoundToInt(size - panel.width) > 0;
		}
	}

	public virtual bool shouldMoveVertically
	{
		get
		{
			float size = bounds.size.y;
			if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
			return canMoveVertically && Mathf.RoundToInt(size - panel.height) > 0;
		}
	}

	bool shouldMove { get { return !disableDragIfFits || shouldMoveHorizontally || shouldMoveVertically; } }

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
		UpdateScrollbars(true);
	}

	void OnScrollBar() { if (!mIgnoreCallbacks) UpdatePosition(); }

	/// <summary>Moves the content back inside the visible area; answers whether it had to move.</summary>
	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) constraint.x = 0f;
		if (!vertical) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			SpringPanel.Begin(panel.gameObject, transform.localPosition + constraint, 13f);
		}
		else
		{
			MoveRelative(constraint);
			UpdateScrollbars(false);
		}
		return true;
	}

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	/// <summary>Sets the bars' size and value from how the content lies within the visible area.</summary>
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		// recalculateBounds is ignored, because the bounds are always measured anew in this stub.
		// In NGUI, passing false reuses the cached bounds.
		if (panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null)
			UpdateBar(horizontalScrollBar, b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, false);
		if (verticalScrollBar != null)
			UpdateBar(verticalScrollBar, b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, true);
		mIgnoreCallbacks = false;
	}

	static void UpdateBar(UIProgressBar bar, float contentMin, float contentMax, float viewMin, float viewMax, bool inverted)
	{
		float content = contentMax - contentMin, view = viewMax - viewMin;
		float hidden = Mathf.Max(0f, content - view);
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null) sb.barSize = content > 0f ? Mathf.Clamp01(view / content) : 1f;
		if (hidden <= 0f) { bar.value = 0f; return; }
		float v = inverted ? (contentMax - viewMax) / hidden : (viewMin - contentMin) / hidden;
		bar.value = Mathf.Clamp01(v);
	}

	/// <summary>Shows the part of the content at fraction x (left to right) and y (top to bottom).</summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x; right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y; top += panel.clipSoftness.y;
		}
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally) move.x = clip.x - Mathf.Lerp(left, right, x);
		if (canMoveVertically) move.y = clip.y - Mathf.Lerp(top, bottom, y);
		MoveRelative(move);
		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Back to the start given by contentPivot (top-left: left and top edges showing).</summary>
	public void ResetPosition()
	{
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	/// <summary>Moves to where the scroll bars' values point.</summary>
	public virtual void UpdatePosition()
	{
		if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		mIgnoreCallbacks = true;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : pv.x;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 1f - pv.y;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
	}

	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		if (panel.onClipMove != null) panel.onClipMove(panel);
		UpdateScrollbars(false);
	}

	/// <summary>Press from UIDragScrollView; on release the content is put back within bounds and onDragFinished runs.</summary>
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy || !shouldMove) return;
		mPressed = pressed;
		mDragStarted = false;
		if (pressed) { SpringPanel sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; return; }
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
		if (onDragFinished != null) onDragFinished();
	}

	/// <summary>Drag by a screen delta (in the panel's units here), along the axes it may move.</summary>
	public void Drag(Vector2 delta)
	{
		if (!mPressed || !enabled || !gameObject.activeInHierarchy || !shouldMove) return;
		mDragStarted = true;
		Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		MoveRelative(offset);
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }

	void OnPress(bool pressed) { if (scrollView != null && enabled && NGUITools.GetActive(gameObject)) scrollView.Press(pressed); }
	void OnDrag(Vector2 delta) { if (scrollView != null && NGUITools.GetActive(this)) scrollView.Drag(delta); }
}

/// <summary>Centres the scroll view on one of this object's children; after a drag it centres on the nearest and reports its index through onPageSend.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnPageSend(int page);

	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	public OnPageSend onPageSend;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void Start() { Recenter(false); }
	void OnDragFinished() { if (enabled) Recenter(true); }

	UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null)
			{
				mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
				if (mScrollView != null) mScrollView.onDragFinished = OnDragFinished;
			}
			return mScrollView;
		}
	}

	void Recenter(bool fromDrag)
	{
		if (scrollView == null || scrollView.panel == null) return;
		Vector3[] corners = scrollView.panel.worldCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		float best = float.MaxValue;
		Transform closest = null;
		int index = 0, page = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			float d = (child.position - center).sqrMagnitude;
			if (d < best) { best = d; closest = child; page = index; }
			++index;
		}
		CenterOn(closest);
		if (fromDrag && closest != null && onPageSend != null) onPageSend(page);
	}

	/// <summary>Springs the scroll view so that target sits at the middle of the visible area.</summary>
	public void CenterOn(Transform target)
	{
		if (scrollView == null || scrollView.panel == null) return;
		mCenteredObject = target != null ? target.gameObject : null;
		if (target == null) return;
		UIPanel panel = scrollView.panel;
		Transform pt = panel.cachedTransform;
		Vector3[] corners = panel.worldCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(center);
		if (!scrollView.canMoveHorizontally) offset.x = 0f;
		if (!scrollView.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
