/*
 * Expands and collapses a cell in an NGUI scroll view by playing one legacy animation state
 * forwards or backwards, and keeps only one cell among its siblings open at a time. Open and Close
 * set the state's speed and start time. Update then watches playback, fades the removable widgets
 * with the animation's normalized time, hides the removable objects after a close, and springs the
 * scroll panel so the cell stays inside the clip region. The cell also follows an optional anchor
 * transform whenever the anchor moves.
 */
using UnityEngine;

public class OpenAjustCell : MonoBehaviour
{
	#region Public settings

	public Transform			m_anchor;
	public UIDragScrollView		m_drag_scroll_view;
	public Animation			m_animation;
	public UIWidget[]			m_removable_widgets;
	public GameObject[]			m_removable_objects;
	public Transform			m_next_anchor;
	public BoxCollider			m_collider;
	public string				m_anim_state_name;
	public AnimationState		m_state;

	#endregion

	#region Member

	private bool m_is_stretch;
	private bool m_is_animation_playing;

	#endregion

	#region Public methods

	/// <summary>
	/// Closes every sibling first, so each child of the parent must carry an OpenAjustCell. It then
	/// rewinds the state to 0 and plays it forwards. The removable objects appear at once, while
	/// Update fades their widgets in.
	/// </summary>
	public virtual void Open()
	{
		// 他のセルは閉じる
		for (int i = 0; i < transform.parent.childCount; i++)
		{
			Transform sibling = transform.parent.GetChild(i);
			if (transform != sibling)
			{
				sibling.gameObject.GetComponent<OpenAjustCell>().Close();
			}
		}

		m_state.speed = 1f;
		m_state.time = 0f;
		m_animation.Play();
		m_is_stretch = true;
		m_is_animation_playing = true;
		SetMovableObjects(true);
	}

	/// <summary>
	/// Acts only on an open cell. It plays the state backwards from its last frame, so
	/// normalizedTime falls from 1 towards 0.
	/// </summary>
	public virtual void Close()
	{
		if (m_is_stretch)
		{
			m_state.speed = -1f;
			m_state.time = m_state.length;
			m_animation.Play();
			m_is_stretch = false;
			m_is_animation_playing = true;
		}
	}

	public void SetAnchor(Transform t)
	{
		m_anchor = t;
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Maps the sprite's four world corners into the panel's local space and returns the
	/// axis-aligned box around them.
	/// </summary>
	private Bounds CalculateBounds(UIPanel panel, UISprite spr)
	{
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		Vector3[] corners = spr.worldCorners;

		for (int i = 0; i < 4; i++)
		{
			Vector3 local_pos = panel.worldToLocal.MultiplyPoint3x4(corners[i]);
			max = Vector3.Max(local_pos, max);
			min = Vector3.Min(local_pos, min);
		}

		Bounds bounds = new Bounds(min, Vector3.zero);
		bounds.Encapsulate(max);
		return bounds;
	}

	/// <summary>
	/// Runs every frame while an opening animation plays. It measures this cell against the panel's
	/// clip region and springs the scroll view back if the cell sticks out.
	/// </summary>
	private void AdustPosition()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, transform);
		Vector3 constrain_offset = panel.CalculateConstrainOffset(bounds.min, bounds.max);

		// Offsets under one unit are ignored, and larger targets are rounded. For example, an
		// offset of (0, 37.6) from a localPosition of (0, 120) gives a target of (0, 158).
		if (constrain_offset.sqrMagnitude > 1f)
		{
			Vector3 dest_pos = m_drag_scroll_view.scrollView.transform.localPosition + constrain_offset;
			dest_pos.x = Mathf.Round(dest_pos.x);
			dest_pos.y = Mathf.Round(dest_pos.y);
			SpringPanel.Begin(panel.gameObject, dest_pos, 13f);
		}
	}

	/// <summary>
	/// Runs once when playback ends. It measures the whole scroll content rather than this cell.
	/// </summary>
	private void AdjustPositionIfFits()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, m_drag_scroll_view.scrollView.transform);

		// パネルに収まる場合のみ
		if (bounds.size.x < panel.finalClipRegion.z)
		{
			if (bounds.size.y < panel.finalClipRegion.w)
			{
				Vector3 constrain_offset = panel.CalculateConstrainOffset(bounds.min, bounds.max);
				if (constrain_offset.sqrMagnitude > 1f)
				{
					Vector3 dest_pos = m_drag_scroll_view.scrollView.transform.localPosition + constrain_offset;
					dest_pos.x = Mathf.Round(dest_pos.x);
					dest_pos.y = Mathf.Round(dest_pos.y);
					SpringPanel.Begin(panel.gameObject, dest_pos, 13f);
				}
			}
		}
	}

	private void SetMovableWidgetsColor(float alpha)
	{
		foreach (UIWidget widget in m_removable_widgets)
		{
			if (widget != null)
			{
				widget.alpha = alpha;
			}
		}
	}

	private void SetMovableObjects(bool flag)
	{
		foreach (GameObject obj in m_removable_objects)
		{
			if (obj != null)
			{
				obj.SetActive(flag);
			}
		}
	}

	private void OnClickButton(GameObject obj)
	{
		if (!m_is_stretch)
		{
			SeManager.PlayOpenWindow();
			Open();
		}
		else
		{
			Close();
		}
	}

	#endregion

	#region MonoBehaviour methods

	/// <summary>
	/// Freezes the named state at time 0 with speed 0, so the cell starts collapsed; Open and Close
	/// rely on m_state being set here.
	/// </summary>
	public virtual void Awake()
	{
		m_is_stretch = false;
		m_state = m_animation[m_anim_state_name];
		m_state.speed = 0f;
		m_state.time = 0f;
		m_animation.Play();

		UIEventListener.Get(gameObject).onClick += OnClickButton;

		if (m_anchor != null)
		{
			// Marking the anchor as changed makes the first Update snap the cell onto it.
			m_anchor.hasChanged = true;
		}

		m_is_animation_playing = false;
	}

	public virtual void Start()
	{
		SetMovableWidgetsColor(0f);
		SetMovableObjects(false);
	}

	public virtual void OnDestroy()
	{
	}

	protected virtual void Update()
	{
		// アンカーに追従
		if (m_anchor != null && m_anchor.hasChanged)
		{
			transform.position = m_anchor.position;
			m_anchor.hasChanged = false;
		}

		if (m_is_animation_playing)
		{
			if (m_is_stretch)
			{
				AdustPosition();
			}

			if (!m_animation.isPlaying)
			{
				// The sign of the speed shows which way the finished animation ran. Positive means
				// it opened, so the widgets end fully visible; otherwise they end transparent and
				// the objects are turned off.
				if (m_state.speed > 0f)
				{
					SetMovableWidgetsColor(1f);
				}
				else
				{
					SetMovableWidgetsColor(0f);
					SetMovableObjects(false);
				}
				m_is_animation_playing = false;
				AdjustPositionIfFits();
			}
			else
			{
				SetMovableWidgetsColor(m_state.normalizedTime);
			}
		}
	}

	#endregion
}
