/*
 * One row of an item box. It holds its item and shows a name, a count, an icon and a button; the
 * button can be disabled or locked behind a tutorial trigger.
 */
using UnityEngine;

public class ItemBoxCell : MonoBehaviour
{
	public Transform m_icon_node;
	public UISprite m_bg;
	public UILabel m_name;
	public UILabel m_num;
	public UIButton m_button;
	public UILabel m_button_text;
	public UIButtonLock_Tutorial m_lock;

	private ItemIcon m_icon;
	private SvItemData m_item;
	
	public void SetItem(SvItemData item)
	{
		m_item = item;
	}
	public SvItemData GetItem()
	{
		return m_item;
	}
	public void SetName(string name)
	{
		m_name.text = name;
	}
	public void SetNumFractional(int num, int max)
	{
		// For example, num 3 and max 5 give the localized prefix followed by 3/5.
		m_num.text = Localization.Get("ITEM_BOX_BUTTON_NUM") + num + "/" + max;
	}
	public void SetNumMultiply(int num)
	{
		m_num.text = Localization.Get("ITEM_BOX_BUTTON_NUM") + num;
		// Requires SetIcon to have been called first.
		m_icon.UpdateNum();
	}
	public void SetButtonText(string text)
	{
		m_button_text.text = text;
	}
	public void DisableButton()
	{
		m_button.disabledSprite = "common_frame_56";
		m_button.isEnabled = false;
		// Disabling also turns off the tutorial lock.
		m_lock.enabled = false;
	}
	public void SetCompleteBG()
	{
		m_bg.spriteName = "item_box_bg";
	}
	public void SetIcon(ItemIcon icon)
	{
		Transform tr = icon.transform;
		tr.parent = m_icon_node;
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;
		m_icon = icon;
	}
	public void SetButtonDelegate(UIEventListener.VoidDelegate action)
	{
		// Adds to the existing handlers, so repeated calls stack them.
		UIEventListener.Get(m_button.gameObject).onClick += action;
	}
	public void SetLock(TutorialIngameDef trigger)
	{
		// Every UIButton component on the button object gets the gray disabled color.
		UIButton[] buttons = m_button.GetComponents<UIButton>();
		foreach (var b in buttons) {
			b.disabledColor = Color.gray;
		}
		
		m_lock.unlockTrigger = trigger;
		m_lock.enabled = true;
	}
}
