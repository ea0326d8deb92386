/*
 * Extends the scroll list window with rows of tab toggles, one row per TabLayout. SetTabLayout
 * shows only the chosen row, and every toggle method acts on that row by index. A selection
 * requested before the window is open can be reserved, and OnOpened applies it once.
 */
using UnityEngine;


public class ScrollListWithTabWindow : ScrollListWindow
{
	public enum TabLayout
	{
		Two = 0,
		Three = 1,
	}
	[System.Serializable]
	public class Tab
	{
		[SerializeField] GameObject m_root;
		[SerializeField] Toggle[] m_toggles;

		public void SetActice(bool is_active)
		{
			m_root.SetActive(is_active);
		}

		public Toggle GetToggle(int index)
		{
			// An index past the end gives null, which the window's per-toggle methods treat as
			// nothing to do.
			if( m_toggles.Length > index )
			{
				return m_toggles[index];
			}

			return null;
		}

		public int GetSelectedToggleIndex()
		{
			for(var i=0; i<m_toggles.Length;++i)
			{
				if( m_toggles[i].IsSelected() )
				{
					return i;
				}
			}

			// When no toggle is selected the result is 0, the same as when the first toggle is
			// selected.
			return 0;
		}
	}
	[System.Serializable]
	public class Toggle
	{
		[SerializeField] private UIToggle m_toggle;
		[SerializeField] private UILabel m_label;
		[SerializeField] private GameObject m_mark_root;
		[SerializeField] private UILabel m_marl_label;

		public void Select()
		{
			m_toggle.value = true;
		}

		public bool IsSelected()
		{
			return m_toggle.value;
		}
		
		public void SetLabelText( string label_text )
		{
			m_label.text = label_text;
		}

		public string GetLabelText()
		{
			return m_label.text;
		}

		public void SetChangeEvent( System.Action<bool> change_event )
		{
			// Each call adds another handler. The handler plays the select sound and passes the
			// toggle's current value, so callers can tell on from off.
			EventDelegate.Add(m_toggle.onChange, delegate(){
				SeManager.PlaySelect();
				change_event.Invoke(m_toggle.value);
			});
		}

		public void SetMarkLabelNum( int num )
		{
			if(m_mark_root)
			{
				// The mark shows only for positive counts, while the label text is updated either
				// way, and either part may be absent.
				m_mark_root.SetActive( 0 < num );
			}
			if(m_marl_label)
			{
				m_marl_label.text = num.ToString();
			}
		}
	}

	/// <summary>
	/// TabLayout values index m_tabs, so Two uses m_tabs[0] and Three uses m_tabs[1]. Until
	/// SetTabLayout runs, the layout is Two.
	/// </summary>
	private TabLayout m_current_layout;
	[SerializeField] protected Tab[] m_tabs;
	[SerializeField] protected UICustomLabel m_center_label;



	/// <summary>
	/// -1 means that no selection is reserved.
	/// </summary>
	private int m_select_toggle_reserve = -1;
	


	public virtual void SetTabLayout( TabLayout tab_layout )
	{
		m_current_layout = tab_layout;
		foreach(var tab in m_tabs )
		{
			tab.SetActice(false);
		}
		m_tabs[(int)m_current_layout].SetActice(true);
	}

	public virtual void SelectToggle( int toggle_index )
	{
		var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			toggle.Select();
		}
	}

	public virtual void SelectReserve( int toggle_index )
	{
		m_select_toggle_reserve = toggle_index; 
	}

	public virtual void SetToggleText(int toggle_index, string toggle_text )
	{
		var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			toggle.SetLabelText(toggle_text);
		}
	}

	public virtual string GetToggleText(int toggle_index)
	{
		var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null)
		{
			return toggle.GetLabelText();
		}
		return null;
	}
	
	public virtual void SetToggleChangeEvent(int toggle_index, System.Action<bool> toggle_event)
	{
		var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null )
		{
			toggle.SetChangeEvent(toggle_event);
		}
	}

	public virtual void SetToggleMarkNum(int toggle_index, int num)
	{
		var toggle = m_tabs[(int)m_current_layout].GetToggle(toggle_index);
		if(toggle != null )
		{
			toggle.SetMarkLabelNum(num);
		}
	}

	public virtual int GetSelectedToggleIndex()
	{
		return m_tabs[(int)m_current_layout].GetSelectedToggleIndex();
	}


	public virtual void SetCenterLabelText(string text)
	{
		if(m_center_label != null)
		{
			m_center_label.text = text;
			// A null or empty text hides the label, which is how HideCenterLabel works.
			m_center_label.gameObject.SetActive(!string.IsNullOrEmpty(text));
		}
	}

	public virtual void HideCenterLabel()
	{
		SetCenterLabelText(string.Empty);
	}

	override protected void OnOpen()
	{
		HideCenterLabel();

		base.OnOpen();
	}

	override protected void OnClosed()
	{
		base.OnClosed();
	}

	override protected void OnOpened()
	{
		base.OnOpened();

		// The reserved index is applied after base.OnOpened and then cleared, so it takes effect
		// once, on whatever layout is current at that time.
		if(m_select_toggle_reserve != -1)
		{
			SelectToggle(m_select_toggle_reserve);
			m_select_toggle_reserve = -1;
		}
	}

}
