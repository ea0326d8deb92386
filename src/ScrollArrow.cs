/*
 * Shows or hides two arrow objects to match the position of a UIScrollBar, through OnChangeScroll,
 * which Start registers on the bar's onChange. Both arrows hide when the bar is transparent or
 * disabled. At value 0 only the upper arrow shows, within 0.0001 of 1 only the lower one shows,
 * and strictly between both show.
 */
using UnityEngine;

public class ScrollArrow : MonoBehaviour {

	public UIScrollBar m_scroll_bar;
	public GameObject m_lower_arrow;
	public GameObject m_upper_arrow;
	// Use this for initialization
	void Start () {
		EventDelegate.Add(m_scroll_bar.onChange, new EventDelegate.Callback(OnChangeScroll));
	}
	
	public void OnChangeScroll()
	{
		if( m_scroll_bar.alpha == 0.0f || m_scroll_bar.enabled == false)
		{
			m_lower_arrow.SetActive(false);
			m_upper_arrow.SetActive(false);
		}
		
		else if( m_scroll_bar.value == 0.0f)
		{
			m_lower_arrow.SetActive(false);
			m_upper_arrow.SetActive(true);
		}
		else if( m_scroll_bar.value > 1.0f-0.0001f && m_scroll_bar.value <= 1.0f)
		{
			// The tolerance treats a value such as 0.99995 as the end. Values outside 0 to 1 match
			// no branch and leave the arrows as they were.
			m_lower_arrow.SetActive(true);
			m_upper_arrow.SetActive(false);
		}
		else if( m_scroll_bar.value > 0.0f && m_scroll_bar.value < 1.0f)
		{
			m_lower_arrow.SetActive(true);
			m_upper_arrow.SetActive(true);			
		}
	}
}
