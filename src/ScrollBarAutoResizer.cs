using UnityEngine;
#if !UNITY_EDITOR && !UNITY_5
#endif
using System.Collections.Generic;

[RequireComponent(typeof(UIScrollView))]
public class ScrollBarAutoResizer : MonoBehaviour
{
	[SerializeField]
	private int m_space_pixel_size;

	[SerializeField]
	private int m_foreground_space_pixel_size;

	[SerializeField]
	private int m_background_space_pixel_size;

	private void Awake()
	{
		UIScrollView scroll_view = GetComponent<UIScrollView>();
		SetResizeEvent(scroll_view);
	}

	public void SetResizeEvent(UIScrollView scroll_view)
	{
		if (scroll_view)
		{
			switch (scroll_view.movement)
			{
				default:
					Debug.LogWarning("UIScrollView.movement が Horizontal と Vertical 以外対応していません.");
					break;

				case UIScrollView.Movement.Horizontal:
					SetResizeEvent_Horizontal(scroll_view.panel, scroll_view.horizontalScrollBar);
					break;

				case UIScrollView.Movement.Vertical:
					SetResizeEvent_Vertical(scroll_view.panel, scroll_view.verticalScrollBar);
					break;
			}
		}
	}

	public void SetResizeEvent(UIScrollView scroll_view, UIProgressBar scroll_bar)
	{
		if (scroll_view)
		{
			switch (scroll_view.movement)
			{
				default:
					Debug.LogWarning("UIScrollView.movement が Horizontal と Vertical 以外対応していません.");
					break;

				case UIScrollView.Movement.Horizontal:
					SetResizeEvent_Horizontal(scroll_view.panel, scroll_bar);
					break;

				case UIScrollView.Movement.Vertical:
					SetResizeEvent_Vertical(scroll_view.panel, scroll_bar);
					break;
			}
		}
	}

	public void SetResizeEvent_Horizontal(UIPanel panel, UIProgressBar scroll_bar)
	{
		if(scroll_bar != null)
		{
			EventDelegate.Callback del = delegate()
			{
				int dest_size = Mathf.FloorToInt(panel.baseClipRegion.z) - m_space_pixel_size;
				scroll_bar.foregroundWidget.width = dest_size - m_foreground_space_pixel_size;
				scroll_bar.backgroundWidget.width = dest_size - m_background_space_pixel_size;
			};

			if (scroll_bar.onChange == null)
				scroll_bar.onChange = new List<EventDelegate>();

			EventDelegate.Add(scroll_bar.onChange, del);

			del();
		}
	}

	public void SetResizeEvent_Vertical(UIPanel panel, UIProgressBar scroll_bar)
	{

		if(scroll_bar != null)
		{

			EventDelegate.Callback del = delegate()
			{
				int dest_size = Mathf.FloorToInt(panel.baseClipRegion.w) - m_space_pixel_size;
				scroll_bar.foregroundWidget.height = dest_size - m_foreground_space_pixel_size;
				scroll_bar.backgroundWidget.height = dest_size - m_background_space_pixel_size;
			};

			if (scroll_bar.onChange == null)
				scroll_bar.onChange = new List<EventDelegate>();

			EventDelegate.Add(scroll_bar.onChange, del);

			del();
		}
	}
}
