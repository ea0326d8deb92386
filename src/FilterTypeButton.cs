/*
 * Shows a labelled NGUI toggle in a toggle group and, once Set has wired it, passes its stored
 * integer to the callback whenever the toggle turns on; turning off reports nothing.
 */
using UnityEngine;
using System;

public class FilterTypeButton : MonoBehaviour
{
	public UIToggle m_toggle;
	public UILabel m_name;
	
	private int m_value;

	private Action<int> m_value_changed;

	public void Set( string name, int group, int value, bool selected, Action<int> change)
	{
		m_name.text = name;
		m_value = value;
		m_toggle.group = group;
		m_toggle.value = selected;
		m_value_changed = change;

		EventDelegate.Add (m_toggle.onChange, OnChange);
	}

	void OnChange()
	{
		if(m_toggle.value && m_value_changed != null)
		{
			m_value_changed (m_value);
		}
	}

}
