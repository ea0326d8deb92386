/*
 * Shows a drama choice as one to four buttons and reports the option the player picks. Set stores
 * the command, texts and receiver. For one option it uses the template button itself; for two to
 * four it clones the template into the slots of the matching container and hides the other
 * containers. A click maps the button's parent name back to an option index and passes that option
 * to the receiver.
 */
using UnityEngine;
using System;

public class DramaBranchSelecter : MonoBehaviour
{
	[SerializeField]
	private UICustomLabel m_text;
	[SerializeField]
	private GameObject m_button_orig;
	[SerializeField]
	private Transform m_two_buttons;
	[SerializeField]
	private Transform m_three_buttons;
	[SerializeField]
	private Transform m_four_buttons;

	private Drama.SelectionCommand m_command;
	private Drama.DramaTextData m_text_data;
	
	private Action<Drama.SelectionSetCommand> eventSelected;

	private void Awake()
	{
		// The template stays hidden; only clones, or the template itself for a single choice, are
		// shown.
		m_button_orig.SetActive(false);
	}

	private void OnDestroy()
	{
		eventSelected = null;
	}

	public void Set(Drama.SelectionCommand cmd, Drama.DramaTextData text, Action<Drama.SelectionSetCommand> selection_reciever)
	{
		m_text_data = text;
		m_command = cmd;
		eventSelected = selection_reciever;

		// Counts outside 1 to 4 set up no buttons.
		if (cmd.selections.Length == 1)
		{
			InitializeButton(m_button_orig, 0);
		}
		else if (cmd.selections.Length == 2)
		{
			Setup(m_two_buttons);
			m_three_buttons.gameObject.SetActive(false);
			m_four_buttons.gameObject.SetActive(false);
		}
		else if (cmd.selections.Length == 3)
		{
			Setup(m_three_buttons);
			m_two_buttons.gameObject.SetActive(false);
			m_four_buttons.gameObject.SetActive(false);
		}
		else if(cmd.selections.Length == 4)
		{
			Setup(m_four_buttons);
			m_two_buttons.gameObject.SetActive(false);
			m_three_buttons.gameObject.SetActive(false);
		}

	}

	private void Setup(Transform buttons_node)
	{
		buttons_node.gameObject.SetActive(true);

		for (int i = 0; i < buttons_node.transform.childCount; ++i)
		{
			// Clones from an earlier choice are destroyed before a new one goes in.
			foreach(Transform t in buttons_node.GetChild(i))
			{
				Destroy(t.gameObject);
			}

			GameObject btn = InstantiateButton(buttons_node.GetChild(i));
			// Slot i gets option i, so the slot order must match the option order.
			InitializeButton(btn, i);
		}
	}

	private GameObject InstantiateButton(Transform parent)
	{
		GameObject btn = (GameObject)Instantiate(m_button_orig);
		btn.transform.parent = parent;
		btn.transform.localPosition = Vector3.zero;
		btn.transform.localScale = Vector3.one;
		return btn;
	}

	private void InitializeButton(GameObject go, int sel_idx)
	{
		go.SetActive(true);

		var label = go.GetComponentInChildren<UILabel>();
		var listener = go.GetComponentInChildren<UIEventListener>();
		// The handler is removed before it is added, so a reused template button holds it only once.
		listener.onClick -= OnClick;
		listener.onClick += OnClick;

		var selection = m_command.selections[sel_idx];
		label.text = m_text_data.texts[selection.id_text];

		// Every button sets the same prompt text again; the last call wins.
		m_text.SetTagText(m_text_data.texts[m_command.id_text]);
	}

	private void OnClick(GameObject clicked_btn)
	{
        SeManager.PlaySelect();
	
		string sel_btn_name = clicked_btn.transform.parent.name;
		// A parent named "button_2" gives 2, minus 1, so option index 1. The slots, and the
		// template's parent for a single choice, must be named this way, starting from button_1.
		int label_name = sel_btn_name.Replace("button_", string.Empty).ToInt() - 1;

		if (eventSelected != null)
		{
			eventSelected(m_command.selections[label_name]);
		}
	}
}
