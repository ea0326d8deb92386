/*
 * Shows the recorded drama log in a scrolling label, and closes itself with a select sound when
 * its object is tapped.
 */
using UnityEngine;

public class DramaLogViewer : MonoBehaviour
{
	[SerializeField] UIScrollView m_scroll = null;
	[SerializeField] UILabel m_label = null;


	private void	Awake()
	{
		UIEventListener listener = base.gameObject.GetComponent<UIEventListener>();
				listener.onClick = OnTapped;
	}

	public void		Set(Drama.LogRecord log)
	{
		string result = string.Empty;

		foreach(string str in log.m_log)
		{
			result += str + "\n\n";
		}

		m_label.text = result;

		// When the text is taller than the panel, the content is pinned to the bottom so the
		// newest entries are in view after ResetPosition.
		if (m_scroll.panel.height < m_label.height)
		{
			m_scroll.contentPivot = UIWidget.Pivot.Bottom;
		}

		m_scroll.ResetPosition();
	}

	public void		SetActive(bool is_active)
	{
		if (is_active)
			StaticManager.Push(this.gameObject);
		else
			StaticManager.Pop(this.gameObject);

		this.gameObject.SetActive(is_active);
	}

	void	OnTapped(GameObject go)
	{
		SeManager.PlaySelect();
		SetActive(false);
	}
	void SendMessageBack()
	{
		OnTapped(null);
	}
}
